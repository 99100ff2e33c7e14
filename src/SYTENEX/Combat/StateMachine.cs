/*
 * Drives a character's behavior as a string-keyed state machine on a Unity component. InitAwake
 * wires stat, input and readiness listeners to the component manager, then calls InitStates, where
 * subclasses register states, attacks and skills. Each registration also initializes the state
 * with the same component manager. Input, hit and trampoline events are forwarded to the current
 * state, and ChangeState exits the old state before entering the new one. The name constants serve
 * both as state keys and as animation names, since the states pass the same constants to
 * PlayAnimation.
 */
using System.Collections.Generic;
using UnityEngine;

namespace SYTENEX.Combat
{
    public partial class StateMachine : MonoBehaviour
    {
        // define animation name
        public const string intro = "Intro";
        public const string relax = "Relax";
        public const string revival = "Revival";
        public const string idle = "Idle";
        public const string toggle = "Toggle";
        public const string move = "Move";
        public const string jump = "Jump";
        public const string wallJump = "WallJump";
        public const string chase = "Chase";
        public const string jumpFall = "JumpFall";
        public const string doubleJump = "DoubleJump";
        public const string doubleJumpFall = "DoubleJumpFall";
        public const string slideWall = "SlideWall";
        public const string dash = "Dash";
        public const string dashFall = "DashFall";
        public const string die = "Die";
        public const string beHit = "BeHit";
        public const string victory = "Victory";
        public const string airAttackFall = "AirAttackFall";
        public const string climb = "Climb";
        public const string forceJump = "ForceJump";
        public const string wallJumpFall = "WallJumpFall";

        protected IComponentManager componentManager;
        /// <summary>
        /// This field receives every forwarded event and is the state that ChangeState exits, so it
        /// must hold a state before the first event or change arrives.
        /// </summary>
        protected IState currentState;

        /// <summary>
        /// Maps a name to its state. Attacks and skills are stored here too, so ChangeState can
        /// switch to any of them by name.
        /// </summary>
        protected Dictionary<string, IState> definedState = new Dictionary<string, IState>();
        protected List<ISkill> characterAttacks = new List<ISkill>();
        /// <summary>
        /// This list is indexed by the skill id that comes from input, in the order DefineSkills
        /// was called.
        /// </summary>
        protected List<ISkill> characterSkills = new List<ISkill>();

        protected IMovement movement;

        protected InputManager inputManager;
        /// <summary>
        /// Only one darts skill is kept, and a later darts registration replaces it.
        /// </summary>
        protected ISkill characterDartsSkill;

        protected IdleState idleState;

        public StateMachine() {}

        public virtual void InitAwake(IComponentManager componentManager, string startState = "")
        {
            // The manager is stored first because DefineStates, reached through InitStates, passes
            // this field to each state's InitState.
            this.componentManager = componentManager;

            movement = componentManager.CharacterMovement;
            inputManager = componentManager.InputManager;

            componentManager.StatManager.AddRunOutOfHealthListener(OnRunOutOfHealth);
            componentManager.StatManager.AddOnHitListener(OnHit);

            this.componentManager.AddOnReadyListener(OnSpawn);

            SetUpInput();
            InitStates();
        }

        public virtual void SetUpInput()
        {
            // With no InputManager, no input callbacks are registered. States then change only
            // through direct calls, hits or health running out.
            if (inputManager != null)
            {
                inputManager.AddCmdMoveRightListener(OnInputMoveRight);
                inputManager.AddCmdMoveLeftListener(OnInputMoveLeft);
                inputManager.AddCmdStopMoveListener(OnInputStopMove);
                inputManager.AddCmdJumpListener(OnInputJump);
                inputManager.AddCmdAttackListener(OnInputAttack);
                // The skill listener passes an int id, which OnInputSkill uses as an index into
                // characterSkills.
                inputManager.AddCmdSkillListener(OnInputSkill);
                inputManager.AddCmdToolListener(OnInputTool);
                inputManager.AddCmdDartsListener(OnInputDarts);
                inputManager.AddCmdDashListener(OnInputDash);
            }
        }

        public virtual void OnStart()
        {

        }

        /// <summary>
        /// Will be triggered one time when character run out of heath (just such like when character spawn or when he beingHit)
        /// </summary>
        protected virtual void OnRunOutOfHealth()
        {
            // This goes through ChangeState, so the current state exits and whatever is registered
            // under Die enters. DieState then deactivates the GameObject near the end of its
            // animation.
            ChangeState(die);
        }

