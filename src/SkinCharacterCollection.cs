/*
 * Unity asset that lists every costume configuration and groups the configs by hero on first
 * access. CharacterCostumeCollection builds a hero id to config list dictionary from the
 * serialized list once and reuses it, and the lookup methods read from that dictionary.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu]
public class SkinCharacterCollection : ScriptableObject
{
    [SerializeField] List<SkinCharacterConfig> costumeCollections;
    /// <summary>
    /// Built lazily and kept for the life of the asset instance, so later edits to
    /// costumeCollections are not picked up.
    /// </summary>
    Dictionary<int, List<SkinCharacterConfig>> characterCostumeCollection;

    public Dictionary<int, List<SkinCharacterConfig>> CharacterCostumeCollection
    {
        get
        {
            if (characterCostumeCollection == null)
            {
                characterCostumeCollection = new Dictionary<int, List<SkinCharacterConfig>>();

                SkinCharacterConfig config = null;
                for (int i = 0; i < costumeCollections.Count; i++)
                {
                    config = costumeCollections[i];

                    // Configs keep their list order within each hero, which decides which one Find
                    // returns below.
                    if (!characterCostumeCollection.ContainsKey(config.SkinOfHeroId))
                    {
                        var list = new List<SkinCharacterConfig>();
                        characterCostumeCollection.Add(config.SkinOfHeroId, list);
                    }

                    var heroSkins = characterCostumeCollection[config.SkinOfHeroId];
                    heroSkins.Add(config);
                    characterCostumeCollection[config.SkinOfHeroId] = heroSkins;
                }
            }

            return characterCostumeCollection;
        }
    }

    /// <summary>
    /// An unknown hero id throws KeyNotFoundException from the dictionary indexer, in this and the
    /// two methods below.
    /// </summary>
    public List<SkinCharacterConfig> GetHeroCostumeCollection(int heroId)
    {
        return CharacterCostumeCollection[heroId];
    }

    public SkinCharacterConfig GetSkinConfigById(int heroId, int costumeId)
    {
        // Returns null when the hero has no config with that costume id.
        return CharacterCostumeCollection[heroId].Find(x => x.SkinId == costumeId);
    }

    public SkinCharacterConfig GetDefaultSkinByHeroId(int heroId)
    {
        // With several configs flagged default, the first in list order wins; with none, the
        // result is null.
        return CharacterCostumeCollection[heroId].Find(x => x.IsDefaultSkin);
    }
}
