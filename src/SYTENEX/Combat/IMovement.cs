/*
 * Declares how a combat actor moves. It exposes read-only tuning values such as walk, chase, slide
 * and dash settings, and flags for air, wall and hole contact, alongside commands for walking,
 * dashing, jumping, wall sliding, tweened moves and applied forces. Facing is an int set through
 * SetDirection, while MoveWithSpeed, the tweens and AddForce take raw floats or vectors, so
 * callers can drive motion either by facing or by explicit values.
 */
using UnityEngine;

namespace SYTENEX.Combat
{
    public interface IMovement
    {                   
        int Direction { get; }                  
        float WalkSpeed {get;}
        float ChaseSpeed { get; }
        float SlideSpeed { get; }
        float DashDuration { get; }       
        float DashCooldown { get; }
        float DashDistance { get; }
        bool IsInTheAir { get; }        
        bool IsHitWall { get; }     
        bool IsHitHardWall { get; }
        bool IsHitSoftWall { get; }
        bool IsStandByHole { get; }   
        /// <summary>
        /// Setter only: callers can lock or unlock gravity but cannot read the current state back
        /// through this interface.
        /// </summary>
        bool LockGravity { set; }  

        /// <summary>
        /// isMoveForward defaults to true when a caller passes only the direction.
        /// </summary>
        void SetDirection(int dir, bool isMoveForward = true);
        void FaceToTarget(Transform targetTransform);
        void FaceToTarget(Vector3 targetPosition);  
        void ChangeSpeed(string speed);
        void ChangeSpeed(float newSpeed);
        void MoveForward();
        void MoveToward(Vector3 position);  
        Vector3 GetDestinationMove();
        void MoveDirection(int direction);
        void MoveWithSpeed(float horizontalSpeed);
        void MoveWithSpeed(float horizontalSpeed, float verticleSpeed);
        void SlideOnWall();
        void Stop();       
        float HorizontalVelocity { get; }
        float VerticleVelocity { get; }          
        void Dash();       
        void Jump();
        void JumpWall();
        float DistanceXFromTarget(Vector2 targetPos);
        float DistanceYFromTarget(Vector2 targetPos);
        float DistanceToHardWall();
        void MoveTweenHorizontal(float startValue, float endValue, float duration);
        void MoveTweenVerticle(float startValue, float endValue, float duration);
        void AddForce(Vector2 force);
        void EnableSlideFx(bool isEnable);
        bool IsDashAvailable { get; }
        Vector3 PositionOnGround();
    };
}
