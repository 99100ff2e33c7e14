/*
 * Mission detail panel. Given chapter and mission ids, it fetches the mission's target list from
 * the story mission data and shows one sub-view per target type. StartMission covers the screen
 * with the story loading content and loads the Gameplay scene from the cover's callback. It also
 * stops the music and prepares the entry controller.
 */
using System;
using DG.Tweening;
using SYTENEX.Common;
using SYTENEX.Entry;
using SYTENEX.Gameplay.View;
using SYTENEX.Mission;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Object = UnityEngine.Object;

namespace SYTENEX.Entry.View
{
    public class MissionInfoView : MonoBehaviour, IViewModule
    {
        [SerializeField] private Text missionName;

        [SerializeField] private TimeView timeView;
        [SerializeField] private SoulView soulView;
        [SerializeField] private TokenView tokenView;
        [SerializeField] private KillView killView;

        public void ShowMissionInfo(int chapterId, int levelId)
        {
            // The label uses levelId alone, for example "MISSION 4".
            missionName.text = "MISSION " + levelId;
            UpdateMissionInfoView(ScriptableObjectData.StoryMission.GetStoryMissionData(chapterId, levelId));
        }

        /// <summary>
        /// Hiding every sub-view first keeps targets from a previously shown mission from staying
        /// visible.
        /// </summary>
        public void UpdateMissionInfoView(System.Collections.Generic.List<MissionTarget> missionData)
        {
            HideAllMissionView();
            foreach (var info in missionData)
            {
                // None and LifeUsed show nothing. If two targets share a type, the later value
                // overwrites the earlier one. An undefined type throws after the earlier targets
                // are already shown.
                switch (info.Type)
                {
                    case TargetType.None:
                        break;
                    case TargetType.Time:
                        timeView.EnableView(true);
                        timeView.ShowTimeTarget(info.Target);
                        break;
                    case TargetType.Kills:
                        killView.EnableView(true);
                        killView.ShowTargetKills(info.Target);
                        break;
                    case TargetType.Soul:
                        soulView.EnableView(true);
                        soulView.ShowTargetSoul(info.Target);
                        break;
                    case TargetType.Token:
                        tokenView.EnableView(true);
                        tokenView.ShowTargetToken(info.Target);
                        break;
                    case TargetType.LifeUsed:
                        break;
                    default:
                        throw new ArgumentOutOfRangeException();
                }
            }
        }

        public void StartMission()
        {
            ScreenCover.Instance.SetLoadingTextureType(LoadingContentType.Story);
            // The scene load is passed as a callback, while the music stop, entry deactivation and
            // hero config set-up below run during this call.
            ScreenCover.ShowLoading(true, () =>
            {
                SceneManager.LoadScene("Gameplay");
            }, 2f, false);
            SoundManager.Instance.StopSceneMusic();
            EntryController.Instance.SetActive(false);
            EntryController.Instance.SetUpHeroGameplayConfig();
        }

        public void EnableView(bool isEnable)
        {
            gameObject.SetActive(isEnable);
        }

        public void HideAllMissionView()
        {
            timeView.EnableView(false);
            soulView.EnableView(false);
            tokenView.EnableView(false);
            killView.EnableView(false);
        }

        public void SetSiblingIndex(int index)
        {
        }
    }
}
