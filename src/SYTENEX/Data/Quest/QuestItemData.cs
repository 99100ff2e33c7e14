/*
 * Holds one quest's accumulated progress and its achieved level.
 */
using System;

namespace SYTENEX.Data.Quest
{
    [Serializable]
    public class QuestItemData
    {
        private int achievedLevel;
        private int process;

        public QuestItemData()
        {
        }

        public int Process => process;

        public int AchievedLevel => achievedLevel;

        public void GainProcess(int gainProcess)
        {
            process += gainProcess;
        }

        /// <summary>
        /// Sets the level with no check; the rule that the level never drops lives in
        /// DailyQuestData.AchieveQuestTarget.
        /// </summary>
        public void AchieveLevel(int level)
        {
            achievedLevel = level;
        }
    }
}
