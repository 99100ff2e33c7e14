using UnityEngine;
using UnityEngine.UI;

namespace SYTENEX.Gameplay.View
{
    /// <summary>
    /// Shows the number of lives the player has left.
    /// </summary>
    public class LifeView : MonoBehaviour
    {
        [SerializeField] private Text txtLife;

        public void UpdatePlayerLifeView(int lifeLeft)
        {
            txtLife.text = lifeLeft.ToString();
        }
    }
}
