/*
 * Persists which costumes each hero has unlocked and ensures on load that hero 0 owns its default
 * skin. LoadData takes the stored SkinCharacterData or a fresh one, then ValidateSkinData looks up
 * hero 0's default skin in the SkinCharacterCollection config and unlocks it if missing.
 * UnlockCostume saves every time; reads go straight to SkinCharacterData.
 */
using System.Collections.Generic;

namespace SYTENEX.Data
{
    public class SkinCharacterDataManager
    {
        const string SKIN_CHARACTER_DATA_FILE = "SkinChatacterData.binary";
        SkinCharacterData skinCharacterData = new SkinCharacterData();

        public void SaveData()
        {
            DataManager.SaveData(skinCharacterData, SKIN_CHARACTER_DATA_FILE);
        }

        /// <summary>
        /// A failed load is not saved here; a file is written only if validation has to unlock the
        /// default skin.
        /// </summary>
        public void LoadData()
        {
            try
            {
                skinCharacterData = DataManager.LoadData<SkinCharacterData>(SKIN_CHARACTER_DATA_FILE);
            }
            catch
            {
                skinCharacterData = new SkinCharacterData();
            }

            ValidateSkinData();
        }

        void ValidateSkinData()
        {
            if (skinCharacterData == null)
            {
                skinCharacterData = new SkinCharacterData();
            }

            // Only hero 0 is checked; other heroes get no default unlock here.
            var heroId = 0;
            // Requires the config to list hero 0 with a default skin: a missing hero makes the
            // dictionary lookup throw, and no default makes Find return null before SkinId is
            // read.
            var skinId = ScriptableObjectData.SkinCharacterCollection.GetDefaultSkinByHeroId(heroId).SkinId;
            if (!skinCharacterData.IsCostumeUnlocked(heroId, skinId))
            {
                UnlockCostume(heroId, skinId);
            }
        }

        public void UnlockCostume(int heroId, int costumeId)
        {
            skinCharacterData.UnlockCostume(heroId, costumeId);
            SaveData();
        }

        /// <summary>
        /// Empty for a hero with nothing unlocked.
        /// </summary>
        public List<SkinCharacter> GetUnlockedHeroCostume(int heroId)
        {
            // Values are copied into a new list, so changing it leaves the stored costumes alone.
            var list = new List<SkinCharacter>();

            var dict = skinCharacterData.GetUnlockedCostumeByHeroId(heroId);
            foreach (var item in dict)
            {
                list.Add(item.Value);
            }

            return list;
        }

        public SkinCharacter GetCostumeDataById(int heroId, int costumeId)
        {
            return skinCharacterData.GetCostumeDataById(heroId, costumeId);
        }

        public bool IsCostumeUnlocked(int heroId, int costumeId)
        {
            return skinCharacterData.IsCostumeUnlocked(heroId, costumeId);
        }
    }
}
