/*
 * Records the player's best result per stage, grouped by chapter, and sums those results into
 * chapter points. StoryData maps chapter ids to StoryChapterData, which maps stage ids to
 * StageData holding a point value and a passed flag. Reads other than GetChapterPoint create empty
 * chapter and stage entries on demand, so queries for unknown ids add records. A stage result is
 * kept only when it beats the stored point, and only that marks the stage passed.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using SYTENEX.Data.Story;

namespace SYTENEX.Data
{
    [Serializable]
    public class StoryData : DataObject
    {
        Dictionary<int, StoryChapterData> storyChapterData;

        public StoryData()
        {
            storyChapterData = new Dictionary<int, StoryChapterData>();
        }

        /// <summary>
        /// Both branches end in StoryChapterData.RecordStagePoint, so the best-score rule holds for
        /// a new chapter too.
        /// </summary>
        public void RecordStageData(int chapterId, int stageId, int stagePoint)
        {
            if (storyChapterData.ContainsKey(chapterId))
            {
                var chapterData = storyChapterData[chapterId];
                chapterData.RecordStagePoint(stageId, stagePoint);
                storyChapterData[chapterId] = chapterData;
            }
            else
            {
                var newChapterData = new StoryChapterData();
                newChapterData.RecordStagePoint(stageId, stagePoint);
                storyChapterData.Add(chapterId, newChapterData);
            }
        }

        /// <summary>
        /// Uses TryGetValue, so unlike the stage reads an unknown chapter gives 0 without creating
        /// an entry.
        /// </summary>
        public int GetChapterPoint(int chapterId)
        {
            StoryChapterData chapterData;
            if (storyChapterData.TryGetValue(chapterId, out chapterData))
            {
                return chapterData.TotalChapterPoint();
            }

            return 0;
        }

        /// <summary>
        /// Goes through GetChapterData, which adds an empty chapter for an unknown id; the stage
        /// read then adds a stage with 0 points.
        /// </summary>
        public int GetStagePoint(int chapterId, int stageId)
        {
            return GetChapterData(chapterId).GetStagePoint(stageId);
        }

        public bool IsStagePassed(int chapterId, int stageId)
        {
            return GetChapterData(chapterId).IsStagePassed(stageId);
        }

        /// <summary>
        /// Never returns null: a missing chapter is created first.
        /// </summary>
        StoryChapterData GetChapterData(int chapterId)
        {
            ValidateStoryChapterData(chapterId);
            return storyChapterData[chapterId];
        }

        void ValidateStoryChapterData(int chapterId)
        {
            if (!storyChapterData.ContainsKey(chapterId))
            {
                var chapterData = new StoryChapterData();
                storyChapterData.Add(chapterId, chapterData);
            }
        }
    }
}

namespace SYTENEX.Data.Story
{
    [Serializable]
    public class StoryChapterData
    {
        Dictionary<int, int> missionPoint = new Dictionary<int, int>();

        /// <summary>
        /// Older files without this field deserialize it as null; RestoreStageData then sets it
        /// empty.
        /// </summary>
        [OptionalField]
        Dictionary<int, StageData> stageDataDictionary = new Dictionary<int, StageData>();

        public StoryChapterData()
        {
            stageDataDictionary = new Dictionary<int, StageData>();
        }

        [OnDeserialized]
        void RestoreStageData(StreamingContext context)
        {
            if (stageDataDictionary == null)
            {
                stageDataDictionary = new Dictionary<int, StageData>();
            }
        }

        /// <summary>
        /// Sums Point across recorded stages, placeholder stages at 0 included; for stages at 3, 2
        /// and 0 the total is 5.
        /// </summary>
        public int TotalChapterPoint()
        {
            var totalPoint = 0;

            foreach (var stageData in stageDataDictionary)
            {
                totalPoint += stageData.Value.Point;
            }

            return totalPoint;
        }

        /// <summary>
        /// An unknown stage is added as not passed, so this returns false for it.
        /// </summary>
        public bool IsStagePassed(int stageId)
        {
            ValidateStageData(stageId);
            return stageDataDictionary[stageId].IsPassed;
        }

        /// <summary>
        /// Example: with 2 stored, recording 1 changes nothing and recording 3 stores 3 and marks
        /// the stage passed. A first result of 0 is not above the placeholder 0, so the stage stays
        /// not passed.
        /// </summary>
        public void RecordStagePoint(int stageId, int point)
        {
            ValidateStageData(stageId);

            var stageData = stageDataDictionary[stageId];

            var currentPoint = GetStagePoint(stageId);
            if (point > currentPoint)
            {
                stageData.RecordStageResult(point, true);
            }

            stageDataDictionary[stageId] = stageData;
        }

        public int GetStagePoint(int stageId)
        {
            ValidateStageData(stageId);

            var stageData = stageDataDictionary[stageId];
            return stageData.Point;
        }

        /// <summary>
        /// Placeholder stages hold point 0 and passed false, which is what the reads report for
        /// stages never played.
        /// </summary>
        void ValidateStageData(int stageId)
        {
            if (!stageDataDictionary.ContainsKey(stageId))
            {
                var stageData = new StageData();
                stageData.RecordStageResult(point: 0, isPassed: false);
                stageDataDictionary.Add(stageId, stageData);
            }
        }
    }

    /// <summary>
    /// The passed flag and the point can only be set together, through RecordStageResult.
    /// </summary>
    [Serializable]
    public class StageData
    {
        bool isPassed;

        public bool IsPassed
        {
            get { return isPassed; }
        }

        int point;

        public int Point
        {
            get { return point; }
        }

        public void RecordStageResult(int point, bool isPassed = true)
        {
            this.isPassed = isPassed;
            this.point = point;
        }
    }
}
