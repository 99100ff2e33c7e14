/*
 * Acts as the single access point for all saved game data, and it lasts across scene loads. The
 * static Instance finds or creates one DataManager. Each manager property creates its manager on
 * first access and calls its LoadData at once, so a manager's data is read only when something
 * first asks for it. The static LoadData and SaveData do the file work for every manager, storing
 * each DataObject as a binary file under Application.persistentDataPath. GainQuestProcess shows
 * the usual flow: a manager updates and saves itself, and then UpdateDotNotifyEvent is dispatched.
 */
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using SYTENEX.Data.Character;
using SYTENEX.Data.Quest;
using SYTENEX.Notification;
using UnityEngine;

namespace SYTENEX.Data
{
    public class DataManager : MonoBehaviour
    {
        public const string DATA_PATH = "Data/";
        static DataManager instance;

        StoryDataManager storyDataManager;
        PlayerResourceManager playerResourceManager;
        PlayerSettingManager playerSettingManager;
        RewardDataManager rewardDataManager;
        TowerDataManager towerDataManager;
        HeroDataManager heroDataManager;
        DailyQuestManager dailyQuestManager;
        SubscribeIAPDataManager subscribeIapDataManager;
        UserManager userManager;
        WeaponDataManager weaponDataManager;
        SkinCharacterDataManager skinCharacterDataManager;

        /// <summary>
        /// Prefers a DataManager already in the scene. Only when none exists does it create a new
        /// GameObject and mark it to survive scene loads; an instance found in the scene is not
        /// marked here.
        /// </summary>
        public static DataManager Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = FindObjectOfType<DataManager>();
                    if (instance == null)
                    {
                        GameObject go = new GameObject();
                        go.name = "DataManager";
                        instance = go.AddComponent<DataManager>();
                        DontDestroyOnLoad(instance);
                    }
                }

                return instance;
            }
        }

        /// <summary>
        /// The manager is built and its LoadData run on first access, and the same object is
        /// returned afterward. Every manager property below follows this pattern.
        /// </summary>
        public StoryDataManager StoryDataManager
        {
            get
            {
                if (storyDataManager == null)
                {
                    storyDataManager = new StoryDataManager();
                    storyDataManager.LoadData();
                }

                return storyDataManager;
            }
        }

        public PlayerResourceManager PlayerResourceManager
        {
            get
            {
                if (playerResourceManager == null)
                {
                    playerResourceManager = new PlayerResourceManager();
                    playerResourceManager.LoadData();
                }

                return playerResourceManager;
            }
        }

        public PlayerSettingManager PlayerSettingManager
        {
            get
            {
                if (playerSettingManager == null)
                {
                    playerSettingManager = new PlayerSettingManager();
                    playerSettingManager.LoadData();
                }

                return playerSettingManager;
            }
        }

        public RewardDataManager RewardDataManager
        {
            get
            {
                if (rewardDataManager == null)
                {
                    rewardDataManager = new RewardDataManager();
                    rewardDataManager.LoadData();
                }

                return rewardDataManager;
            }
        }

        public TowerDataManager TowerDataManager
        {
            get
            {
                if (towerDataManager == null)
                {
                    towerDataManager = new TowerDataManager();
                    towerDataManager.LoadData();
                }

                return towerDataManager;
            }
        }

        public HeroDataManager HeroDataManager
        {
            get
            {
                if (heroDataManager == null)
                {
                    heroDataManager = new HeroDataManager();
                    heroDataManager.LoadData();
                }

                return heroDataManager;
            }
        }

        public DailyQuestManager DailyQuestManager
        {
            get
            {
                if (dailyQuestManager == null)
                {
                    dailyQuestManager = new DailyQuestManager();
                    dailyQuestManager.LoadData();
                }

                return dailyQuestManager;
            }
        }

        public SubscribeIAPDataManager SubscribeIAPDataManager
        {
            get
            {
                if (subscribeIapDataManager == null)
                {
                    subscribeIapDataManager = new SubscribeIAPDataManager();
                    subscribeIapDataManager.LoadData();
                }

                return subscribeIapDataManager;
            }
        }

        public UserManager UserManager
        {
            get
            {
                if (userManager == null)
                {
                    userManager = new UserManager();
                    userManager.LoadData();
                }

                return userManager;
            }
        }

        public WeaponDataManager WeaponDataManager
        {
            get
            {
                if (weaponDataManager == null)
                {
                    weaponDataManager = new WeaponDataManager();
                    weaponDataManager.LoadData();
                }

                return weaponDataManager;
            }
        }

        public SkinCharacterDataManager SkinCharDataManager
        {
            get
            {
                if (skinCharacterDataManager == null)
                {
                    skinCharacterDataManager = new SkinCharacterDataManager();
                    skinCharacterDataManager.LoadData();
                }

                return skinCharacterDataManager;
            }
        }

        /// <summary>
        /// Reading Instance here may resolve to this very object. If it resolves to a different
        /// DataManager, this one's GameObject is destroyed so only one stays.
        /// </summary>
        void Awake()
        {
            if (Instance != null && GetInstanceID() != Instance.GetInstanceID())
            {
                Destroy(this.gameObject);
                return;
            }
        }

        /// <summary>
        /// Returns null when the file does not exist, or when the stored object is not a T, because
        /// the cast uses as. Read and deserialization errors are not caught here and reach the
        /// caller, which is why the managers wrap this call in try/catch.
        /// </summary>
        public static T LoadData<T>(string fileName) where T : DataObject
        {
            T dataObject = null;
            string filePath = Path.Combine(Application.persistentDataPath, fileName);

            if (File.Exists(filePath))
            {
                BinaryFormatter bf = new BinaryFormatter();
                using (FileStream file = File.Open(filePath, FileMode.Open))
                {
                    dataObject = bf.Deserialize(file) as T;
                }
            }

            return dataObject;
        }

        /// <summary>
        /// A null object is ignored and nothing is written. The path is built the same way as in
        /// LoadData, so both methods address the same file.
        /// </summary>
        public static void SaveData(DataObject dataObject, string fileName)
        {
            string filePath = Path.Combine(Application.persistentDataPath, fileName);
            if (dataObject != null)
            {
                BinaryFormatter bf = new BinaryFormatter();

                using (FileStream file = File.Open(filePath, File.Exists(filePath) ? FileMode.Open : FileMode.Create))
                {
                    bf.Serialize(file, dataObject);
                }
            }
        }

        /// <summary>
        /// Forwards to DailyQuestManager, which saves the progress, and then raises
        /// UpdateDotNotifyEvent so listeners can recompute their state.
        /// </summary>
        public void GainQuestProcess(QuestId questId, int gainValue)
        {
            DailyQuestManager.GainQuestProcess(questId, gainValue);
            UpdateDotNotifyStatus();
        }

        public void UpdateDotNotifyStatus()
        {
            GameEvent.EventDispatcher.Instance.Dispatch(new UpdateDotNotifyEvent());
        }
    }
}
