/*
 * Serializable asset data for a set of daily quests and one weekly quest. Each quest holds an id,
 * name and content text, and ordered targets, each with a reward. Lookups by id search only the
 * daily list, and target lookups clamp the index into range.
 */
namespace SYTENEX.Data.Quest
{
    using System;
    using UnityEngine;

    public class DailyQuestConfig : ScriptableObject
    {
        [SerializeField] private QuestConfig    weeklyQuest;
        [SerializeField] private QuestConfig[]  dailyQuests;
        [SerializeField] private int numberOfQuestPerWeekLevel = 6;

        public QuestConfig[] DailyQuests => dailyQuests;
        public QuestConfig WeeklyQuest => weeklyQuest;
        public int NumberOfQuestPerWeekLevel => numberOfQuestPerWeekLevel;

        /// <summary>
        /// Returns the first daily quest whose id matches and never checks weeklyQuest. If nothing
        /// matches, it throws an ArgumentNullException that names the quest id.
        /// </summary>
        public QuestConfig GetQuestConfig(QuestId questId)
        {
            foreach (var quest in dailyQuests)
            {
                if(quest.QuestId == questId)
                    return quest;
            }

            throw new System.ArgumentNullException("There is no quest " + questId);
        }
    }

    [Serializable]
    public class QuestConfig
    {
        [SerializeField] private QuestId        questId;
        [SerializeField] private string         questName;
        [SerializeField] private string         questContent;
        [SerializeField] private QuestTarget[]  targets;

        public QuestId QuestId => questId;
        public string QuestName => questName;
        public string QuestContent => questContent;
        public QuestTarget[] Targets => targets;

        public QuestTarget GetQuestTargetByIndex(int targetIndex)
        {
            // Out-of-range indices are clamped to the ends: with three targets, 5 reads targets[2]
            // and -1 reads targets[0]. With no targets no index is valid, so the access throws.
            targetIndex = Mathf.Clamp(targetIndex, 0, targets.Length - 1);
            return targets[targetIndex];
        }
    }
    
    [Serializable]
    public class QuestTarget
    {
        [SerializeField]  private int           target;
        [SerializeField]  private AssetStruct   reward;

        public int Target => target;

        public AssetStruct Reward => reward;
    }
}
