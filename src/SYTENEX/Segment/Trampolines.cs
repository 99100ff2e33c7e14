/*
 * A trampoline that launches impactable characters entering its trigger. It passes the character's
 * state machine the trampoline's x and y (keeping the character's own z) and the serialized force.
 * It then plays the spine "Attack" animation once and the trampoline sound.
 */
using SYTENEX.Combat;
using SYTENEX.Gameplay;
using UnityEngine;

namespace SYTENEX.Segment
{
    public class Trampolines : MonoBehaviour
    {
        [SerializeField] private Vector2 force;
        [SerializeField] private SpineEffectAnimationEventTrigger visualSpine;

        void Awake()
        {
            // The spine trigger is initialised once in Awake, before any SetAnimation call.
            visualSpine.Init();
        }
        
        protected virtual void OnTriggerEnter2D(Collider2D col)
        {
            ImpactOnTarget(DefinedImpactableObject.GetImpactableObject(col));
        }

        public virtual void ImpactOnTarget(IImpactableObject target)
        {
            // Colliders that yield no impactable object get no force, animation or sound.
            if (target != null)
            {
                Vector3 pos = target.Components.Transform.position;
                target.Components.CharacterStateMachine.AddForceByTrampolines(new Vector3(transform.position.x,transform.position.y,pos.z),force);
                visualSpine.SetAnimation("Attack",false);
                SoundManager.Instance.PlaySfxGameplay(SfxGameplay.Trampolines);
            }
        }
    }
}
