using Com.LuisPedroFonseca.ProCamera2D;
using UnityEngine;

namespace SYTENEX.Combat
{
    /// <summary>
    /// Base of every attack and skill. Triggering it changes the state machine to the skill's own
    /// state; from there the skill actions fire at their time frames and the state ends when
    /// animLength has played. Entering starts the cooldown, after which OnRefreshed (found by name
    /// through Invoke) makes the skill available again.
    /// </summary>
    public class CharacterSkill : SkillState, ISkill
    {
        #region fields & properties

        /// <summary>
        /// Name of the method Invoke calls when the cooldown is over.
        /// </summary>
        protected const string onRefreshed = "OnRefreshed";

        /// <summary>
        /// value and the crit points are overwritten from the owner's stats by UpdateSkillStat.
        /// </summary>
        [SerializeField] protected Damage damage = new Damage();
        [SerializeField] protected float cooldown;
        /// <summary>
        /// Play speed of the skill's animation; time frames and animLength are divided by it.
        /// </summary>
        [SerializeField] protected float timeScale = 1f;
        /// <summary>
        /// Length of the skill's animation at timeScale 1.
        /// </summary>
        [SerializeField] protected float animLength;
        [SerializeField] protected float horizontalRange;
        [SerializeField] protected float verticleRange;
        [SerializeField] protected SkillAction[] skillActions = new SkillAction[0];
        [SerializeField] protected AudioClip mainAudioClip;
        [SerializeField] protected AudioClip subAudioClip;
        [SerializeField] protected ShakePreset shakePreset;

        protected ISkillManager skillManager;

        protected bool isReady;
        /// <summary>
        /// Set when a hit interrupts the skill; skills check it before their main event lands.
        /// </summary>
        protected bool brokeAction;
        /// <summary>
        /// Time played since the skill state was entered.
        /// </summary>
        protected float animDuration;
        /// <summary>
        /// Damage dealt to targets since the skill state was entered, as they report it.
        /// </summary>
        protected float totalDamageCaused;

        public virtual float HorizontalRange
        {
            get { return horizontalRange; }
        }

        public virtual float VerticleRange
        {
            get { return verticleRange; }
        }

        #endregion

        #region Skill

        public override void InitState(IComponentManager componentManager)
        {
            base.InitState(componentManager);
            skillManager = componentManager.SkillManager;
        }

        /// <summary>
        /// Called by the skill manager after the skill is defined in the state machine.
        /// </summary>
        public virtual void OnAwake()
        {
            damage.SetDamageSource(this);
        }

        public virtual void OnStart()
        {
            InitSkill();
        }

        public virtual void InitSkill()
        {
            SetUpSkillActions();
            UpdateSkillStat();
            isReady = true;
        }

        /// <summary>
        /// A spawned or revived character starts with every skill ready.
        /// </summary>
        public virtual void OnReady()
        {
            isReady = true;
        }

        /// <summary>
        /// By default every action calls OnTriggerMainEvent at its time frame.
        /// </summary>
        public virtual void SetUpSkillActions()
        {
            for (int i = 0; i < skillActions.Length; i++)
            {
                skillActions[i].SetupAction(skillActions[i].TimeFrame / timeScale, OnTriggerMainEvent);
            }
        }

        /// <summary>
        /// The base damage is the owner's attack, with its crit points.
        /// </summary>
        public virtual void UpdateSkillStat()
        {
            Stats stats = componentManager.StatManager.CurrentStats;
            damage.value = stats.atk;
            damage.critChance = stats.critChance;
            damage.critDamage = stats.critDamage;
        }

        public virtual bool IsAvailable()
        {
            return isReady;
        }

        public virtual void OnRefreshed()
        {
            isReady = true;
            skillManager.OnSkillRefreshed();
        }

        public virtual void BeTriggered()
        {
            if (!IsAvailable()) return;
            stateMachine.ChangeState(Name());
        }

        public virtual void OnTriggerMainEvent()
        {
        }

        public virtual void ImpactOnTarget(IImpactableObject target)
        {
            target.GetDamaged(damage);
        }

        public virtual void OnFinishCausingDamage()
        {
        }

        public virtual void ReportTargetTakeDamage(float damage)
        {
            totalDamageCaused += damage;
        }

        #endregion

        #region State

        public override void EnterState()
        {
            ResetActionTrigger();
            isReady = false;
            animDuration = 0;
            brokeAction = false;
            totalDamageCaused = 0;
            anim.PlayAnimation(Name(), false, timeScale);
            // The cooldown runs from the start of the skill.
            Invoke(onRefreshed, cooldown);
        }

        public override void ExitState()
        {
            skillManager.OnExitSkillState();
        }

        public override void UpdateState(float dt)
        {
            animDuration += dt;
            for (int i = 0; i < skillActions.Length; i++)
            {
                skillActions[i].UpdateAction(animDuration);
            }

            if (animDuration > animLength / timeScale)
            {
                OnAnimationEnd();
            }
        }

        public override void OnHit(int priority)
        {
            brokeAction = true;
        }

        /// <summary>
        /// Hands control back to the state machine.
        /// </summary>
        protected virtual void OnAnimationEnd()
        {
            stateMachine.OnFinishCastingSkill();
        }

        #endregion

        #region Effects

        protected void ResetActionTrigger()
        {
            for (int i = 0; i < skillActions.Length; i++)
            {
                skillActions[i].ResetTrigger();
            }
        }

        protected void DoShake()
        {
            ProCamera2DShake.Instance.Shake(shakePreset.Duration, shakePreset.Strength, shakePreset.Vibrato, shakePreset.Randomness, shakePreset.InitialAngle, shakePreset.Rotation, shakePreset.Smoothness, shakePreset.IgnoreTimeScale);
        }

        protected void PlayMainAudio()
        {
            SoundManager.Instance.PlayOneShot(mainAudioClip);
        }

        protected void PlaySubAudio()
        {
            SoundManager.Instance.PlayOneShot(subAudioClip);
        }

        #endregion
    }
}
