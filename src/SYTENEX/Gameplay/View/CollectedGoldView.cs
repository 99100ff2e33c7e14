/*
 * Shows the collected loot as a number and lets the gameplay UI show or hide it; SetSiblingIndex
 * is an empty IViewModule member.
 */
using System.Collections.Generic;
using SYTENEX.Data;
using UnityEngine;
using UnityEngine.UI;

namespace SYTENEX.Gameplay.View
{
    public class CollectedGoldView: MonoBehaviour,IViewModule
    {
        [SerializeField] private Text txtCollectedGold;

        public void UpdateLootItemsView(List<AssetStruct> lootItems)
        {
            // Displays the number of entries in the list, not any amounts stored in them.
            txtCollectedGold.text = lootItems.Count.ToString();
        }

        public void EnableView(bool isEnable)
        {
            gameObject.SetActive(isEnable);
        }

        public void SetSiblingIndex(int index)
        {
        }
    }
}
