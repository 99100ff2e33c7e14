using DG.Tweening;
using UnityEngine;

namespace SYTENEX.Combat
{
    /// <summary>
    /// Moves the character through its Rigidbody2D: the velocity set here is kept by the body until
    /// something changes it, and gravity pulls on it unless locked. Facing is the transform's
    /// rotation (0 or 180 degrees around Y), and the ground and wall checks are rays against the
    /// serialized layers.
    /// </summary>
    public class CharacterMovement : MonoBehaviour, IMovement
    {
        #region fields & properties

        [SerializeField] protected float walkSpeed = 6f;
        [SerializeField] protected float chaseSpeed = 8f;
        [SerializeField] protected float slideSpeed = 3f;
        [SerializeField] protected float jumpSpeed = 12f;
        /// <summary>
        /// A dash covers dashDistance in dashDuration, for example 4 units in 0.2 s.
        /// </summary>
        [SerializeField] protected float dashDuration = 0.2f;
        [SerializeField] protected float dashDistance = 4f;

        [SerializeField] protected LayerMask whatIsGround;
        /// <summary>
        /// Hard walls can be slid on and jumped from; soft walls only block the way.
        /// </summary>
        [SerializeField] protected LayerMask whatIsHardWall;
        [SerializeField] protected LayerMask whatIsSoftWall;

        /// <summary>
        /// The feet (the transform's position) count as grounded within this distance above or
        /// below the ground.
        /// </summary>
        [SerializeField] protected float groundCheckDistance = 0.1f;
        /// <summary>
        /// Walls are looked for this far ahead of the center position.
        /// </summary>
        [SerializeField] protected float wallCheckDistance = 0.4f;
        /// <summary>
        /// The hole check looks for ground this far ahead of the feet, down to holeCheckDepth.
        /// </summary>
        [SerializeField] protected float holeCheckDistance = 0.5f;
        [SerializeField] protected float holeCheckDepth = 1f;

        protected CharacterComponenManager componentManager;
        protected Transform trans;
        protected Rigidbody2D rigid2D;

        /// <summary>
        /// The speed MoveForward uses; starts as the walk speed.
        /// </summary>
        protected float currentSpeed;
        protected int direction = 1;
        protected bool isStandByHole;
        protected bool isGravityLocked;
        protected float originGravityScale;

        public virtual int Direction
        {
            get { return direction; }
        }

        public virtual float WalkSpeed
        {
            get { return walkSpeed; }
        }

        public virtual float ChaseSpeed
        {
            get { return chaseSpeed; }
        }

        public virtual float SlideSpeed
        {
            get { return slideSpeed; }
        }

        public virtual float DashDuration
        {
            get { return dashDuration; }
        }

        /// <summary>
        /// No cooldown here; a subclass that limits dashes reports its own.
        /// </summary>
        public virtual float DashCooldown
        {
            get { return 0f; }
        }

        public virtual float DashDistance
        {
            get { return dashDistance; }
        }

        public virtual bool IsDashAvailable
        {
            get { return true; }
        }

        public virtual bool IsInTheAir
        {
            get
            {
                return !Physics2D.Raycast(trans.position + Vector3.up * groundCheckDistance, Vector2.down,
                    groundCheckDistance * 2f, whatIsGround);
            }
        }

        public virtual bool IsHitWall
        {
            get { return IsHitHardWall || IsHitSoftWall; }
        }

        public virtual bool IsHitHardWall
        {
            get { return Physics2D.Raycast(componentManager.CenterPosition, new Vector2(direction, 0f), wallCheckDistance, whatIsHardWall); }
        }

        public virtual bool IsHitSoftWall
        {
            get { return Physics2D.Raycast(componentManager.CenterPosition, new Vector2(direction, 0f), wallCheckDistance, whatIsSoftWall); }
        }

