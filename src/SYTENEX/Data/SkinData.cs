/*
 * Stores unlocked costumes as a two-level dictionary, hero id to costume id to SkinCharacter,
 * where the presence of an entry means unlocked. UnlockCostume creates a hero's inner dictionary
 * on first use, while lookups return null, false or an empty dictionary for unknown ids without
 * adding entries.
 */
using System;
using System.Collections.Generic;
using GameEvent;
using SYTENEX.Data;

namespace SYTENEX.Data
{
    [Serializable]
    public class SkinCharacterData : DataObject
    {
        Dictionary<int, Dictionary<int, SkinCharacter>>
            costumeHeroDict = new Dictionary<int, Dictionary<int, SkinCharacter>>();

        public SkinCharacter GetCostumeDataById(int heroId, int costumeId)
        {
            if (costumeHeroDict.ContainsKey(heroId) && costumeHeroDict[heroId].ContainsKey(costumeId))
            {
                return costumeHeroDict[heroId][costumeId];
            }

            return null;
        }

        /// <summary>
        /// For a known hero this returns the stored inner dictionary itself, so edits to it change
        /// the saved state; an unknown hero gets a new empty dictionary that is not stored.
        /// </summary>
        public Dictionary<int, SkinCharacter> GetUnlockedCostumeByHeroId(int heroId)
        {
            if (costumeHeroDict.ContainsKey(heroId))
            {
                return costumeHeroDict[heroId];
            }

            return new Dictionary<int, SkinCharacter>();
        }

        /// <summary>
        /// Unlocking an already unlocked costume replaces its entry with a fresh SkinCharacter of
        /// the same id.
        /// </summary>
        public void UnlockCostume(int heroId, int costumeId)
        {
            if (!costumeHeroDict.ContainsKey(heroId))
            {
                var newHeroCostumeData = new Dictionary<int, SkinCharacter>();
                costumeHeroDict.Add(heroId, newHeroCostumeData);
            }

            var heroCostumeData = costumeHeroDict[heroId];

            var newCostumeData = new SkinCharacter(costumeId);
            if (!heroCostumeData.ContainsKey(costumeId))
            {
                heroCostumeData.Add(costumeId, newCostumeData);
            }
            else
            {
                heroCostumeData[costumeId] = newCostumeData;
            }

            costumeHeroDict[heroId] = heroCostumeData;
        }

        public bool IsCostumeUnlocked(int heroId, int costumeId)
        {
            if (costumeHeroDict.ContainsKey(heroId))
                return costumeHeroDict[heroId].ContainsKey(costumeId);

            return false;
        }
    }

    /// <summary>
    /// Serializable per-costume record; only its id is kept.
    /// </summary>
    [Serializable]
    public class SkinCharacter
    {
        public int costumeId;

        public SkinCharacter(int costumeId)
        {
            this.costumeId = costumeId;
        }
    }
}
