/*
 * Shows the daily quests and the weekly challenge track, lets the player claim rewards, and counts
 * down to both resets. Awake builds one slot per configured daily quest, keyed by quest id, only
 * once. Each enable checks in for the day, refreshes the slots and weekly state from
 * DailyQuestManager, and restarts both once-a-second timers. Claiming a daily quest raises its
 * level, grants its reward and adds to the finish-all quest and to weekly progress. Claiming the
 * weekly reward pays out the next unclaimed level.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using SYTENEX.Common.Pooling;
using SYTENEX.Data;
using SYTENEX.Data.Quest;
using SYTENEX.UI;
using UnityEngine;
using UnityEngine.UI;

namespace SYTENEX.Entry.Quest
{
   public class DailyQuestPanel : MonoBehaviour
   {
      [SerializeField] private GameObject questSlotViewPrefab;
      [SerializeField] private RectTransform specialQuestAnchor;
      [SerializeField] private RectTransform scrollQuestContent;
      [SerializeField] private Text txtDailyQuestCountdown;


      /// <summary>
      /// Kept so that OnEnable can stop a running timer before starting a new one, which stops two
      /// timers from writing the same text.
      /// </summary>
      private IEnumerator dailyTimerCoroutine;

      [SerializeField] private AssetSlotView[] weeklyAssetSlotViews;
      [SerializeField] private Image imgWeekProgress;
      [SerializeField] private Text txtWeekProgress;
      [SerializeField] private Text txtWeekCountdown;


      private IEnumerator weekTimerCoroutine;


      private const string DAILY_TIMER_FORMAT = "<color=#FFC300FF>{0}s</color> until the Daily Challenge refresh";
      private const string WEEK_TIMER_FORMAT = "<color=#FFC300FF>{0} days {1}:{2}:{3}s</color> until the Weekly Challenge refresh";
      private const string WEEKLY_PROCESS_FORMAT = "({0}/{1})";


      [SerializeField] private float slotHeight = 100;
      /// <summary>
      /// Filled once in Awake. Add throws on a repeated quest id, and UpdateQuestStatus indexes
      /// this dictionary for every configured quest.
      /// </summary>
      private readonly Dictionary<QuestId, QuestSlotView> questSlotDictionary = new Dictionary<QuestId, QuestSlotView>();

      private void Awake()
      {
         // Awake runs before the first OnEnable, so the slots already exist when OnEnable
         // refreshes them.
         ShowQuestList();
      }

      private void OnEnable()
      {
         CheckInDailyQuest();
         UpdateQuestStatus();
         UpdateWeekStatus();

         if (dailyTimerCoroutine != null) StopCoroutine(dailyTimerCoroutine);
         dailyTimerCoroutine = DoDailyTimerCoroutine();
         StartCoroutine(dailyTimerCoroutine);

         if (weekTimerCoroutine != null) StopCoroutine(weekTimerCoroutine);
         weekTimerCoroutine = DoWeekTimerCoroutine();
         StartCoroutine(weekTimerCoroutine);
      }

      private void CheckInDailyQuest()
      {
         var now = DateTime.Now;

         var dailyQuestManager = SYTENEX.Data.DataManager.Instance.DailyQuestManager;
         // Branches on the manager's check at the current local time: one result resets the daily
         // quests, the other records a check-in.
         if (dailyQuestManager.IsPassDailyCheckIn(now)) dailyQuestManager.ResetDailyQuest(now);
         else dailyQuestManager.CheckIn(now);
      }

      private void ShowQuestList()
      {
         var dailyQuests = ScriptableObjectData.DailyQuestConfig.DailyQuests;
         foreach (var config in dailyQuests)
         {
            var slot = GetQuestSlotView();
            var item = DataManager.Instance.DailyQuestManager.GetQuestItemData(config.QuestId);
            slot.ShowQuestInfo(config, item.AchievedLevel);
            // Only the FinishDailyChallenge quest goes to the fixed special anchor; all the others
            // go into the scroll content.
            slot.SetParentAnchor(config.QuestId == QuestId.FinishDailyChallenge ? specialQuestAnchor : scrollQuestContent);
            questSlotDictionary.Add(config.QuestId, slot);
            // Each slot reports its claim through this handler, which then finds the slot's quest
            // id.
            slot.onClaimQuestReward += OnClaimQuestReward;
         }

         // The height is one row less than the number of configs, leaving out the single slot
         // placed outside the scroll. For example, 6 quests at 100 give a height of 500.
         scrollQuestContent.sizeDelta = new Vector2(scrollQuestContent.sizeDelta.x, slotHeight * (dailyQuests.Length - 1));

         var weekQuest = ScriptableObjectData.DailyQuestConfig.WeeklyQuest;
         // Loops over the weekly targets, so weeklyAssetSlotViews needs at least that many
         // entries.
         for (var i = 0; i < weekQuest.Targets.Length; i++)
            weeklyAssetSlotViews[i].ShowAssetIcon(weekQuest.Targets[i].Reward, false);
      }

      private void UpdateQuestStatus()
      {
         var dailyQuests = ScriptableObjectData.DailyQuestConfig.DailyQuests;
         foreach (var config in dailyQuests)
         {
            var item = DataManager.Instance.DailyQuestManager.GetQuestItemData(config.QuestId);
            var achievedLevel = item.AchievedLevel;
            var process = item.Process;
            var target = config.GetQuestTargetByIndex(achievedLevel).Target;
            // True once the achieved level equals the number of targets, for example 3 of 3.
            var maxAchieved = (item.AchievedLevel == config.Targets.Length);
            questSlotDictionary[config.QuestId].ShowQuestInfo(config, achievedLevel);
            questSlotDictionary[config.QuestId].UpdateProcessContent(config.QuestContent, process, target, maxAchieved);
         }
      }

      private void UpdateWeekStatus()
      {
         var config = ScriptableObjectData.DailyQuestConfig;
         var weekQuest = config.WeeklyQuest;

         var weeklyItem = DataManager.Instance.DailyQuestManager.GetWeeklyProcess();
         imgWeekProgress.fillAmount = (weeklyItem.Process * 10f / 360f);
         // The label shows progress against the last weekly target.
         txtWeekProgress.text = string.Format(WEEKLY_PROCESS_FORMAT, weeklyItem.Process, weekQuest.Targets[weekQuest.Targets.Length - 1].Target);

         var achievedLevel = weeklyItem.AchievedLevel;
         // Counts the levels reached by progress, whether they have been claimed or not.
         var maxReachedLevel = weeklyItem.Process / config.NumberOfQuestPerWeekLevel;

         // There are three ranges: claimed levels are ticked, reached but unclaimed levels are
         // highlighted, and the rest are plain. For example, progress 20 at 6 per level reaches 3
         // levels. With 1 claimed, slot 0 is ticked, slots 1 and 2 are highlighted, and the rest
         // are cleared.
         for (int i = 0; i < achievedLevel; i++)
         {
            weeklyAssetSlotViews[i].EnableTick(true);
            weeklyAssetSlotViews[i].EnableHighlight(false);
         }

         for (var i = achievedLevel; i <= (maxReachedLevel - 1); i++)
         {
            weeklyAssetSlotViews[i].EnableTick(false);
            weeklyAssetSlotViews[i].EnableHighlight(true);
         }

         for (var i = maxReachedLevel; i < config.WeeklyQuest.Targets.Length; i++)
         {
            weeklyAssetSlotViews[i].EnableTick(false);
            weeklyAssetSlotViews[i].EnableHighlight(false);
         }
      }

      private QuestSlotView GetQuestSlotView()
      {
         // The slot is created without a parent; ShowQuestList places it afterwards through
         // SetParentAnchor.
         var slotView = Instantiate(questSlotViewPrefab);
         return slotView.GetComponent<QuestSlotView>();
      }

      public void SetActive(bool isActive)
      {
         gameObject.SetActive(isActive);
      }

      private void OnClaimQuestReward(QuestSlotView slot)
      {
         // Finds the clicked slot's quest id by comparing values and stops at the first match.
         foreach (var kv in questSlotDictionary)
         {
            if (slot != kv.Value) continue;
            var questId = kv.Key;
            var item = DataManager.Instance.DailyQuestManager.GetQuestItemData(questId);
            var config = ScriptableObjectData.DailyQuestConfig.GetQuestConfig(questId);
            var achievedLevel = item.AchievedLevel;
            var targetLevel = config.Targets.Length;

            // The quest is already at its last level, so nothing is granted and only the view is
            // refreshed.
            if (achievedLevel >= targetLevel)
            {
               UpdateQuestStatus();
               return;
            }

            DataManager.Instance.DailyQuestManager.AchieveQuestTarget(kv.Key, achievedLevel + 1);
            // Every other quest adds one to the finish-all quest and one to weekly progress.
            // Claiming the finish-all quest itself only logs an analytics event.
            if (questId != QuestId.FinishDailyChallenge)
            {
               DataManager.Instance.GainQuestProcess(QuestId.FinishDailyChallenge, 1);
               DataManager.Instance.DailyQuestManager.GainWeekProgress(1);
            }
            else GameAnalytics.LogEvent(GameAnalytics.FINISH_ALL_DAILY_QUEST);

            // The reward is read with the old achieved level, so it belongs to the level just
            // completed. For example, a claim at level 0 records level 1 and pays the reward at
            // index 0.
            var totalReward = config.GetQuestTargetByIndex(achievedLevel).Reward;
            DataManager.Instance.PlayerResourceManager.GainAsset(totalReward, true, true);
            ScreenCover.ShowClaimRewardsPanel(new List<AssetStruct> {totalReward});

            UpdateQuestStatus();
            UpdateWeekStatus();
            break;
         }
      }

      private IEnumerator DoDailyTimerCoroutine()
      {
         var waitForSec = WaitForSec.Wait(1f);

         // Counts to the start of the next day as TimeHelper computes it, cut to whole seconds.
         var nextResetTime = TimeHelper.Now.AddDays(1);
         nextResetTime = TimeHelper.StartDayOfMoment(nextResetTime);
         var timeLeft = (int) (nextResetTime - TimeHelper.Now).TotalSeconds;

         var sp = TimeSpan.FromSeconds(timeLeft);
         // The TimeSpan is shown in its default hh:mm:ss form inside the format.
         txtDailyQuestCountdown.text = string.Format(DAILY_TIMER_FORMAT, sp);

         yield return waitForSec;
         // Counts down from the first value on each wait instead of reading the clock again.
         while (timeLeft > 0)
         {
            timeLeft--;
            sp = TimeSpan.FromSeconds(timeLeft);
            txtDailyQuestCountdown.text = string.Format(DAILY_TIMER_FORMAT, sp);
            yield return waitForSec;
         }

         // At zero, calling OnEnable again redoes the day check-in, refreshes all views and
         // restarts both timers.
         OnEnable();
      }

      public void ClaimWeekReward()
      {
         var config = ScriptableObjectData.DailyQuestConfig.WeeklyQuest;
         var weeklyItem = DataManager.Instance.DailyQuestManager.GetWeeklyProcess();
         // Levels earned at the config's quests per level. For example, 13 at 6 gives 2.
         var maxLevel = weeklyItem.Process / ScriptableObjectData.DailyQuestConfig.NumberOfQuestPerWeekLevel;
         // Pays out only when an earned level is still unclaimed, and grants one level per call,
         // starting at the lowest unclaimed index.
         if (maxLevel > weeklyItem.AchievedLevel)
         {
            var reward = config.Targets[weeklyItem.AchievedLevel].Reward;
            DataManager.Instance.PlayerResourceManager.GainAsset(reward, true, true);
            ScreenCover.ShowClaimRewardsPanel(new List<AssetStruct> {reward});
            var newAchievedLevel = weeklyItem.AchievedLevel + 1;
            // AchieveLevel changes the weekly item itself, and SaveData on the manager then stores
            // it.
            weeklyItem.AchieveLevel(newAchievedLevel);
            DataManager.Instance.DailyQuestManager.SaveData();
            UpdateWeekStatus();
         }
      }

      private IEnumerator DoWeekTimerCoroutine()
      {
         var waitForSec = WaitForSec.Wait(1f);

         // The reset time comes from TimeHelper.StartOfNextWeek on local time. The label pads
         // hours, minutes and seconds to two digits.
         var nextResetTime = TimeHelper.StartOfNextWeek(DateTime.Now);
         var timeLeft = (int) (nextResetTime - TimeHelper.Now).TotalSeconds;

         var sp = TimeSpan.FromSeconds(timeLeft);
         txtWeekCountdown.text = string.Format(WEEK_TIMER_FORMAT, sp.Days, sp.Hours.ToString("D2"), sp.Minutes.ToString("D2"),
            sp.Seconds.ToString("D2"));

         yield return waitForSec;
         while (timeLeft > 0)
         {
            timeLeft--;
            sp = TimeSpan.FromSeconds(timeLeft);
            txtWeekCountdown.text = string.Format(WEEK_TIMER_FORMAT, sp.Days, sp.Hours.ToString("D2"), sp.Minutes.ToString("D2"),
               sp.Seconds.ToString("D2"));
            yield return waitForSec;
         }

         // At zero, the manager resets the weekly challenge. The panel's views are not refreshed
         // here.
         DataManager.Instance.DailyQuestManager.ResetWeeklyChallenge(DateTime.Now);
      }
   }
}
