/*
 * Configures rewards for watching videos: a reward group for each watch of the day, a default
 * reward, a list of selectable rewards, and delay and per-session watch counts exposed read-only.
 */
using System.Collections.Generic;
using UnityEngine;

namespace SYTENEX.Data
{

    public class VideoRewardConfig : ScriptableObject
    {
        public const int MAX_VIDEO_WATCH_PER_DAY = 5;
        [SerializeField] List<GroupAssetStruct> videoReward;
        [SerializeField] AssetStruct defaultReward;
        [SerializeField] List<AssetStruct> listSelectionReward;
        [SerializeField] int delayVideoReward = 28800;
        [SerializeField] int availableWatchEachTime = 2;

        public int DelayVideoReward => delayVideoReward;
        public List<AssetStruct> ListReward => listSelectionReward;
        public int AvailableWatchEachTime => availableWatchEachTime;

        public GroupAssetStruct GetVideoRewardByWatchCount(int watchCount)
        {
            // Watch counts are 1-based and capped at MAX_VIDEO_WATCH_PER_DAY, so count 1 reads
            // videoReward[0] and count 5 reads [4]. Zero, negative counts and counts of 6 or more
            // return null, so callers must handle null. A list shorter than the count requested
            // throws.
            if (watchCount > 0 && watchCount <= MAX_VIDEO_WATCH_PER_DAY)
            {
                return videoReward[watchCount - 1];
            }

            return null;
        }
    }
}
