/*
 * Story chapter button that takes its chapter number from its position among its siblings. It
 * shows a locked or unlocked state and point progress, read from the story controller and the data
 * manager. Every frame it scales itself according to how far its parent has scrolled. Availability
 * is read again on each enable, so the lock state follows progress.
 */
using System;
using DG.Tweening;
using SYTENEX.Data;
using SYTENEX.Entry;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

namespace SYTENEX.Entry.View
{
    public class BtnStoryChapter : MonoBehaviour
    {
        [SerializeField] public Text displayText;

        [SerializeField] public Text txtChapterPoint;
        [SerializeField] public Image buttonImage;

        [SerializeField] public GameObject locker;

        [SerializeField] public RectTransform rectTrans;

        private RectTransform parent;

        [SerializeField] public float rectTranX;

        /// <summary>
        /// Overwritten in Awake with sibling index + 1, so the first child is chapter 1.
        /// </summary>
        private int chapterId = 1;

        private int originOrder;

        private float originAnchor;

        [SerializeField] private float deltaOffset;

        private readonly float standAnchor = 643f;
        private readonly float maxScale = 1.25f;
        private readonly float maxDeltaScale = 250f;

        private void Awake()
        {
            chapterId = GetChapterId();
            originOrder = transform.GetSiblingIndex() + 1;
            // rectTrans must be assigned and must have a RectTransform parent; that parent's x
            // position drives the scaling in Update.
            parent = rectTrans.parent.GetComponent<RectTransform>();
            originAnchor = rectTrans.anchoredPosition3D.x;
            rectTranX = rectTrans.anchoredPosition3D.x;

            DisplayButton(EntryController.Instance.StoryModeController.IsChapterAvaileble(chapterId));
        }

        private void OnEnable()
        {
            DisplayButton(EntryController.Instance.StoryModeController.IsChapterAvaileble(chapterId));
            ShowChapterPoint();
        }

        private void ShowChapterPoint()
        {
            if (EntryController.Instance.StoryModeController.IsChapterAvaileble(chapterId))
            {
                txtChapterPoint.gameObject.SetActive(true);
                txtChapterPoint.text = DataManager.Instance.StoryDataManager.GetChapterPoint(chapterId) + "/" + 36;
            }
            else
            {
                txtChapterPoint.gameObject.SetActive(false);
            }
        }
        private void Update()
        {
            // Distance from the ideal scroll point, which is 0 when the parent sits 643 units from
            // this button's start x. Example: originAnchor 100 and parent x -618 give |100 - 618|
            // = 518, then |518 - 643| = 125.
            deltaOffset = Mathf.Abs(Mathf.Abs(originAnchor - Mathf.Abs(parent.anchoredPosition3D.x)) - standAnchor);
            deltaOffset = Mathf.Clamp(deltaOffset, 0f, maxDeltaScale);

            // Maps 0..250 linearly onto 1.25..1.0; for example, 125 gives 1.25 - 0.25 * 0.5 =
            // 1.125.
            float scaleValue = ((1 - maxScale) * deltaOffset) / maxDeltaScale + maxScale;
            rectTrans.localScale = Vector3.one * scaleValue;
        }

        public void OnButtonClicked()
        {
            EntryController.Instance.StoryModeController.SelectChapter(chapterId);
            SoundManager.Instance.PlaySfxUI(SfxUI.Click);
        }

        public void DisplayButton(bool isAvailable)
        {
            // A rich-text colour tag colours the chapter number. The label is the same whether the
            // chapter is locked or not; only the tint and the locker change.
            displayText.text = GameStatic.CHAPTER
                          + " " + "<color=red>" + chapterId + "</color>";
            buttonImage.color = isAvailable ? Color.white : Color.gray;

            locker.SetActive(!isAvailable);
        }

        private int GetChapterId()
        {
            return transform.GetSiblingIndex() + 1;
        }
    }
}
