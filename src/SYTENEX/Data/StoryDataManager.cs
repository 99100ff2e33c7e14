/*
 * Persists story progress and decides which chapters and stages are open, on top of StoryData.
 * Recording a stage result saves at once, while reads that create placeholder entries in StoryData
 * reach the file only with the next save. Stage access normally requires the previous stage to be
 * passed, and chapter access requires enough points in the previous chapter.
 */
#region Imports

using SYTENEX.Data;

#endregion

namespace SYTENEX.Data
{
    public class StoryDataManager
    {
        /// <summary>
        /// Chapters beyond this are never reported available, and GetTotalChapterPoint sums
        /// chapters 1 up to it.
        /// </summary>
        public const int MAX_AVAILABLE_CHAPTER = 2;
        public const int MAX_STAGE_IN_MAX_CHAPTER = 12;
        /// <summary>
        /// Example: chapter 2 opens once chapter 1 holds 24 or more points.
        /// </summary>
        public const int PREVIOUS_CHAPTER_STAR_REQUIRE = 24;

        const string STORY_DATA_FILE = "StoryData.binary";
        StoryData storyData = new StoryData();

        #region   Data Action

        public void SaveData()
        {
            DataManager.SaveData(storyData, STORY_DATA_FILE);
        }

        public void LoadData()
        {
            try
            {
                storyData = DataManager.LoadData<StoryData>(STORY_DATA_FILE);
            }
            catch
            {
                storyData = new StoryData();
                SaveData();
                return;
            }

            if (storyData == null)
            {
                storyData = new StoryData();
                SaveData();
            }
        }

        #endregion

        public int GetStagePoint(int chapterId, int stageId)
        {
            return storyData.GetStagePoint(chapterId, stageId);
        }

        public bool IsStagePassed(int chapterId, int stageId)
        {
            return storyData.IsStagePassed(chapterId, stageId);
        }

        public int GetChapterPoint(int chaperId)
        {
            return storyData.GetChapterPoint(chaperId);
        }

        /// <summary>
        /// The stars of every playable chapter, 1 to MAX_AVAILABLE_CHAPTER.
        /// </summary>
        public int GetTotalChapterPoint()
        {
            int totalStar = 0;

            // With MAX_AVAILABLE_CHAPTER at 2 this adds chapter 1 and chapter 2; chapters never
            // played add 0.
            for (var i = 1; i <= MAX_AVAILABLE_CHAPTER; i++)
            {
                totalStar += GetChapterPoint(i);
            }

            return totalStar;
        }

        public void RecordStagePoint(int chapterId, int stageId, int stagePoint)
        {
            storyData.RecordStageData(chapterId, stageId, stagePoint);
            SaveData();
        }

        /// <summary>
        /// With the test tool enabled, stages up to MAX_STAGE_IN_MAX_CHAPTER of chapter
        /// MAX_AVAILABLE_CHAPTER and every stage of chapters 1 to MAX_AVAILABLE_CHAPTER minus 1 are
        /// open.
        /// </summary>
        public bool IsStageAvailable(int chapterId, int stageId)
        {
            #region DEBUG

            if (ScriptableObjectData.GameConfig.IsEnableTestTool)
            {
                if (chapterId == MAX_AVAILABLE_CHAPTER && stageId <= MAX_STAGE_IN_MAX_CHAPTER)
                {
                    return true;
                }

                if (chapterId > 0 && chapterId < MAX_AVAILABLE_CHAPTER)
                {
                    return true;
                }
            }

            #endregion

            // Otherwise stage 1 of any chapter is open and stage n needs stage n-1 passed, so
            // stage 3 opens once stage 2 is passed. The chapter itself is not checked here; see
            // IsChapterAvailable.
            if (stageId > 1)
            {
                return IsStagePassed(chapterId, stageId - 1);
            }

            return true;
        }

        /// <summary>
        /// Chapter 1 is always open, chapters 2 to MAX_AVAILABLE_CHAPTER need
        /// PREVIOUS_CHAPTER_STAR_REQUIRE points in the chapter before, and any other id, 0 or
        /// negatives included, is closed.
        /// </summary>
        public bool IsChapterAvailable(int chapterId)
        {
            if (chapterId == 1)
                return true;

            if (chapterId > 1 && chapterId <= MAX_AVAILABLE_CHAPTER)
            {
                return GetChapterPoint(chapterId - 1) >= PREVIOUS_CHAPTER_STAR_REQUIRE;
            }

            return false;
        }
    }
}
