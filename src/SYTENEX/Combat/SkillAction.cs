using System;
using UnityEngine;
using UnityEngine.Events;

namespace SYTENEX.Combat
{
    /// <summary>
    /// One timed event of a skill's animation. TimeFrame is the authored time at timeScale 1; the
    /// skill sets the scaled time and what to call with SetupAction, and the action fires once per
    /// play until it is reset.
    /// </summary>
    [Serializable]
    public class SkillAction
    {
        [SerializeField] private float timeFrame;

        private float triggerTime;
        private UnityAction action;
        private bool isTriggered;

        public float TimeFrame
        {
            get { return timeFrame; }
        }

        public bool IsTriggered
        {
            get { return isTriggered; }
        }

        public void SetupAction(float triggerTime, UnityAction action)
        {
            this.triggerTime = triggerTime;
            this.action = action;
        }

        /// <summary>
        /// Fires the action once the elapsed animation time has passed its trigger time.
        /// </summary>
        public void UpdateAction(float elapsed)
        {
            if (!isTriggered && elapsed > triggerTime)
            {
                TriggerAction();
            }
        }

        public void TriggerAction()
        {
            isTriggered = true;
            // An action that was never set up does nothing.
            if (action != null) action();
        }

        public void ResetTrigger()
        {
            isTriggered = false;
        }
    }
}
