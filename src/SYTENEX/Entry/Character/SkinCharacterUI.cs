using UnityEngine;

namespace SYTENEX.Entry.Character
{
    /// <summary>
    /// Costume panel of the character screen (prefab "Prefab/UI/CostumeCharacterUI").
    /// </summary>
    public class SkinCharacterUI : MonoBehaviour
    {
        public void SetActive(bool isActive)
        {
            gameObject.SetActive(isActive);
        }
    }
}
