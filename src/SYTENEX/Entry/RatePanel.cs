using SYTENEX.Data;
using UnityEngine;

namespace SYTENEX.Entry
{
    /// <summary>
    /// Asks the player to rate the game. Rating marks the user as rated, so the prompt never comes
    /// back; closing it leaves the flag as it is.
    /// </summary>
    public class RatePanel : MonoBehaviour
    {
        public void SetActive(bool isActive)
        {
            gameObject.SetActive(isActive);
        }

        public void RateGame()
        {
            DataManager.Instance.UserManager.IsRated = true;
            SetActive(false);
        }
    }
}
