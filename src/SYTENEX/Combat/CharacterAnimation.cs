/*
 * Base animation component for a character. It holds animation state and parameter names with
 * their Animator hashes, plus virtual hooks that subclasses override to drive real playback. The
 * component manager calls OnAwake, which subscribes OnSpawn to the manager's ready event. The
 * manager then calls OnStart, UpdateComponent and OnReady in its own order. Here most members do
 * nothing or return 0, false or null, and only PlayAnimationHash records state.
 */
using DG.Tweening;
using UnityEngine;

namespace SYTENEX.Combat
{
    /// <summary>
    /// Client provide method to control all feature of animation,attach to root of character
    /// </summary>
    public class CharacterAnimation : MonoBehaviour, IAnimation
    {
        #region static fields

        public const string intro = "Intro";
        public const string relax = "Relax";
        public const string revival = "Revival";
        public const string idle = "Idle";
        public const string move = "Move";
        public const string walk = "Walk";
        public const string run = "Run";
        public const string die = "Die";
        public const string jump = "Jump";
        public const string doubleJump = "DoubleJump";
        public const string jumpFall = "JumpFall";
        public const string doubleJumpFall = "DoubleJumpFall";
        public const string fallIdle = "FallIdle";
        public const string moveIdle = "MoveIdle";
        public const string slideWall = "SlideWall";
        public const string jumpSlide = "JumpSlide";
        public const string dash = "Dash";
        public const string toggle = "Toggle";

        public const string defaultMeleeAttack = "DefaultMeleeAttack";

        public const string attack = "Attack";
        public const string attack1 = "Attack1";
        public const string attack2 = "Attack2";
        public const string attack3 = "Attack3";
        public const string attack4 = "Attack4";
        public const string swordAttack1 = "SwordAttack1";
        public const string swordAttack2 = "SwordAttack2";
        public const string swordAttack3 = "SwordAttack3";
        public const string swordAttack4 = "SwordAttack4";
        public const string launch = "Launch";
        public const string hit = "Hit";
        public const string victory = "Victory";
        public const string climb = "Climb";
        public const string dashIdle = "DashIdle";

        /// <summary>
        /// These three hash Animator parameter names, not state names. All hashes are computed once
        /// when the class initialises, so per-frame calls can pass ints. They are static but not
        /// readonly, so assigning one changes it for every character.
        /// </summary>
        public static int isGroundedHash = Animator.StringToHash("isGrounded");
        public static int inputMoveLeftHash = Animator.StringToHash("isInputMoveLeft");
        public static int inputMoveRightHash = Animator.StringToHash("isInputMoveRight");

        /// <summary>
        /// Each hash comes from the matching name constant above, so renaming a constant changes
        /// which Animator state it targets.
        /// </summary>
        public static int introHash = Animator.StringToHash(intro);
        public static int relaxHash = Animator.StringToHash(relax);
        public static int revivalHash = Animator.StringToHash(revival);
        public static int idleHash = Animator.StringToHash(idle);
        public static int moveHash = Animator.StringToHash(move);
        /// <summary>
        /// Hashes the literal "IdleMove", which is not the same string as moveIdle ("MoveIdle").
        /// </summary>
        public static int idleMoveHash = Animator.StringToHash("IdleMove");
        public static int walkHash = Animator.StringToHash(walk);
        public static int runHash = Animator.StringToHash(run);
        public static int dieHash = Animator.StringToHash(die);
        public static int jumpHash = Animator.StringToHash(jump);
        public static int doubleJumpHash = Animator.StringToHash(doubleJump);
        public static int jumpFallHash = Animator.StringToHash(jumpFall);
        public static int doubleJumpFallHash = Animator.StringToHash(doubleJumpFall);
        public static int fallIdleHash = Animator.StringToHash(fallIdle);
        public static int moveIdleHash = Animator.StringToHash(moveIdle);
        public static int slideWallHash = Animator.StringToHash(slideWall);
        public static int jumpSlideHash = Animator.StringToHash(jumpSlide);

        public static int dashHash = Animator.StringToHash(dash);

        public static int defaultMeleeAttackHash = Animator.StringToHash(defaultMeleeAttack);
        public static int attackHash = Animator.StringToHash(attack);
        public static int attack1Hash = Animator.StringToHash(attack1);
        public static int attack2Hash = Animator.StringToHash(attack2);
        public static int attack3Hash = Animator.StringToHash(attack3);
        public static int attack4Hash = Animator.StringToHash(attack4);

