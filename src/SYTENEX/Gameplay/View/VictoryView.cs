using System.Collections.Generic;
using SYTENEX.Data;
using SYTENEX.UI;
using UnityEngine;

namespace SYTENEX.Gameplay.View
{
    /// <summary>
    /// Game-over panel of a won run: the stars of a story mission, or the rewards of a tower floor.
    /// Its buttons call GameplayController (NextMission, Retry, BackToMenu) directly.
    /// </summary>
    public class VictoryView : MonoBehaviour
    {
        /// <summary>
        /// One marker per star in order; the first evaluated-star markers light up.
        /// </summary>
        [SerializeField] private GameObject[] stars;
        [SerializeField] private RectTransform towerRewardAnchor;

        public void EnableView(bool isEnable)
        {
            gameObject.SetActive(isEnable);
        }

        /// <summary>
        /// The stars are the mission targets the run met, e.g. 2 of 3 lights the first two.
        /// </summary>
        public void SumaryMission(GameplayModel model)
        {
            int evaluationStar = model.SummaryMissionResult();
            for (int i = 0; i < stars.Length; i++)
            {
                stars[i].SetActive(i < evaluationStar);
            }
        }

        /// <summary>
        /// One asset slot per reward, in list order, under the reward anchor.
        /// </summary>
        public void SetTowerRewards(List<AssetStruct> rewards)
        {
            foreach (AssetStruct reward in rewards)
            {
                AssetSlotView slot = ScriptableObjectData.DontDestroyObjectItem.GetAssetSlotItem().GetComponent<AssetSlotView>();
                slot.ShowAssetIcon(reward, false);
                slot.Init(towerRewardAnchor, false);
            }
        }
    }
}
