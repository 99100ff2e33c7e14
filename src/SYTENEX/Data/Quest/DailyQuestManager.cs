/*
 * Wraps DailyQuestData with loading and saving: every method that changes progress or the check-in
 * time, or resets quests, saves the whole object right after. LoadData has to run first, as
 * DataManager's DailyQuestManager property ensures, because every other method uses the loaded
 * object.
 */
using UnityEngine;

namespace SYTENEX.Data.Quest
{
    public class DailyQuestManager
    {
        const string DAILY_QUEST_DATA_PATH = "DailyQuestData.binary";

        DailyQuestData dailyQuestData;

        /// <summary>
        /// An unreadable file is replaced with fresh data and saved over. A missing file also
        /// yields fresh data, which is saved at once.
        /// </summary>
        public void LoadData()
        {
            try
            {
                dailyQuestData = DataManager.LoadData<DailyQuestData>(DAILY_QUEST_DATA_PATH);
            }
            catch
            {
                dailyQuestData = new DailyQuestData();
                SaveData();
            }

            if (dailyQuestData == null)
            {
                dailyQuestData = new DailyQuestData();
                SaveData();
            }
        }

        public void SaveData()
        {
            DataManager.SaveData(dailyQuestData, DAILY_QUEST_DATA_PATH);
        }

        public void GainQuestProcess(QuestId questId, int gainProcess)
        {
            dailyQuestData.GainQuestProcess(questId, gainProcess);
            SaveData();
        }

        public void GainWeekProgress(int gainProcess)
        {
            dailyQuestData.GainWeekProcess(gainProcess);
            SaveData();
        }

        public QuestItemData GetQuestItemData(QuestId questId)
        {
            return dailyQuestData.GetQuestItemData(questId);
        }

        public QuestItemData GetWeeklyProcess()
        {
            return dailyQuestData.WeeklyChallenge;
        }

        public int GetQuestProcess(QuestId questId)
        {
            return dailyQuestData.GetQuestProcess(questId);
        }

        /// <summary>
        /// Tells whether any configured daily quest has a target ready. The next target is the one
        /// at the achieved level. For example, with achieved level 1, targets 5, 10 and 20, and
        /// progress 12, target 10 is met and 1 &lt; 3, so the result is true.
        /// </summary>
        public bool IsAvailableToAcquire()
        {
            var questConfig = ScriptableObjectData.DailyQuestConfig;
            foreach (var quest in questConfig.DailyQuests)
            {
                var questId = quest.QuestId;
                // Quests without saved progress get empty entries here, and this method does not
                // save them.
                var questItemData = GetQuestItemData(questId);
                var process = questItemData.Process;
                var achievedLevel = questItemData.AchievedLevel;
                var questTarget = quest.GetQuestTargetByIndex(achievedLevel);
                if (questTarget.Target <= process && achievedLevel < quest.Targets.Length) return true;
            }

            return false;
        }

        public void AchieveQuestTarget(QuestId questId, int targetIndex)
        {
            dailyQuestData.AchieveQuestTarget(questId, targetIndex);
            SaveData();
        }

        /// <summary>
        /// TimeHelper.IsPassedDay does the day comparison against the last check-in time.
        /// </summary>
        public bool IsPassDailyCheckIn(System.DateTime current)
        {
            return TimeHelper.IsPassedDay(dailyQuestData.LastTimeCheckIn, current);
        }

        public void CheckIn(System.DateTime now)
        {
            dailyQuestData.LastTimeCheckIn = now;
            SaveData();
        }
        
        public void ResetDailyQuest(System.DateTime now)
        {
            dailyQuestData.ResetDailyQuest(now);
            SaveData();
        }

        public void ResetWeeklyChallenge(System.DateTime now)
        {
            dailyQuestData.ResetWeek(now);
            SaveData();
        }
    }
}