        public virtual void DisableOnDead()
        {
            gameObject.SetActive(false);
        }

        protected virtual void OnHit(int priority)
        {
            currentState.OnHit(priority);
        }

        protected virtual void EnterStateOnSpawn()
        {
            currentState.EnterState();
        }

        public virtual void DefineStates(string name, IState state)
        {
            // The indexer overwrites an existing entry, so defining a name twice keeps the later
            // state. InitState runs once per call, after the state is stored.
            definedState[name] = state;
            state.InitState(componentManager);
        }

        public virtual void DefineAttacks(string name, ISkill attack, bool isDarts = false)
        {
            // A darts attack goes only into characterDartsSkill and the dictionary. Other attacks
            // go into characterAttacks and the dictionary.
            if (isDarts)
            {
                characterDartsSkill = attack;
                definedState[name] = characterDartsSkill;
                characterDartsSkill.InitState(componentManager);
            }
            else
            {
                // Defining the same attack name twice adds a second list entry but leaves one
                // dictionary entry, so Attack still uses whichever was added first.
                characterAttacks.Add(attack);
                definedState[name] = attack;
                attack.InitState(componentManager);
            }
        }

        public virtual void DefineSkills(string name, ISkill skill, int inputIndex = -1)
        {
            // Skill ids follow the call order: the first skill defined gets id 0 and the second
            // gets id 1, so OnInputSkill(1) passes the second skill.
            characterSkills.Add(skill);
            definedState[name] = skill;
            skill.InitState(componentManager);
        }

        protected virtual void InitStates()
        {

        }

        public virtual void ChangeState(string name)
        {
            // The old state exits before the lookup, so an unknown name throws
            // KeyNotFoundException after ExitState has already run. Changing to the current name
            // exits and re-enters the same state.
            currentState.ExitState();
            currentState = definedState[name];
            currentState.EnterState();
        }

        protected virtual void OnInputAttack()
        {
            currentState.OnInputAttack();
        }

        protected virtual void OnInputJump()
        {
            currentState.OnInputJump();
        }

        protected virtual void OnInputMoveLeft()
        {
            currentState.OnInputMoveLeft();
        }

        protected virtual void OnInputMoveRight()
        {
            currentState.OnInputMoveRight();
        }

        protected virtual void OnInputStopMove()
        {
            currentState.OnInputStopMove();
        }

        protected virtual void OnInputSkill(int skillId)
        {
            // An id outside 0 to Count-1 throws ArgumentOutOfRangeException. With three skills,
            // ids 0, 1 and 2 are valid.
            currentState.OnTriggerSkill(characterSkills[skillId]);
        }

        protected virtual void OnInputDarts()
        {
            // The current state decides whether the skill fires. Most states call BeTriggered,
            // while the climb, die, force-jump and intro states ignore the request.
            currentState.OnTriggerSkill(characterDartsSkill);
        }

        protected virtual void OnInputTool()
        {
            currentState.OnInputTool();
        }

        public virtual void OnFinishCastingSkill()
        {
            // Every finished skill returns to Idle, whatever state was active before it.
            ChangeState(StateMachine.idle);
        }

        public virtual void UpdateState(float deltaTime)
        {
            //If character need to check player in the sight, do that here
            CheckForOpponentInTheSight();
            // currentState is read after the sight check, so a state change made in an override of
            // CheckForOpponentInTheSight is updated in the same tick.
            currentState.UpdateState(deltaTime);
        }

        public virtual void Attack()
        {
            // This is always the first non-darts attack in registration order. If none is defined,
            // the index throws ArgumentOutOfRangeException.
            characterAttacks[0].BeTriggered();            
        }

        public virtual void Reborn()
        {
            // Reviving reuses the Idle entry and exits whatever state is current, such as the
            // death state.
            ChangeState(StateMachine.idle);
        }

        protected virtual void CheckForOpponentInTheSight()
        {
        }

        public virtual void AddForceByTrampolines(Vector3 position, Vector2 force)
        {
            // The state decides how to react to the force; the machine adds nothing of its own.
            currentState.ForceByTrampolines(position, force);
        }

        public virtual void OnReady()
        {
        }

        /// <summary>
        /// ContextMenu adds a LogState entry to this component's menu in the Unity Inspector, so
        /// the current state's name can be printed on demand.
        /// </summary>
        [ContextMenu("LogState")]
        public void LogState() {
            Debug.Log(currentState.Name());
        }
    }
}
