namespace SYTENEX.Combat
{
    /// <summary>
    /// The state side of a skill: a skill state ignores movement, jump, attack and other skill
    /// input unless a skill overrides the handler. The skill timing lives in CharacterSkill.
    /// </summary>
    public partial class SkillState
    {
        /// <summary>
        /// The state key and animation name; by default the name of the skill's GameObject.
        /// </summary>
        public virtual string Name()
        {
            return name;
        }

        public virtual void EnterState() { }

        public virtual void ExitState() { }

        public virtual void UpdateState(float dt) { }

        public virtual void OnInputMoveLeft() { }

        public virtual void OnInputMoveRight() { }

        public virtual void OnInputStopMove() { }

        public virtual void OnInputJump() { }

        public virtual void OnInputAttack() { }

        public virtual void OnTriggerSkill(ISkill skill) { }
    }
}