        public static int launchHash = Animator.StringToHash(launch);

        public static int hitHash = Animator.StringToHash(hit);

        public static int toggleHash = Animator.StringToHash(toggle);

        public static int victoryHash = Animator.StringToHash(victory);

        public static int swordAttack1Hash = Animator.StringToHash(swordAttack1);
        public static int swordAttack2Hash = Animator.StringToHash(swordAttack2);
        public static int swordAttack3Hash = Animator.StringToHash(swordAttack3);
        public static int swordAttack4Hash = Animator.StringToHash(swordAttack4);

        public static int climbHash = Animator.StringToHash(climb);
        public static int dashIdleHash = Animator.StringToHash(dashIdle);
        /// <summary>
        /// skill1Hash and weaponTypeHash hash literal strings that have no matching name constant.
        /// </summary>
        public static int skill1Hash = Animator.StringToHash("Skill1");
        public static int weaponTypeHash = Animator.StringToHash("WeaponType");

        #endregion

        #region fields & properties

        /// <summary>
        /// Assigned in OnAwake and null before that call.
        /// </summary>
        protected CharacterComponenManager componentManager;

        /// <summary>
        /// The base class never assigns currentAnim, so PlayingAnim stays null unless a subclass
        /// sets it. Only PlayAnimationHash updates currentHashAnim.
        /// </summary>
        protected string currentAnim;
        protected int currentHashAnim;

        #endregion

        #region API

        /// <summary>
        /// Each call adds another subscription through the manager's AddOnReadyListener. Calling it
        /// twice makes OnSpawn run twice for every Ready. It must run before the manager's first
        /// Ready for OnSpawn to fire then.
        /// </summary>
        public virtual void OnAwake(CharacterComponenManager componentManager)
        {
            this.componentManager = componentManager;
            this.componentManager.AddOnReadyListener(OnSpawn);
        }

        public virtual void OnStart()
        {
        }

        /// <summary>
        /// Here this neither plays nor records anything. An override that wants PlayingAnim to
        /// report the clip must set currentAnim itself.
        /// </summary>
        public virtual void PlayAnimation(string name, bool loop = false, float timeScale = 1f)
        {
        }

        public virtual string PlayingAnim => currentAnim;
        public virtual int PlayingHashAnim => currentHashAnim;

        /// <summary>
        /// Null in the base class, so callers must check it before use.
        /// </summary>
        public virtual Animator Animator => null;

        /// <summary>
        /// Always false here. Code waiting for the current animation to end will not see it end
        /// unless a subclass overrides this.
        /// </summary>
        public virtual bool IsEndCurrentAnimation => false;

        /// <summary>
        /// This and the other time and length queries return 0 in the base class.
        /// </summary>
        public virtual float AnimTime(string name)
        {
            return 0;
        }

        public virtual void SetAnimTime(string name, float time)
        {
        }

        public virtual float AnimTimeLength(string name)
        {
            return 0;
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
        /// Runs through the manager's onReady delegate. Because Ready invokes onReady first, this
        /// runs before the manager calls OnReady on this component.
        /// </summary>
        protected virtual void OnSpawn()
        {
        }

        public virtual void SetAnimationLayer(string name, int layer)
        {
        }

        public virtual void AddMixingTransform(string name, Transform mixTransform)
        {
        }

        /// <summary>
        /// Only stores the hash. An override that does not call base leaves PlayingHashAnim
        /// unchanged.
        /// </summary>
        public virtual void PlayAnimationHash(int hashName, bool loop = false, float timeScale = 1f)
        {
            currentHashAnim = hashName;
        }

        public virtual void ResetTriggerAnimationByHash(int hashId)
        {
        }

        public virtual float AnimHashTime(int hashName)
        {
            return 0;
        }

        public virtual float AnimHashLength(int hashName)
        {
            return 0;
        }

        public virtual void SetToSetupPose()
        {
        }

        /// <summary>
        /// Called from the manager's Ready after OnSpawn has already run for that same Ready call.
        /// </summary>
        public virtual void OnReady()
        {
        }

        #endregion
    }
}
