/*
 * Raises onStateExit when the Animator enters the state machine this behaviour sits on; the empty
 * default handler lets it invoke without a null check.
 */
using UnityEngine;

namespace SYTENEX.Combat
{
    public class IntroStateBehavior : StateMachineBehaviour
    {
        public event System.Action onStateExit = () => { };

        public override void OnStateMachineEnter(Animator animator, int stateMachinePathHash, UnityEngine.Experimental.Director.AnimatorControllerPlayable controller)
        {
            Debug.Log("Exit Intro");
            onStateExit.Invoke();
        }
    }
}
