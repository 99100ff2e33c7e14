/*
 * On death the hero stops, shows the death effect and deactivates the state machine's game object.
 */
using UnityEngine;

namespace SYTENEX.Combat
{
    public class HeroDieState : DieState
    {
        public override void EnterState()
        {
            movement.Stop();
            componentManager.EffectController.ShowDieEffect();
            stateMachine.gameObject.SetActive(false);
        }
    }
}
