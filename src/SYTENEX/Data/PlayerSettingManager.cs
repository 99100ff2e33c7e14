/*
 * Keeps the player's settings in memory and writes the whole settings file again on every property
 * change. LoadData falls back to default settings, and saves them, when the file fails to load or
 * loads as null.
 */
namespace SYTENEX.Data
{
    public class PlayerSettingManager
    {
        const string SETTING_DATA_FILE = "SettingData.binary";

        PlayerSettingData playerSettingData = new PlayerSettingData();

        public void LoadData()
        {
            try
            {
                playerSettingData = DataManager.LoadData<PlayerSettingData>(SETTING_DATA_FILE);
            }
            catch
            {
                playerSettingData = new PlayerSettingData();
                SaveData();
                return;
            }

            if (playerSettingData == null)
            {
                playerSettingData = new PlayerSettingData();
                SaveData();
            }
        }

        public void SaveData()
        {
            DataManager.SaveData(playerSettingData, SETTING_DATA_FILE);
        }

        /// <summary>
        /// Each setter below saves at once, even when the value is unchanged.
        /// </summary>
        public bool IsMuteSound
        {
            get { return playerSettingData.isMuteSound; }
            set
            {
                playerSettingData.isMuteSound = value;
                SaveData();
            }
        }

        public bool IsMuteMusic
        {
            get { return playerSettingData.isMuteMusic; }
            set
            {
                playerSettingData.isMuteMusic = value;
                SaveData();
            }
        }

        public bool HasShowStoryMovie
        {
            get { return playerSettingData.hasShowStoryMovie; }
            set
            {
                playerSettingData.hasShowStoryMovie = value;
                SaveData();
            }
        }
    }
}
