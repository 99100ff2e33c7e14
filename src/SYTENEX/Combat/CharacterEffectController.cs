/*
 * Base effects component for a character. It takes pooled objects from ObjectPooler, places them
 * on the character and activates them, and plays the die and dash sounds through SoundManager. The
 * manager calls OnAwake to pass itself and cache movement and animation. Then OnStart subscribes
 * the blood effect to the stat manager's hit event.
 */
using DG.Tweening;
using SYTENEX.Common.Pooling;
using UnityEngine;

namespace SYTENEX.Combat
{
    /// <summary>
    /// this is a base / demo class, client should provide own implement of  CharacterEffectController
    /// </summary>
    public class CharacterEffectController : MonoBehaviour, IEffectController
    {
        #region fields and property

        /// <summary>
        /// Null until OnAwake runs, so OnStart and every Show method need OnAwake to have been
        /// called first.
        /// </summary>
        protected IComponentManager componentManager;
        protected CharacterMovement movement;
        protected CharacterAnimation anim;

        [SerializeField] protected ObjectPoolItem bloodHitItem;
        [SerializeField] protected ObjectPoolItem dieEffectItem;
        [SerializeField] protected ObjectPoolItem dashItem;

        [SerializeField] protected AudioClip dieSound;

        #endregion

        #region API

        public virtual void OnAwake(CharacterComponenManager componentManager)
        {
            this.componentManager = componentManager;
            movement = componentManager.CharacterMovement;
            anim = componentManager.CharacterAnimation;
        }

        public void OnStart()
        {
            componentManager.StatManager.AddOnHitListener(ShowBloodHitEffect);
        }

        public void UpdateComponent(float deltaTime)
        {
        }

        public virtual void OnWakeUp()
        {
        }

        public virtual void OnGoSleep()
        {
        }

        public virtual void EnableGhostShadow(bool isEnable)
        {
        }

        #endregion


        /// <summary>
        /// show specific blood particle effect when taking damage 
        /// </summary>
        public virtual void ShowBloodHitEffect(int priority)
        {
            GameObject bloodHit = ObjectPooler.Instance.GetPooledObject(bloodHitItem);

            // A null result from the pool means no effect is shown, and nothing throws.
            if (bloodHit != null)
            {
                bloodHit.transform.position = componentManager.CenterPosition;
                bloodHit.transform.rotation = componentManager.Transform.rotation;
                bloodHit.SetActive(true);
            }
        }

        public virtual void ShowDieEffect()
        {
            GameObject dieEffect = ObjectPooler.Instance.GetPooledObject(dieEffectItem);
            if (dieEffect != null)
            {
                // Uses the root position and no rotation, unlike the blood and dash effects, which
                // use the centre position and the character's rotation.
                dieEffect.transform.position = componentManager.Transform.position;
                dieEffect.SetActive(true);
            }
        }

        public virtual void ShowTakeDamageEffect(DamageEffect damageEffect)
        {
            // damageEffect must not be null, and its effectItem selects which pooled effect
            // appears.
            GameObject effect = ObjectPooler.Instance.GetPooledObject(damageEffect.effectItem);
            if (effect != null)
            {
                effect.transform.position = componentManager.CenterPosition;
                effect.SetActive(true);
            }
        }

        public virtual void PlayDieSound()
        {
            // A missing clip is skipped without an error.
            if (dieSound != null) SoundManager.Instance.PlayOneShot(dieSound);
        }

        public virtual void ShowFxDash()
        {
            GameObject dashFx = ObjectPooler.Instance.GetPooledObject(dashItem);
            if (dashFx != null)
            {
                dashFx.transform.position = componentManager.CenterPosition;
                dashFx.transform.rotation = componentManager.Transform.rotation;
                dashFx.SetActive(true);
            }

            // The dash sound plays even when the pool returns no effect object.
            SoundManager.Instance.PlaySfxCharacter(SfxCharacter.Dash, false);
        }

        public virtual void OnReady()
        {
        }
    }
}
