/*
 * Story stage button that takes its stage number from its sibling position. It picks its sprite,
 * label and lock overlay from the mission status supplied by the story controller, and lights up
 * stage point markers. A click hands the controller both the stage id and this button.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using SYTENEX.Data;
using SYTENEX.Entry;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Object = UnityEngine.Object;

namespace SYTENEX.Entry.View
{
    public class BtnStoryMission : MonoBehaviour
    {
        [SerializeField] public Text displayText;
        [SerializeField] public Image buttonImage;

        [SerializeField] public Sprite selectSprite;
        [SerializeField] public Sprite availableSprite;
        [SerializeField] public Sprite lockSprite;
        [SerializeField] public Sprite bossSprite;

        [SerializeField] public GameObject locker;

        /// <summary>
        /// Point markers: the first stagePoint entries are shown and the rest are hidden.
        /// </summary>
        [SerializeField] public List<GameObject> stagePoints;
        private int stagePoint;

        private int stageId = 1;

        private void Awake()
        {
            stageId = GetStageId();
        }

        private void OnEnable()
        {
            DisplayButton(EntryController.Instance.StoryModeController.GetStageStatus(stageId));
            ShowStagePoint();
        }

        public void OnButtonClicked()
        {
            EntryController.Instance.StoryModeController.SelectMission(stageId, this);
        }

        public void DisplayButton(MissionStatus buttonStatus)
        {
            UpdateButtonView(buttonStatus);
        }

        public void UpdateButtonView(MissionStatus status)
        {
            // None changes nothing, and Special only swaps the sprite, leaving the locker and text
            // as the previous state set them. Lock clears the label. A value outside the enum
            // throws.
            switch (status)
            {
                case MissionStatus.None:
                    break;
                case MissionStatus.Available:
                    EnableLocker(false);
                    buttonImage.sprite = availableSprite;
                    DisplayButtonName();

                    break;
                case MissionStatus.Lock:
                    EnableLocker(true);
                    displayText.text = string.Empty;
                    buttonImage.sprite = lockSprite;

                    break;
                case MissionStatus.Special:
                    buttonImage.sprite = bossSprite;

                    break;
                case MissionStatus.Select:
                    EnableLocker(false);
                    DisplayButtonName();
                    buttonImage.sprite = selectSprite;

                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        private void DisplayButtonName()
        {
            string name = stageId.ToString();
            displayText.text = name;
            // Also renames the GameObject, so stage 3 becomes "Stage 3".
            gameObject.name = "Stage " + name;
        }

        private int GetStageId()
        {
            return transform.GetSiblingIndex() + 1;
        }

        private void EnableLocker(bool isEnable)
        {
            // The locker is optional; a missing reference just skips the overlay.
            if (locker != null)
            {
                locker.SetActive(isEnable);
            }
        }

        private void ShowStagePoint(UpdateMissionPointButtonEvent @event = null)
        {
            // The chapter comes from the shared gameplay config rather than from this button.
            // Example: 2 points with 3 markers shows markers 0 and 1 and hides marker 2.
            stagePoint = DataManager.Instance.StoryDataManager.GetStagePoint(ScriptableObjectData.GameplayConfig.ChapterId, stageId);
            for (int i = 0; i < stagePoints.Count; i++)
            {
                stagePoints[i].SetActive(i < stagePoint);
            }
        }
    }
}
