/*
 * Shared data types for saved state. AssetStruct names one asset or item with an amount, and
 * GroupAssetStruct wraps a serialized list of them. ResourceConfig gives starting amounts.
 * DataObject is the base type that DataManager's load and save methods require.
 */
using System;
using System.Collections.Generic;
using SYTENEX.Data.Character;
using UnityEngine;

namespace SYTENEX.Data
{
    [Serializable]
    public class AssetStruct
    {
        [SerializeField] AssetType assetType;
        [SerializeField] private int assetId;
        [SerializeField] int value;

        public AssetStruct(AssetType type, int id, int value = 0)
        {
            assetType = type;
            assetId = id;
            this.value = value;
        }

        public AssetType AssetType => assetType;

        public int AssetId => assetId;

        public int Value
        {
            get => value;
            set => this.value = value;
        }

        /// <summary>
        /// Returns a separate instance, so changing Value on the clone leaves this one untouched.
        /// </summary>
        public AssetStruct GetClone()
        {
            return new AssetStruct(assetType, assetId, value);
        }
    }

    [Serializable]
    public class GroupAssetStruct
    {
        [SerializeField]
        List<AssetStruct> assetStructs;

        public List<AssetStruct> AssetStructs => assetStructs;
    }

    public class ResourceConfig
    {
        const int INIT_GOLD = 999999;
        const int INIT_GEM = 999;

        public const int GOLD_ID = 1;
        public const int GEM_ID = 2;

        /// <summary>
        /// Maps an asset type and id to a fixed starting amount; for example, Asset with GOLD_ID
        /// returns INIT_GOLD. An unknown asset id throws NotImplementedException, any Item returns
        /// 0, and any other type throws ArgumentOutOfRangeException.
        /// </summary>
        public static int GetInitAsset(AssetType type, int assetId)
        {
            switch (type)
            {
                case AssetType.Asset:
                    switch (assetId)
                    {
                        case GOLD_ID:
                            return INIT_GOLD;

                        case GEM_ID:
                            return INIT_GEM;

                        default:
                            throw new NotImplementedException("Missing assetId " + assetId);
                    }

                case AssetType.Item:
                    return default;
            }

            throw new ArgumentOutOfRangeException(nameof(type), type, null);
        }
    }

    [Serializable]
    public class DataObject
    {
    }
}
