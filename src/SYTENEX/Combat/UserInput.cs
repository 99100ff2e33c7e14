using System;
using UnityEngine;

namespace SYTENEX.Combat
{
    /// <summary>
    /// Base of the input sources. A subclass raises the onInput* commands; InputManager subscribes
    /// to them through the Add*Listener methods. Each command starts as an empty delegate, so a
    /// subclass can raise it before anyone listens.
    /// </summary>
    public abstract class UserInput : MonoBehaviour, IUserInput
    {
        #region fields & properties

        protected const string KEYBOARD = "Keyboard";
        protected const string TOUCH = "Touch";

        protected Action onInputLeftDown = delegate { };
        protected Action onInputLeftUp = delegate { };
        protected Action onInputRightDown = delegate { };
        protected Action onInputRightUp = delegate { };
        protected Action onInputJump = delegate { };
        protected Action onInputAttack = delegate { };
        protected Action onInputDarts = delegate { };
        protected Action onInputDash = delegate { };
        protected Action onInputTool = delegate { };
        protected Action<int> onInputSkill = delegate { };

        public abstract string Name { get; }

        /// <summary>
        /// Enables or disables this component, so a disabled source stops reading input.
        /// </summary>
        public virtual bool Enable
        {
            get { return enabled; }
            set { enabled = value; }
        }

        #endregion

        #region API

        public void AddInputLeftDownListener(Action listener)
        {
            onInputLeftDown += listener;
        }

        public void AddInputLeftUpListener(Action listener)
        {
            onInputLeftUp += listener;
        }

        public void AddInputRightDownListener(Action listener)
        {
            onInputRightDown += listener;
        }

        public void AddInputRightUpListener(Action listener)
        {
            onInputRightUp += listener;
        }

        public void AddInputJumpListener(Action listener)
        {
            onInputJump += listener;
        }

        public void AddInputAttackListener(Action listener)
        {
            onInputAttack += listener;
        }

        public void AddInputDartsListener(Action listener)
        {
            onInputDarts += listener;
        }

        public void AddInputDashListener(Action listener)
        {
            onInputDash += listener;
        }

        public void AddInputToolListener(Action listener)
        {
            onInputTool += listener;
        }

        public void AddInputSkillListener(Action<int> listener)
        {
            onInputSkill += listener;
        }

        #endregion
    }
}
