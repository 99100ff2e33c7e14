/*
 * Serializable holder of the player's sound, music and story-movie flags, all false on creation.
 */
using System;

namespace SYTENEX.Data
{
    [Serializable]
    public class PlayerSettingData : DataObject
    {

        public bool isMuteSound;
        public bool isMuteMusic;
        public bool hasShowStoryMovie;

        public PlayerSettingData()
        {
            isMuteSound = false;
            isMuteMusic = false;
        }
    }
}
