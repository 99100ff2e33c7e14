/*
 * Story mission data stored as a ScriptableObject: chapters hold levels, and each level holds a
 * list of MissionTarget type/value pairs. Lookups take 1-based chapter and level ids, subtract one
 * to index the nested lists, and throw when an index falls outside them.
 */
using System.Collections.Generic;
using UnityEngine;

namespace SYTENEX.Mission
{
    [CreateAssetMenu(menuName = "ScriptableObject/StoryMission")]
    public class StoryMissison : ScriptableObject
    {
        public const int MAX_AVAILABLE_STORY = 1;
        public List<ChapterMission> chapterMissions;

        /// <summary>
        /// The chapter is checked before the level, so a bad chapter id is reported even when the
        /// level id is also bad. For chapter 2, level 3, this reads
        /// chapterMissions[1].LevelMissions[2]. The returned list is the stored one, so changes to
        /// it alter the asset's data.
        /// </summary>
        public List<MissionTarget> GetStoryMissionData(int chapterId = 1, int levelId = 1)
        {
            int chapterIndex = chapterId - 1;

            if (chapterIndex < 0 || chapterMissions.Count <= chapterIndex)
            {
                throw new System.IndexOutOfRangeException("Khong co Chapter " + chapterId);
            }

            ChapterMission chapterMission = chapterMissions[chapterIndex];
            int levelIndex = levelId - 1;

            if (levelIndex < 0 || chapterMission.LevelMissions.Count <= levelIndex)
            {
                throw new System.IndexOutOfRangeException(string.Format("Chapter {0} khong co level {1}", chapterId, levelId));
            }

            return chapterMission.LevelMissions[levelIndex].MissionTargets;
        }

        public ChapterMission GetChapterMission(int chapterId)
        {
            // Accepts only ids 1 and 2, whatever the list length; every other id throws.
            if (chapterId > 0 && chapterId <= 2)
            {
                return chapterMissions[chapterId - 1];
            }

            throw new System.ArgumentOutOfRangeException("There is no chapter " + chapterId);
        }
    }

    [System.Serializable]
    public class ChapterMission
    {
        [SerializeField] private string chapterTittle;
        [SerializeField] private List<Mission> levelMissions = new List<Mission>();

        public List<Mission> LevelMissions
        {
            get
            {
                return this.levelMissions;
            }
        }

        public string ChapterTittle
        {
            get
            {
                return chapterTittle;
            }
        }
    }

    [System.Serializable]
    public class Mission
    {
        [SerializeField] private List<MissionTarget> missionTargets = new List<MissionTarget>();

        public List<MissionTarget> MissionTargets
        {
            get
            {
                return this.missionTargets;
            }
        }
    }

    /// <summary>
    /// Read-only pair of a target kind and a numeric target; its fields are set only through
    /// serialization.
    /// </summary>
    [System.Serializable]
    public struct MissionTarget
    {
        [SerializeField] private TargetType type;
        [SerializeField] private int target;
        public TargetType Type
        {
            get
            {
                return this.type;
            }
        }
        public int Target
        {
            get
            {
                return this.target;
            }
        }
    }
}
