/*
 * Starts a spawned enemy in the idle state and enters it after a delay equal to the last frame's
 * delta time. When the enemy dies, the animation is reset to its setup pose before the base
 * disabling runs.
 */
using DG.Tweening;
using UnityEngine;

namespace SYTENEX.Combat
{
    public class EnemyStateMachine : StateMachine
    {
        public override void OnSpawn()
        {
            currentState = idleState;
            Invoke(nameof(EnterStateOnSpawn), Time.deltaTime);
        }

        public override void DisableOnDead()
        {
            componentManager.CharacterAnimation.SetToSetupPose();
            base.DisableOnDead();
        }
    }
}