        /// <summary>
        /// Updated only by RayCastHoleCheck, so it stays false for a character that never runs it.
        /// </summary>
        public virtual bool IsStandByHole
        {
            get { return isStandByHole; }
        }

        /// <summary>
        /// Locking sets the body's gravity scale to 0; unlocking restores the scale it had on awake.
        /// </summary>
        public virtual bool LockGravity
        {
            get { return isGravityLocked; }
            set
            {
                isGravityLocked = value;
                rigid2D.gravityScale = value ? 0f : originGravityScale;
            }
        }

        public virtual float HorizontalVelocity
        {
            get { return rigid2D.velocity.x; }
        }

        public virtual float VerticleVelocity
        {
            get { return rigid2D.velocity.y; }
        }

        #endregion

        #region API

        public virtual void OnAwake(CharacterComponenManager componentManager)
        {
            this.componentManager = componentManager;
            trans = componentManager.Transform;
            rigid2D = componentManager.Rigid2D;
            originGravityScale = rigid2D.gravityScale;
            currentSpeed = walkSpeed;
        }

        public virtual void OnStart()
        {
        }

        public virtual void OnReady()
        {
        }

        public virtual void UpdateComponent(float deltaTime)
        {
        }

        public virtual void OnWakeUp()
        {
        }

        public virtual void OnGoSleep()
        {
        }

        /// <summary>
        /// Turns the character to face dir (1 right, -1 left) and, unless isMoveForward is false,
        /// starts moving that way at the current speed.
        /// </summary>
        public virtual void SetDirection(int dir, bool isMoveForward = true)
        {
            direction = dir;
            trans.rotation = Quaternion.Euler(0f, dir == 1 ? 0f : 180f, 0f);

            if (isMoveForward)
            {
                MoveForward();
            }
        }

        /// <summary>
        /// Only turns; a target straight above or below counts as being on the right.
        /// </summary>
        public virtual void FaceToTarget(Transform targetTransform)
        {
            FaceToTarget(targetTransform.position);
        }

        public virtual void FaceToTarget(Vector3 targetPosition)
        {
            SetDirection(targetPosition.x >= trans.position.x ? 1 : -1, false);
        }

        /// <summary>
        /// Takes the name of a speed property, "WalkSpeed" or "ChaseSpeed"; any other name keeps
        /// the current speed.
        /// </summary>
        public virtual void ChangeSpeed(string speed)
        {
            switch (speed)
            {
                case nameof(WalkSpeed):
                    ChangeSpeed(WalkSpeed);
                    break;
                case nameof(ChaseSpeed):
                    ChangeSpeed(ChaseSpeed);
                    break;
            }
        }

        /// <summary>
        /// A move already under way carries on at the new speed.
        /// </summary>
        public virtual void ChangeSpeed(float newSpeed)
        {
            currentSpeed = newSpeed;
            if (rigid2D.velocity.x != 0f)
            {
                MoveForward();
            }
        }

        /// <summary>
        /// Sets the horizontal velocity to the current speed in the facing direction; the vertical
        /// velocity is kept.
        /// </summary>
        public virtual void MoveForward()
        {
            rigid2D.velocity = new Vector2(direction * currentSpeed, rigid2D.velocity.y);
        }

        /// <summary>
        /// Walks toward the point: faces it and moves forward. Flying characters override this to
        /// move straight at it.
        /// </summary>
        public virtual void MoveToward(Vector3 position)
        {
            FaceToTarget(position);
            MoveForward();
        }

        /// <summary>
        /// A character without patrol points has its own position as destination.
        /// </summary>
        public virtual Vector3 GetDestinationMove()
        {
            return trans.position;
        }

        public virtual void MoveDirection(int direction)
        {
            SetDirection(direction, true);
        }

        public virtual void MoveWithSpeed(float horizontalSpeed)
        {
            rigid2D.velocity = new Vector2(horizontalSpeed, rigid2D.velocity.y);
        }

