using UnityEngine;

namespace SYTENEX.Entry.Character
{
    /// <summary>
    /// Hero base-stat panel of the character screen (prefab "Prefab/UI/BaseStatUpgrade").
    /// </summary>
    public class BaseStatUpgrade : MonoBehaviour
    {
        public void SetActive(bool isActive)
        {
            gameObject.SetActive(isActive);
        }
    }
}
