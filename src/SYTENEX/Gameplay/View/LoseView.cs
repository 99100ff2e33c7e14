using UnityEngine;

namespace SYTENEX.Gameplay.View
{
    /// <summary>
    /// Game-over panel of a lost run. Its buttons call GameplayController (Retry, LastMission,
    /// BackToMenu) directly.
    /// </summary>
    public class LoseView : MonoBehaviour
    {
        public void EnableView(bool isEnable)
        {
            gameObject.SetActive(isEnable);
        }
    }
}
