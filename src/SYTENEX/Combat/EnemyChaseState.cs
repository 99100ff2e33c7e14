/*
 * Drives an enemy toward its current target each frame and casts the selected skill once it is in
 * range. Whenever the chase can't continue, it falls back to idle. EnterState picks the skill and
 * switches to chase speed before any update runs.
 */
using UnityEngine;
using SYTENEX.Combat.Events;

namespace SYTENEX.Combat
{
    public class EnemyChaseState : ChaseState
    {
        public EnemyChaseState() : base() { }

        public override void UpdateState(float dt)
        {
            // Any of these ends the chase: the target is out of sight, there is a hole or wall
            // ahead, or the target is within horizontal reach but outside vertical range.
            if (!skillManager.IsOpponentInTheSight ||
                movement.IsStandByHole ||
                movement.IsHitWall ||
                (skillManager.IsTargetInHorizontalAttackRange && !skillManager.IsTargetInVerticleAttackRange)
                )
            {
                ChangeToIdleState();
                return;
            }

            if (skillManager.CurrentTarget != null)
            {
                movement.FaceToTarget(skillManager.CurrentTarget.Components.Transform);
                movement.MoveForward();
            }

            if (skillManager.IsTargetInAttackRange)
            {
                skillManager.CastSelectedSkill();
                return;
            }
        }

        public override void EnterState()
        {
            skillManager.SelectSkillToCast();
            movement.ChangeSpeed("ChaseSpeed");
        }

        public override void ExitState() { }

        protected virtual void ChangeToIdleState()
        {
            anim.PlayAnimation(CharacterAnimation.idle);
            stateMachine.ChangeState(StateMachine.idle);
            movement.Stop();
        }
    }
}
