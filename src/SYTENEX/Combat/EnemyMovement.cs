/*
 * Enemy movement that runs a hole check after each base update. Going to sleep stores the
 * rigidbody velocity and halts the enemy, and waking restores the stored velocity.
 */
using UnityEngine;

namespace SYTENEX.Combat
{
    public class EnemyMovement : CharacterMovement
    {
        Vector2 lastVelocity;
        public override void UpdateComponent(float deltaTime)
        {
            base.UpdateComponent(deltaTime);
            RayCastHoleCheck();
        }

        public override void OnGoSleep()
        {
            lastVelocity = rigid2D.velocity;
            Stop();
            MoveWithSpeed(0, 0);
        }

        public override void OnWakeUp()
        {
            rigid2D.velocity = lastVelocity;
        }

    }
}
