using UnityEngine;

namespace SYTENEX.Gameplay.View
{
    /// <summary>
    /// Pause panel. Its buttons call GameplayController (KeepPlay, Retry, BackToMenu) directly.
    /// </summary>
    public class PauseView : MonoBehaviour
    {
        public void EnableView(bool isEnable)
        {
            gameObject.SetActive(isEnable);
        }
    }
}