        public virtual void MoveWithSpeed(float horizontalSpeed, float verticleSpeed)
        {
            rigid2D.velocity = new Vector2(horizontalSpeed, verticleSpeed);
        }

        /// <summary>
        /// Catches the wall: the body stops and gravity is locked, and the slide state then sets
        /// the slide speed itself.
        /// </summary>
        public virtual void SlideOnWall()
        {
            LockGravity = true;
            rigid2D.velocity = Vector2.zero;
        }

        /// <summary>
        /// Stops the horizontal motion only; a fall or a jump goes on.
        /// </summary>
        public virtual void Stop()
        {
            rigid2D.velocity = new Vector2(0f, rigid2D.velocity.y);
        }

        /// <summary>
        /// A dash is flat: gravity is locked and the dash state drives the speed.
        /// </summary>
        public virtual void Dash()
        {
            LockGravity = true;
        }

        public virtual void Jump()
        {
            rigid2D.velocity = new Vector2(rigid2D.velocity.x, jumpSpeed);
        }

        /// <summary>
        /// Jumps off the wall in the facing direction, so the caller turns away from the wall first.
        /// The gravity lock of a wall catch (SlideOnWall) is let go.
        /// </summary>
        public virtual void JumpWall()
        {
            LockGravity = false;
            rigid2D.velocity = new Vector2(direction * currentSpeed, jumpSpeed);
        }

        public virtual float DistanceXFromTarget(Vector2 targetPos)
        {
            return Mathf.Abs(targetPos.x - trans.position.x);
        }

        public virtual float DistanceYFromTarget(Vector2 targetPos)
        {
            return Mathf.Abs(targetPos.y - trans.position.y);
        }

        /// <summary>
        /// Distance from the center position to the hard wall ahead; infinity when there is none.
        /// </summary>
        public virtual float DistanceToHardWall()
        {
            RaycastHit2D hit = Physics2D.Raycast(componentManager.CenterPosition, new Vector2(direction, 0f), Mathf.Infinity, whatIsHardWall);
            return hit ? hit.distance : Mathf.Infinity;
        }

        /// <summary>
        /// Tweens the horizontal velocity from startValue to endValue over duration seconds.
        /// </summary>
        public virtual void MoveTweenHorizontal(float startValue, float endValue, float duration)
        {
            MoveWithSpeed(startValue);
            DOTween.To(() => HorizontalVelocity, x => MoveWithSpeed(x), endValue, duration);
        }

        /// <summary>
        /// Tweens the vertical velocity from startValue to endValue over duration seconds.
        /// </summary>
        public virtual void MoveTweenVerticle(float startValue, float endValue, float duration)
        {
            MoveWithSpeed(HorizontalVelocity, startValue);
            DOTween.To(() => VerticleVelocity, y => MoveWithSpeed(HorizontalVelocity, y), endValue, duration);
        }

        public virtual void AddForce(Vector2 force)
        {
            rigid2D.AddForce(force);
        }

        public virtual void EnableSlideFx(bool isEnable)
        {
        }

        /// <summary>
        /// The ground point straight below the feet, or the position itself when there is no
        /// ground below.
        /// </summary>
        public virtual Vector3 PositionOnGround()
        {
            RaycastHit2D hit = Physics2D.Raycast(trans.position + Vector3.up * groundCheckDistance, Vector2.down, Mathf.Infinity, whatIsGround);
            return hit ? new Vector3(hit.point.x, hit.point.y, trans.position.z) : trans.position;
        }

        #endregion

        /// <summary>
        /// Looks for ground just ahead of the feet; none there means a hole.
        /// </summary>
        protected virtual void RayCastHoleCheck()
        {
            Vector3 checkPoint = trans.position + new Vector3(direction * holeCheckDistance, groundCheckDistance, 0f);
            isStandByHole = !Physics2D.Raycast(checkPoint, Vector2.down, holeCheckDepth, whatIsGround);
        }
    }
}
