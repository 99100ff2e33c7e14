/*
 * One selectable floor entry in the tower list. InitFloor must run before SelectedTower, because
 * it stores the controller that receives the selection. SetUpFloorView records the floor id that
 * UpdateStatusView and SelectedTower then use.
 */
using SYTENEX.UI;
using SYTENEX.Common.Pooling;
using UnityEngine;
using UnityEngine.UI;

namespace SYTENEX.Entry.Tower
{
    public class FloorTower : MonoBehaviour
    {
        [SerializeField] private RectTransform rect;
        [SerializeField] private Text floorName;
        [SerializeField] private GameObject tickClear;
        [SerializeField] private GameObject specialMark;

        private int floorId;
        private TowerModeController towerController;

        private readonly Vector3 defaultScale = Vector3.one;

        public void InitFloor(TowerModeController towerController, RectTransform parent)
        {
            this.towerController = towerController;
            rect.SetParent(parent);
            rect.anchoredPosition3D = Vector3.zero;
            rect.localScale = defaultScale;
            // Moving each newly initialised floor to the first child position means the latest one
            // comes first in the parent's child order.
            rect.SetAsFirstSibling();
        }

        public void SetUpFloorView(int floorId, bool isSpecialFloor = false)
        {
            this.floorId = floorId;
            floorName.text = "Floor " + floorId;
            specialMark.SetActive(isSpecialFloor);
        }

        public void UpdateStatusView(int availableFloor)
        {
            // The tick shows only for floors strictly below the available one. With availableFloor
            // 5, floors 1 to 4 are ticked and floor 5 is not.
            tickClear.SetActive(availableFloor > floorId);
        }

        public void SelectedTower()
        {
            towerController.SelectFloor(floorId);
            SoundManager.Instance.PlaySfxUI(SfxUI.Click);
        }

        public void SetAsFirstSibling()
        {
            rect.SetAsFirstSibling();
        }
    }
}
