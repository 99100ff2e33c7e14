/*
 * Serializable save object for quest progress: a per-quest map of progress entries, one weekly
 * entry and the time of the last check-in. DailyQuestManager owns one instance and saves it after
 * each change; the methods here change memory only.
 */
using System;
using System.Collections.Generic;

namespace SYTENEX.Data.Quest
{
    [Serializable]
    public class DailyQuestData : DataObject
    {
        /// <summary>
        /// Set at construction, so fresh data counts as checked in at the moment it was created.
        /// </summary>
        private System.DateTime lastTimeCheckIn = TimeHelper.Now;

        QuestItemData weeklyChallenge = new QuestItemData();
        Dictionary<QuestId, QuestItemData> questData = new Dictionary<QuestId, QuestItemData>();

        public DailyQuestData()
        {
        }

        public System.DateTime LastTimeCheckIn
        {
            get => lastTimeCheckIn;
            set => lastTimeCheckIn = value;
        }

        public QuestItemData WeeklyChallenge => weeklyChallenge;

        public void ResetDailyQuest(System.DateTime lastTimeCheckIn)
        {
            questData = new Dictionary<QuestId, QuestItemData>();
            this.lastTimeCheckIn = lastTimeCheckIn;
        }
        
        public void ResetWeek(System.DateTime lastTimeCheckIn)
        {
            ResetDailyQuest(lastTimeCheckIn);
            weeklyChallenge = new QuestItemData();
        }

        /// <summary>
        /// Adds to an existing entry, or creates one with the gain as its first progress. Gains of
        /// 3 and then 4 leave a progress of 7.
        /// </summary>
        public void GainQuestProcess(QuestId questId, int gainProcess)
        {
            var questItemData = new QuestItemData();
            if (questData.ContainsKey(questId))
            {
                questItemData = questData[questId];
                questItemData.GainProcess(gainProcess);
                questData[questId] = questItemData;
            }
            else
            {
                questItemData.GainProcess(gainProcess);
                questData.Add(questId, questItemData);
            }
        }

        public void GainWeekProcess(int gainValue)
        {
            weeklyChallenge.GainProcess(gainValue);
        }

        /// <summary>
        /// A quest with no entry gets an empty one added, so even a read grows the map; the new
        /// entry is saved only when the manager next saves.
        /// </summary>
        public QuestItemData GetQuestItemData(QuestId questId)
        {
            if (!questData.ContainsKey(questId))
            {
                questData.Add(questId, new QuestItemData());
            }

            return questData[questId];
        }

        public int GetQuestProcess(QuestId questId)
        {
            return GetQuestItemData(questId).Process;
        }

        /// <summary>
        /// Only raises the achieved level. With 2 already achieved, target 1 changes nothing and
        /// target 3 sets it to 3.
        /// </summary>
        public void AchieveQuestTarget(QuestId questId, int targetIndex)
        {
            QuestItemData questItemData = GetQuestItemData(questId);
            if (questItemData.AchievedLevel < targetIndex)
            {
                questItemData.AchieveLevel(targetIndex);
            }
        }
    }
}
