/*
 * A boss summon skill. On entering, the boss stops, plays "Attack-3" and starts a coroutine that
 * calls fish in pairs around the target's ground position. Each call shows a pooled warning for
 * 0.6 seconds, then takes a pooled fish, binds it to this skill and launches it from 5 units below
 * the warning spot. ExitState stops only the spawning loop, so fish calls that have already
 * started still finish.
 */
using SYTENEX.Common.Pooling;
using System.Collections;
using UnityEngine;

namespace SYTENEX.Combat
{
    public class Boss2Attack5 : CharacterSkill
    {
        [SerializeField]
        private ObjectPoolItem babyFishItem;

        [SerializeField]
        private ObjectPoolItem warningFish;

        /// <summary>
        /// Handle kept so that ExitState can stop the spawning loop.
        /// </summary>
        private IEnumerator callFishCoroutine;

        [SerializeField]
        private float delayInvoke = .2f;

        [SerializeField]
        private int numberOfFishes = 10;

        public override void EnterState()
        {

            ResetActionTrigger();
            movement.MoveWithSpeed(0, 0);

            isReady = false;

            animDuration = 0;
            brokeAction = false;
            anim.PlayAnimation("Attack-3", false, timeScale);

            Invoke(onRefreshed, cooldown);

            callFishCoroutine = DoCallFishCoroutine();
            StartCoroutine(callFishCoroutine);
        }

        public override void ExitState()
        {
            base.ExitState();
            StopCallFishes();
        }

        public override void OnTriggerMainEvent()
        {
            // The main event only switches the animation back to looping idle. The fish are bound
            // to this skill separately through DefineSkill.
            anim.PlayAnimation(CharacterAnimation.idle, true);
        }

        private IEnumerator DoCallFishCoroutine()
        {
            // With no target, the fish are placed around the world origin.
            Vector3 targetPosition = Vector3.zero;
            if (skillManager.CurrentTarget != null)
            {
                targetPosition = skillManager.CurrentTarget.Components.CharacterMovement.PositionOnGround();
            }

            // Each pass calls one fish to the right and one to the left at 2 * (numberOfFishes/2 -
            // i) units, using integer division. With 10 fish, pass 0 uses offsets +10 and -10,
            // pass 5 uses 0 twice, and pass 9 uses -8 and +8, for 20 calls in all.
            for (int i = 0; i < numberOfFishes; i++)
            {
                var pos = targetPosition + (Vector3.right * (numberOfFishes / 2 - i) * 2f);
                StartCoroutine(CallAFish(pos, pos + Vector3.down * 5f));
                // With the default 0.2 s delay and 10 passes, the 20 waits make the loop last 4
                // seconds.
                yield return WaitForSec.Wait(delayInvoke);
                pos = targetPosition + (Vector3.left * (numberOfFishes / 2 - i) * 2f);
                StartCoroutine(CallAFish(pos, pos + Vector3.down * 5f));
                yield return WaitForSec.Wait(delayInvoke);
            }

        }

        /// <summary>
        /// targetPos is where the warning appears, and position is the point the fish is launched
        /// from.
        /// </summary>
        private IEnumerator CallAFish(Vector3 targetPos, Vector3 position)
        {
            var warning = GetAWarning();
            warning.transform.position = targetPos;
            warning.SetActive(true);
            yield return WaitForSec.Wait(.6f);
            warning.SetActive(false);

            var fishInstance = ObjectPooler.Instance.GetPooledObject(babyFishItem);
            var script = fishInstance.GetComponent<BabyFishBoss5>();
            script.DefineSkill(this);
            script.Launch(position);
        }

        private void StopCallFishes()
        {
            if (callFishCoroutine != null)
            {
                StopCoroutine(callFishCoroutine);
                callFishCoroutine = null;
            }
        }

        public override void ImpactOnTarget(IImpactableObject target)
        {
            target.GetDamaged(damage);
        }

        private GameObject GetAWarning()
        {
            return ObjectPooler.Instance.GetPooledObject(warningFish);
        }
    }
}
