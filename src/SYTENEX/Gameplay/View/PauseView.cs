using UnityEngine;

namespace SYTENEX.Gameplay.View
{
    /// <summary>
    /// Pause panel. Its buttons call GameplayController (KeepPlay, Retry, BackToMenu) directly;
    /// back plays on, as its keep-play button does.
    /// </summary>
    public class PauseView : MonoBehaviour
    {
        private void OnEnable()
        {
            ApplicationHandler.AddBackPressListenner(GameplayManager.Instance.GameController.KeepPlay, gameObject);
        }

        public void EnableView(bool isEnable)
        {
            gameObject.SetActive(isEnable);
        }
    }
}
