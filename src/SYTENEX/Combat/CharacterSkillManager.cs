using System.Collections.Generic;
using UnityEngine;

namespace SYTENEX.Combat
{
    /// <summary>
    /// Holds a character's attacks, skills and darts, defines each as a state of the state
    /// machine, and picks the skill to cast. The target and its sight are found by subclasses
    /// (EnemySkillManager); the range checks measure from this character to the target against the
    /// selected skill's ranges.
    /// </summary>
    public class CharacterSkillManager : MonoBehaviour, ISkillManager
    {
        #region fields & properties

        [SerializeField] protected List<CharacterSkill> characterAttacks = new List<CharacterSkill>();
        [SerializeField] protected List<CharacterSkill> characterSkills = new List<CharacterSkill>();
        /// <summary>
        /// Optional; only the hero throws darts.
        /// </summary>
        [SerializeField] protected CharacterSkill dartsSkill;

        [SerializeField] protected Transform rayPointOpponentCheck;
        [SerializeField] protected float sightRadius = 10f;
        [SerializeField] protected LayerMask whatIsOpponent;
        /// <summary>
        /// With a positive delay, EnemySkillManager chooses the next skill that long after the last
        /// one ended; with none, the next skill is chosen at once.
        /// </summary>
        [SerializeField] protected float delaySelectSkill;

        protected CharacterComponenManager componentManager;
        protected CharacterSkill selectedSkill;
        protected IImpactableObject currentTarget;
        protected bool isOpponentInTheSight;
        protected float elapsed;

        public IImpactableObject CurrentTarget
        {
            get { return currentTarget; }
        }

        public bool IsOpponentInTheSight
        {
            get { return isOpponentInTheSight; }
        }

        public float HorizontalRange
        {
            get { return selectedSkill.HorizontalRange; }
        }

        public float VerticleRange
        {
            get { return selectedSkill.VerticleRange; }
        }

        /// <summary>
        /// False without a target.
        /// </summary>
        public bool IsTargetInHorizontalAttackRange
        {
            get
            {
                return currentTarget != null &&
                       componentManager.CharacterMovement.DistanceXFromTarget(currentTarget.Components.Transform.position) <= HorizontalRange;
            }
        }

        public bool IsTargetInVerticleAttackRange
        {
            get
            {
                return currentTarget != null &&
                       componentManager.CharacterMovement.DistanceYFromTarget(currentTarget.Components.Transform.position) <= VerticleRange;
            }
        }

        public bool IsTargetInAttackRange
        {
            get { return IsTargetInHorizontalAttackRange && IsTargetInVerticleAttackRange; }
        }

        #endregion

        #region API

        /// <summary>
        /// Runs after the state machine's InitAwake, so the skill states join the states it
        /// defined.
        /// </summary>
        public virtual void OnAwake(CharacterComponenManager componentManager)
        {
            this.componentManager = componentManager;

            AwakeBaseAttacks();
            AwakeSkills();

            if (dartsSkill != null)
            {
                componentManager.CharacterStateMachine.DefineAttacks(dartsSkill.Name(), dartsSkill, true);
                dartsSkill.OnAwake();
            }
        }

        public virtual void OnStart()
        {
            for (int i = 0; i < characterAttacks.Count; i++)
            {
                characterAttacks[i].OnStart();
            }

            for (int i = 0; i < characterSkills.Count; i++)
            {
                characterSkills[i].OnStart();
            }

            if (dartsSkill != null)
            {
                dartsSkill.OnStart();
            }
        }

        /// <summary>
        /// Readies the attacks and skills (the darts are left to HeroSkillManager) and starts the
        /// skill choice over.
        /// </summary>
        public virtual void OnReady()
        {
            for (int i = 0; i < characterAttacks.Count; i++)
            {
                characterAttacks[i].OnReady();
            }

            for (int i = 0; i < characterSkills.Count; i++)
            {
                characterSkills[i].OnReady();
            }

            RestartSkillChoice();
        }

        public virtual void UpdateComponent(float deltaTime)
        {
            CheckOpponentInTheSight();
        }

        public virtual void OnWakeUp()
        {
        }

        public virtual void OnGoSleep()
        {
        }

        /// <summary>
        /// Picks one of the attacks and skills at random.
        /// </summary>
        public void SelectSkillToCast()
        {
            int index = Random.Range(0, characterAttacks.Count + characterSkills.Count);
            selectedSkill = index < characterAttacks.Count
                ? characterAttacks[index]
                : characterSkills[index - characterAttacks.Count];
        }

        public virtual bool IsAvailableToCast()
        {
            return selectedSkill != null && selectedSkill.IsAvailable();
        }

        public void CastSelectedSkill()
        {
            selectedSkill.BeTriggered();
        }

        public virtual void OnSkillRefreshed()
        {
        }

        /// <summary>
        /// Called by a skill leaving its state: the cast skill is done with.
        /// </summary>
        public virtual void OnExitSkillState()
        {
            RestartSkillChoice();
        }

        #endregion

        protected virtual void AwakeBaseAttacks()
        {
            for (int i = 0; i < characterAttacks.Count; i++)
            {
                componentManager.CharacterStateMachine.DefineAttacks(characterAttacks[i].Name(), characterAttacks[i]);
                characterAttacks[i].OnAwake();
            }
        }

        /// <summary>
        /// A skill's input slot is its index in characterSkills.
        /// </summary>
        protected virtual void AwakeSkills()
        {
            for (int i = 0; i < characterSkills.Count; i++)
            {
                componentManager.CharacterStateMachine.DefineSkills(characterSkills[i].Name(), characterSkills[i], i);
                characterSkills[i].OnAwake();
            }
        }

        /// <summary>
        /// Drops the selected skill; without a selection delay the next one is chosen at once.
        /// </summary>
        private void RestartSkillChoice()
        {
            selectedSkill = null;
            if (delaySelectSkill <= 0)
            {
                SelectSkillToCast();
            }
        }

        /// <summary>
        /// Sets isOpponentInTheSight and currentTarget; nothing is seen by default.
        /// </summary>
        protected virtual void CheckOpponentInTheSight()
        {
        }
    }
}
