/*
 * Runs the story mode screen: a chapter list, a mission list for the chosen chapter, and the move
 * into the Gameplay scene. The chosen chapter and mission are written to
 * ScriptableObjectData.GameplayConfig, and the availability checks and the mission info view read
 * them back from there, so the chapter must be set before missions are selected. Mission buttons
 * are found by position under missionSelectList, with mission N at child N-1.
 * lastSelectedMissionBtn tracks the highlighted button so the next selection can reset it. The
 * static currentPanel records which panel was last open so OpenCurrentPanel can reopen it.
 */
using System;
using SYTENEX.Data;
using SYTENEX.Entry.View;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Random = UnityEngine.Random;
using DG.Tweening;

namespace SYTENEX.Entry.Story
{
    public class StoryModeController : MonoBehaviour
    {
        public GameObject chapterSelectionPanel;
        public GameObject missionSelectionPanel;

        [SerializeField]
        private MissionSelectionController missionPanel;
        [SerializeField]
        private ChapterSelectionController chapterPanel;

        public Text SelectedChapterText;
        public Text chapterTittle;
        public MissionInfoView missionInfoView;
        /// <summary>
        /// Static, so its value outlives this component and scene reloads; OpenCurrentPanel uses it
        /// to return to the mission list instead of the chapter list.
        /// </summary>
        public static StoryPanel currentPanel = StoryPanel.Chapter;

        public RectTransform chapterScrollContent;
        public RectTransform missionSelectList;

        public Vector2 chapterElementSize;

        /// <summary>
        /// Button currently drawn as selected. When it is null, DeselectLastMissionButton falls
        /// back to the button of the mission being selected.
        /// </summary>
        private BtnStoryMission lastSelectedMissionBtn = null;
       

        #region unity methods

        

        private void Awake()
        {
            // Width is one element width per child plus two more, and height is one element
            // height; e.g. 4 children of width 300 give 1800.
            chapterScrollContent.sizeDelta = new Vector2(chapterElementSize.x * chapterScrollContent.childCount + chapterElementSize.x * 2, chapterElementSize.y);
            
        }

        private void Start()
        {
            // Highlights the first mission not yet passed in the chapter that GameplayConfig holds
            // at startup.
            SelectMission(TheHighestMissionId());
        }
        #endregion

