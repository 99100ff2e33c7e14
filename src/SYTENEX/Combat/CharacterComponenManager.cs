/*
 * Central component of a character. It finds its sibling components on the same GameObject and
 * drives their lifecycle in a fixed order. Awake gathers them and calls each OnAwake, Start calls
 * each OnStart and then Intro, which leads to Ready. Update passes the frame's delta time to
 * movement, animation, state machine, skills and effects. Ready fires onReady listeners, enables
 * the soft collider and then calls every component's OnReady. When health runs out, the collider
 * is turned off, the die sound plays and onDead is raised.
 */
using System;
using DG.Tweening;
using SYTENEX.Gameplay;
using SYTENEX.Gameplay.Loot;
using UnityEngine;

namespace SYTENEX.Combat
{
    public class CharacterComponenManager : MonoBehaviour, IComponentManager, ILootableObject
    {
        #region fields & properties

        /// <summary>
        /// Filled by GetComponent in Awake. If any of the seven components that InitAwake calls is
        /// missing, InitAwake throws a NullReferenceException.
        /// </summary>
        protected CharacterMovement movement;
        protected CharacterAnimation anim;
        protected CharacterStatManager statManager;
        protected StateMachine stateMachine;
        protected Transform trans;
        protected Rigidbody2D rigid2D;
        protected InputManager inputManager;
        protected CharacterSkillManager skillManager;
        protected CharacterEffectController effectController;
        protected CharacterBody characterBody;
        protected LootComponent lootComponent;

        [SerializeField] protected Transform centerTrans;

        /// <summary>
        /// Starts true. OnWakeUp clears it and OnGoSleep sets it again.
        /// </summary>
        protected bool isSleeping = true;

        public CharacterAnimation CharacterAnimation
        {
            get { return anim; }
            private set { anim = value; }
        }

        public CharacterMovement CharacterMovement
        {
            get { return movement; }
            private set { movement = value; }
        }

        public CharacterEffectController EffectController
        {
            get { return effectController; }
            private set { effectController = value; }
        }

        public CharacterSkillManager SkillManager
        {
            get { return skillManager; }
        }

        public Transform Transform
        {
            get { return trans; }
            private set { trans = value; }
        }

        /// <summary>
        /// the center position of character (between hip to head)
        /// </summary>
        public Vector3 CenterPosition
        {
            get { return centerTrans.position; }
        }

        public StateMachine CharacterStateMachine
        {
            get { return stateMachine; }
            private set { stateMachine = value; }
        }

        public Rigidbody2D Rigid2D
        {
            get { return rigid2D; }
            private set { rigid2D = value; }
        }

        public InputManager InputManager
        {
            get { return inputManager; }
        }

        /// <summary>
        /// Both delegates start with an empty handler, so invoking them with no subscribers does
        /// not throw.
        /// </summary>
        public System.Action onReady = delegate { };
        public Action<CharacterComponenManager> onDead = delegate { };

        #endregion

        #region API

        #region implement IComponentManager

        public virtual void OnWakeUp()
        {
            this.isSleeping = false;
        }

        public virtual void OnGoSleep()
        {
            this.isSleeping = true;
        }

        #endregion

        public CharacterStatManager StatManager
        {
            get { return statManager; }
        }

        public CharacterBody CharacterBody
        {
            get { return characterBody; }
        }

        protected virtual void Awake()
        {
            movement = GetComponent<CharacterMovement>();
            anim = GetComponent<CharacterAnimation>();
            stateMachine = GetComponent<StateMachine>();
            trans = transform;
            rigid2D = GetComponent<Rigidbody2D>();
            skillManager = GetComponent<CharacterSkillManager>();
            statManager = GetComponent<CharacterStatManager>();
            effectController = GetComponent<CharacterEffectController>();
            characterBody = GetComponent<CharacterBody>();
            lootComponent = GetComponent<LootComponent>();

            InitAwake();
        }

        /// <summary>
        /// anim.OnAwake subscribes the animation's OnSpawn to onReady, so this must finish before
        /// Start calls Intro and Ready. Listeners are added and never removed here, so calling
        /// InitAwake a second time subscribes every handler again.
        /// </summary>
        public virtual void InitAwake()
        {
            movement.OnAwake(this);
            statManager.OnAwake(this);
            stateMachine.InitAwake(this, string.Empty);
            skillManager.OnAwake(this);
            effectController.OnAwake(this);
            characterBody.OnAwake(this);
            anim.OnAwake(this);

            statManager.AddRunOutOfHealthListener(OnRunOutOfHeal);
            statManager.onHealthChanged += OnHealthChanged;
        }

        /// <summary>
        /// Ends with Intro, so in the base class each character becomes ready on its first Start
        /// without any further call.
        /// </summary>
        public virtual void Start()
        {
            movement.OnStart();
            statManager.OnStart();
            stateMachine.OnStart();
            skillManager.OnStart();
            anim.OnStart();
            effectController.OnStart();

            Intro();
        }

        /// <summary>
        /// All five components receive the same delta time, and the state machine updates after
        /// movement and animation within each frame.
        /// </summary>
        public virtual void Update()
        {
            float deltaTime = Time.deltaTime;

            movement.UpdateComponent(deltaTime);
            anim.UpdateComponent(deltaTime);
            stateMachine.UpdateState(deltaTime);
            skillManager.UpdateComponent(deltaTime);
            effectController.UpdateComponent(deltaTime);
        }

        protected virtual void OnGameOver(bool isPlayerSuccess, int direction)
        {
        }

        /// <summary>
        /// onReady listeners run before the soft collider is enabled. The components' OnReady calls
        /// follow in the order movement, stats, state machine, skills, animation, effects.
        /// </summary>
        public virtual void Ready()
        {
            onReady();
            characterBody.EnableSoftBody(true);

            // Client need to implement (initialize of every sub-component is optional )
            movement.OnReady();
            statManager.OnReady();
            stateMachine.OnReady();
            skillManager.OnReady();
            anim.OnReady();
            effectController.OnReady();
        }

        public virtual void Intro()
        {
            Ready();
        }

        /// <summary>
        /// Like Intro, this only calls Ready in the base class, so a revival re-enables the soft
        /// collider that OnRunOutOfHeal turned off.
        /// </summary>
        public virtual void Revival()
        {
            Ready();
        }

        public void AddOnReadyListener(Action listener)
        {
            this.onReady += listener;
        }

        protected virtual void OnRunOutOfHeal()
        {
            // A disabled collider receives no collisions, so the soft body can no longer be hit
            // after death.
            characterBody.EnableSoftBody(false);
            effectController.PlayDieSound();

            if (onDead != null)
                onDead(this);
        }

        protected virtual void OnHealthChanged(float currentHealth, float maxHealth)
        {
        }

        #endregion

        /// <summary>
        /// generate loot items at specific position
        /// </summary>
        /// <param name="atPosition">The position that loot items will be generated</param>
        public virtual void GenerateLootItem(Vector3 atPosition)
        {
            // Without a LootComponent no loot is created, and an error is logged instead of
            // throwing.
            if(lootComponent != null) lootComponent.GenerateLootItems(atPosition);
            else
            {
                Debug.LogError("<LootComponent> not found on " + gameObject.name);
            }
        }
    }
}
