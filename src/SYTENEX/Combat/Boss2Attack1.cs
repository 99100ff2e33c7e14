/*
 * Runs a boss dash skill that flies a short path around the target: first to a point above it,
 * then past it on the far side, then back across to the near side. If a target still exists after
 * that, it flies the loop once more along a fresh path, then returns to idle. EnterState computes
 * the three points and starts moving. UpdateState steers toward the current point each frame, and
 * each arrival advances a phase counter that picks the next point. Contact damage comes through
 * the skill impacter, which is active only while this state runs.
 */
using SYTENEX.Common.Pooling;
using UnityEngine;

namespace SYTENEX.Combat
{
    public class Boss2Attack1 : CharacterSkill
    {
        [SerializeField] float deltaDest = 7;
        [SerializeField] ParticleSystem fxMove;
        [SerializeField] protected SkillImpacter skillImpacter;
        [SerializeField] float moveSpeed = 10;
        /// <summary>
        /// Added to the target's ground position to lift the centre point 2 units.
        /// </summary>
        float deltaYFromTargetPosition = 2f;
        Vector3 dest0;
        Vector3 dest1;
        Vector3 dest2;
        Vector3 currentDest;
        /// <summary>
        /// Counts arrived points: 0 on entry, and values 1 to 7 pick the next point or end the
        /// skill in MoveToDest.
        /// </summary>
        int pharse;

        public override void OnStart()
        {
            base.OnStart();
            skillImpacter.DefineSkill(this);
        }

        public override void EnterState()
        {
            movement.Stop();
            isReady = false;
            Invoke(onRefreshed, cooldown);
            pharse = 0;
            movement.ChangeSpeed(moveSpeed);
            anim.PlayAnimation(CharacterAnimation.move, true);
            GetAllDest();
            currentDest = dest0;
            movement.FaceToTarget(currentDest);
            // Hard body is turned off for the dash and turned back on in ExitState.
            componentManager.CharacterBody.EnableHardBody(false);
            skillImpacter.SetActive(true);
            fxMove.Play();
        }

        public override void ExitState()
        {
            movement.Stop();
            fxMove.Stop();
            componentManager.CharacterBody.EnableHardBody(true);
            skillImpacter.SetActive(false);
            base.ExitState();
        }

        public override void UpdateState(float dt)
        {
            MoveToDest();
        }

        void MoveToDest()
        {
            movement.MoveToward(currentDest);
            if (IsReachDest() == false)
                return;
            // Phase trace: 1 goes to the far side, 2 to the near side, 3 refreshes the path or
            // ends when there is no target, 4 to 6 repeat the loop, and 7 ends.
            pharse++;
            switch (pharse)
            {
                case 1:
                    currentDest = dest1;
                    break;
                case 2:
                    currentDest = dest2;
                    break;
                case 3:
                    if (skillManager.CurrentTarget != null)
                    {
                        GetAllDest();
                        currentDest = dest0;
                    }
                    else
                    {
                        OnAnimationEnd();
                        return;
                    }
                    break;
                case 4:
                    currentDest = dest1;
                    break;
                case 5:
                    currentDest = dest2;
                    break;
                case 6:
                    currentDest = dest0;
                    break;
                case 7:
                    OnAnimationEnd();
                    return;
            }
            movement.FaceToTarget(currentDest);
        }

        bool IsReachDest()
        {
            // A squared distance under 0.06 means within about 0.245 units of the point.
            return (componentManager.Transform.position - currentDest).sqrMagnitude < 0.06f;   
        }

        void GetAllDest()
        {
            if (skillManager.CurrentTarget != null)
            {
                dest0 = skillManager.CurrentTarget.Components.CharacterMovement.PositionOnGround();
                dest0 += Vector3.up * deltaYFromTargetPosition;
            }
            else
            {
                // With no target, the centre point is this character's own centre position.
                dest0 = componentManager.CenterPosition;
            }
            // Example: boss at x 0, target on the ground at (10, 0). Then dest0 is (10, 2), direc
            // is 1, dest1 is (17, 2) and dest2 is (3, 2). An equal x counts as right.
            int direc = dest0.x - componentManager.Transform.position.x >= 0 ? 1 : -1 ;
            dest1 = dest0 + Vector3.right * deltaDest * direc;
            dest2 = dest0 - Vector3.right * deltaDest *direc;
        }

        protected override void OnAnimationEnd()
        {
            stateMachine.ChangeState(StateMachine.idle);
            base.OnAnimationEnd();
        }

        public override void ImpactOnTarget(IImpactableObject target)
        {
            target.GetDamaged(damage);
        }
    }
}