        public void OpenCurrentPanel()
        {
            gameObject.SetActive(true);
            switch (currentPanel)
            {
                case StoryPanel.Chapter:
                    chapterSelectionPanel.SetActive(true);
                    EntryController.Instance.EnableEntryTopBar(true);
                    break;
                case StoryPanel.Mission:
                    missionSelectionPanel.SetActive(true);
                    EntryController.Instance.EnableEntryTopBar(true);
                    // Re-selects the mission stored in GameplayConfig so the info view and the
                    // highlighted button match it.
                    SelectMission(ScriptableObjectData.GameplayConfig.MissionId);
                    ApplicationHandler.AddBackPressListenner(BackToChapterSelectionPanel, missionSelectionPanel);
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        public void BackToChapterSelectionPanel()
        {
            missionSelectionPanel.SetActive(false);
            chapterSelectionPanel.SetActive(true);
            // Resetting this makes a later OpenCurrentPanel show the chapter list.
            currentPanel = StoryPanel.Chapter;
        }

        #region button methods

        private static Action abl;

        public void SelectChapter(int chapterId)
        {
            if (IsChapterAvaileble(chapterId))
            {
                // Cleared because the stored button belongs to the previous chapter's list. With
                // null, the deselect step picks the button of the mission being selected, and the
                // select step then marks that button as selected.
                lastSelectedMissionBtn = null;
                // Must be stored before SelectMission and TheHighestMissionId run below, because
                // both read the chapter from GameplayConfig.
                ScriptableObjectData.GameplayConfig.ChapterId = chapterId;
                chapterSelectionPanel.SetActive(false);
                missionSelectionPanel.SetActive(true);
                currentPanel = StoryPanel.Mission;
                SelectedChapterText.text = $"CHAPTER <color=red>{chapterId}</color>";
                chapterTittle.text = ScriptableObjectData.StoryMission.GetChapterMission(chapterId).ChapterTittle;
                ApplicationHandler.AddBackPressListenner(BackToChapterSelectionPanel, missionSelectionPanel);
                SelectMission(TheHighestMissionId());
                EntryController.Instance.EnableEntryTopBar(true);
            }
            else
            {
                ScreenCover.ShowNotify("Chapter is locked", "Get enough 24 stars in the previous chapter to unlock this one.");
            }
        }

        /// <summary>
        /// Stores the mission in GameplayConfig, shows its info and moves the button highlight. A
        /// button can pass itself as btnStoryMission; otherwise the button is found by index.
        /// </summary>
        public void SelectMission(int missionId, BtnStoryMission btnStoryMission = null)
        {
            // Chapter 2 stops at mission 12. For example, mission 13 there only shows a notice and
            // leaves the selection unchanged, and this check runs before the availability check.
            if (ScriptableObjectData.GameplayConfig.ChapterId == 2 && missionId > 12)
            {
                ScreenCover.ShowNotify("Not available stage", "This stage is gonna be available soon!");
                return;
            }

            if (IsStageAvaiable(missionId))
            {
                ScriptableObjectData.GameplayConfig.MissionId = missionId;
                missionInfoView.ShowMissionInfo(ScriptableObjectData.GameplayConfig.ChapterId, ScriptableObjectData.GameplayConfig.MissionId);

                DeselectLastMissionButton(missionId);
                SelectMissionButtonView(missionId, btnStoryMission);
            }
            else
            {
                ScreenCover.ShowToast("Finish previous stage required!");
            }
        }

        private void DeselectLastMissionButton(int missionId)
        {
            if (lastSelectedMissionBtn == null)
            {
                // Mission ids start at 1 and child indices at 0, so mission 1 is child 0;
                // missionId must lie between 1 and the child count.
                lastSelectedMissionBtn = missionSelectList.GetChild(missionId - 1).GetComponent<BtnStoryMission>();
            }

            if (lastSelectedMissionBtn != null)
            {
                lastSelectedMissionBtn.UpdateButtonView(MissionStatus.Available);
            }
        }

        private void SelectMissionButtonView(int missionId, BtnStoryMission btnStoryMission = null)
        {
            if (btnStoryMission == null)
            {
                btnStoryMission = missionSelectList.GetChild(missionId - 1).GetComponent<BtnStoryMission>();
            }

            if (btnStoryMission != null)
            {
                btnStoryMission.UpdateButtonView(MissionStatus.Select);
                lastSelectedMissionBtn = btnStoryMission;
            }
        }

        public bool IsChapterAvaileble(int chapterId)
        {
            // With the test tool on, chapters 1 and 2 are open whatever the saved progress, and
            // every other id is closed; e.g. 3 returns false.
            if (ScriptableObjectData.GameConfig.IsEnableTestTool)
            {
                return chapterId > 0 && chapterId <= 2;
            }

            return DataManager.Instance.StoryDataManager.IsChapterAvailable(chapterId);
        }

        public bool IsStageAvaiable(int stageId)
        {
            return DataManager.Instance.StoryDataManager.IsStageAvailable(ScriptableObjectData.GameplayConfig.ChapterId, stageId);
        }

        /// <summary>
        /// Returns only Available or Lock, never Select; only SelectMissionButtonView applies
        /// Select.
        /// </summary>
        public MissionStatus GetStageStatus(int stageId)
        {

            if (DataManager.Instance.StoryDataManager.IsStageAvailable(ScriptableObjectData.GameplayConfig.ChapterId, stageId))
            {
                return MissionStatus.Available;
            }
            else
            {
                return MissionStatus.Lock;
            }
        }

        #endregion

        #region workspace scroll methods

        public void OnStartScroll()
        {
            Debug.Log("OnStartScroll");
        }

        public void OnEndScroll()
        {
            Debug.Log("OnEndScroll");
        }

        /// <summary>
        /// Scans missions 1 to 12 and returns the first one not passed. With missions 1 to 4 passed
        /// it returns 5, and with all 12 passed it returns 12.
        /// </summary>
        private int TheHighestMissionId()
        {
            int chapterId = ScriptableObjectData.GameplayConfig.ChapterId;

            int missionQuantity = 12;

            for (int i = 1; i <= missionQuantity; i++)
            {
                if (!DataManager.Instance.StoryDataManager.IsStagePassed(chapterId, i))
                {
                    return i;
                }
            }

            return missionQuantity;
        }

        public void OnFinishStoryVideo()
        {
            // Marking the mission panel as current, with chapter 1 mission 1 stored, makes a later
            // OpenCurrentPanel reopen the mission list at that mission.
            currentPanel = StoryPanel.Mission;
            ScriptableObjectData.GameplayConfig.GameMode = GameMode.Story;
            ScriptableObjectData.GameplayConfig.ChapterId = 1;
            ScriptableObjectData.GameplayConfig.MissionId = 1;

            missionInfoView.StartMission();
        }

        #endregion

        public void PlayStage()
        {
            ScreenCover.Instance.SetLoadingTextureType(LoadingContentType.Story);
            // The Gameplay scene is loaded by the callback handed to ShowLoading, not directly
            // here.
            ScreenCover.ShowLoading(true, delegate { SceneManager.LoadScene("Gameplay");}, 2f, false);
            SoundManager.Instance.StopSceneMusic();
            missionSelectionPanel.SetActive(false);
            EntryController.Instance.SetActive(false);
            EntryController.Instance.SetUpHeroGameplayConfig();
        }

        public void SetActive(bool isActive)
        {
            this.gameObject.SetActive(isActive);
        }
    }
}
