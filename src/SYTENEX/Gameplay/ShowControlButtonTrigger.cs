/*
 * Any 2D trigger contact dispatches a ShowControlButtonEvent for btnControl, then deactivates this
 * GameObject so it stops firing.
 */
using GameEvent;
using SYTENEX.Tutorial;
using UnityEngine;

namespace SYTENEX.Gameplay
{
    public class ShowControlButtonTrigger : MonoBehaviour
    {
        public ButtonControl btnControl;
        private void OnTriggerEnter2D()
        {
            EventDispatcher.Instance.Dispatch<ShowControlButtonEvent>(new ShowControlButtonEvent(btnControl));
            this.gameObject.SetActive(false);
        }
    }
}
