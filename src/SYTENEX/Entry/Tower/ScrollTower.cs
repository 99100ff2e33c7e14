/*
 * Keeps the tower's scroll bar oriented around the highest unlocked floor. InitTower must run
 * first, because it splits the bar's 0 to 1 range evenly among floors, and every position
 * calculation uses that step. Setting AvailableFloor updates the label, rechecks the go-to button,
 * then scrolls to that floor. Update shows the button, with an arrow pointing toward the available
 * floor, whenever the bar is more than three floors away from it.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace SYTENEX.Entry.Tower
{
    public class ScrollTower : MonoBehaviour
    {
        [SerializeField] private TowerModeController towerController;
        [SerializeField] private ScrollRect scrollRect;
        [SerializeField] private Scrollbar scrollBar;
        [SerializeField] private GameObject btnGotoFloor;
        [SerializeField] private RectTransform arrow;
        [SerializeField] private Text txtAvailableFloor;

        private int numberOfFloor;
        private float rangeToActiveBtn;
        private float valueOfAFloor;
        private Tweener scrollTweener;
        private int availableFloor = 1;

        public void InitTower(int numberOfFloor)
        {
            this.numberOfFloor = numberOfFloor;
            // With 100 floors each floor is 0.01 of the bar, so the button appears beyond a
            // distance of 0.03.
            valueOfAFloor = 1f / numberOfFloor;
            rangeToActiveBtn = valueOfAFloor * 3;
        }

        public int AvailableFloor
        {
            set
            {
                availableFloor = value;
                txtAvailableFloor.text = "Floor " + value;
                // Runs the button check once against the new value. GotoCurrentFloor then hides
                // the button while it scrolls.
                Update();
                GotoCurrentFloor();
            }
        }

        /// <summary>
        /// Scrolls to the unlocked floor. Update stays disabled during the jump so the go-to button
        /// does not flicker mid-scroll. The immediate path turns it back on at once.
        /// </summary>
        public void GotoCurrentFloor(bool isImmediately = false)
        {
            btnGotoFloor.SetActive(false);
            enabled = false;

            if (isImmediately)
            {
                scrollBar.value = AvailableFloorBarValue();
                enabled = true;
            }
            else
            {
                // Tweens the bar from its current value to the floor's position over 0.3 seconds,
                // and Update resumes only when the tween completes.
                scrollTweener = DOTween.To(() => scrollBar.value, x => scrollBar.value = x, AvailableFloorBarValue(), .3f)
                .OnComplete(() =>
                {
                    enabled = true;
                });
            }

            towerController.GotoCurrentAvailableFloor();
        }

        private void Update()
        {
            // With a step of 0.01 and available floor 50, the target is 0.5. A bar at 0.45 gives
            // 0.05, which is over 0.03, so the button shows with the arrow unrotated. A bar at
            // 0.55 gives -0.05, which flips the arrow 180 degrees.
            if (Mathf.Abs(RangeBarValue()) > rangeToActiveBtn)
            {
                if (!btnGotoFloor.activeSelf) btnGotoFloor.SetActive(true);
                if (RangeBarValue() > rangeToActiveBtn)
                {
                    arrow.localEulerAngles = Vector3.zero;
                }
                else
                {
                    arrow.localEulerAngles = new Vector3(0f, 0f, 180f);
                }
            }
            else
            {
                if (btnGotoFloor.activeSelf) btnGotoFloor.SetActive(false);
            }
        }

        private float RangeBarValue()
        {
            return AvailableFloorBarValue() - scrollBar.value;
        }

        private float AvailableFloorBarValue()
        {
            return valueOfAFloor * (availableFloor);
        }

        public void SetBottomAnchor(float bottomAnchor)
        {
            RectTransform content = scrollRect.GetComponent<RectTransform>();
            content.offsetMin = new Vector2(content.offsetMin.x, bottomAnchor);
        }
    }
}
