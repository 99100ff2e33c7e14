/*
 * Spawns pooled visual effects and plays character sounds for footsteps, jumps, double jumps and
 * landing. Init must run first: it caches the parent transform, where effects are placed, and the
 * sound manager used by the footstep and jump methods. Each effect method takes an object from the
 * pool, copies the parent's position and local rotation, plays its effect animation once, and then
 * plays the matching sound. WeaponJoin finds a child transform by path on first use and caches it.
 */
using SYTENEX.Common.Pooling;
using UnityEngine;

namespace SYTENEX.Combat
{
    public class HeroModelFxController : MonoBehaviour
    {
        private Transform            rootTrans;
        private Transform            weaponJoin;

        [Header("FootstepFx")]
        [SerializeField] private ObjectPoolItem footStepItem;

        [Header("JumpFx")]
        [SerializeField] private ObjectPoolItem         jumpFxItem;
        [SerializeField] private ObjectPoolItem         jump2FxItem;
        
        private SoundManager         soundManager;

        /// <summary>
        /// Looks the joint up by a fixed child path only while the cached value is null, so later
        /// reads skip the search; if the path is absent the result is null and the search runs
        /// again on the next read.
        /// </summary>
        public Transform WeaponJoin
        {
            get
            {
                if (weaponJoin == null)
                {
                    weaponJoin = transform.Find("x_tong1/joint21/");
                }

                return weaponJoin;
            }
        }
        
        public void Init()
        {
            // Effects are placed at the parent's transform, and the cached sound manager is used
            // by Footstep, JumpFx and Jump2Fx, so calling them before Init hits null references.
            rootTrans    = transform.parent;
            soundManager = SoundManager.Instance;
        }

        public void Footstep()
        {
            GameObject fx = GetFootstep();

            // If the pool returns nothing the visual is skipped, but the sound below still plays.
            if (fx != null)
            {
                fx.transform.position = rootTrans.position;
                fx.transform.localEulerAngles = rootTrans.localEulerAngles;
                
                // Every pooled effect prefab needs this component, or GetComponent returns null
                // and the call throws.
                fx.GetComponent<SpineEffectAnimationEventTrigger>().SetAnimationWithoutAnimState(true, "animation", false);
            }
            
            soundManager.PlaySfxCharacter(SfxCharacter.Foot_step);
        }
        
        public void JumpFx()
        {
            GameObject fx = GetJumpFx();

            if (fx != null)
            {
                fx.transform.position = rootTrans.position;
                fx.transform.localEulerAngles = rootTrans.localEulerAngles;
                
                fx.GetComponent<SpineEffectAnimationEventTrigger>().SetAnimationWithoutAnimState(true, "animation", false);
            }

            soundManager.PlaySfxCharacter(SfxCharacter.Jump);
        }
        
        public void Jump2Fx()
        {
            GameObject fx = GetJump2Fx();

            if (fx != null)
            {
                fx.transform.position = rootTrans.position;
                fx.transform.localEulerAngles = rootTrans.localEulerAngles;
                
                fx.GetComponent<SpineEffectAnimationEventTrigger>().SetAnimationWithoutAnimState(true, "animation", false);
            }

            soundManager.PlaySfxCharacter(SfxCharacter.Jump_2);
        }

        private GameObject GetFootstep()
        {
            return ObjectPooler.Instance.GetPooledObject(footStepItem);
        }
        
        private GameObject GetJumpFx()
        {
            return ObjectPooler.Instance.GetPooledObject(jumpFxItem);
        }
        
        private GameObject GetJump2Fx()
        {
            return ObjectPooler.Instance.GetPooledObject(jump2FxItem);
        }

        public void LandingSfx()
        {
            // Reads SoundManager.Instance directly instead of the field cached by Init, so this
            // call does not depend on Init having run.
            SoundManager.Instance.PlaySfxCharacter(SfxCharacter.Landing);
        }
    }
}
