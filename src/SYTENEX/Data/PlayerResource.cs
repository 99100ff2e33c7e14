/*
 * Holds the player's counts of assets and items in two id-to-amount dictionaries, one per
 * AssetType, and applies signed changes to them. GainResource and ConsumeResource force the sign
 * of the amount and pass through ModifyPlayerResource, which routes by type to a helper that adds
 * the change and drops any entry that reaches zero or below. Because of that removal, amounts
 * stored through these methods are always positive and a missing id reads as 0 in GetAsset.
 * InitPlayerResource grants the configured starting resources once, guarded by a flag.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace SYTENEX.Data
{
    [Serializable]
    public class PlayerResource : DataObject
    {
        /// <summary>
        /// Set by InitPlayerResource after the starting grant so that a second call adds nothing.
        /// </summary>
        bool isInitedResource;
        public bool IsInitedResource { get { return isInitedResource; } }

        Dictionary<int, int> playerAssetTypeResource;
        Dictionary<int, int> playerItemTypeResource;

        public PlayerResource()
        {
            playerAssetTypeResource = new Dictionary<int, int>();
            playerItemTypeResource = new Dictionary<int, int>();
        }

        /// <summary>
        /// Returns the live dictionary for the type, not a copy, so changes made by the caller
        /// alter the stored counts; any type other than Asset or Item throws
        /// ArgumentOutOfRangeException.
        /// </summary>
        public Dictionary<int, int> PlayerResourceType (AssetType type)
        {
            switch (type) {
                case AssetType.Asset:
                    return playerAssetTypeResource;
                case AssetType.Item:
                    return playerItemTypeResource;
                default:
                    throw new ArgumentOutOfRangeException("type", type, null);
            }
        }

        /// <summary>
        /// Absent ids yield 0 rather than throwing, which matches the removal of entries that reach
        /// zero.
        /// </summary>
        public int GetAsset (AssetType type, int assetId)
        {
            switch (type) {
                case AssetType.Asset:
                    return (playerAssetTypeResource.ContainsKey(assetId)) ? playerAssetTypeResource[assetId] : 0;
                case AssetType.Item:
                    return (playerItemTypeResource.ContainsKey(assetId)) ? playerItemTypeResource[assetId] : 0;
                default:
                    throw new ArgumentOutOfRangeException("type", type, null);
            }
        }

        public void ConsumeResource (AssetStruct assetStruct)
        {
            // A new AssetStruct is built so the caller's Value is left as it was passed.
            var assetModify = new AssetStruct(assetStruct.AssetType, assetStruct.AssetId, assetStruct.Value);
            // Negating the absolute value makes a Value of 5 and a Value of -5 both consume 5.
            assetModify.Value = -Mathf.Abs(assetModify.Value);
            ModifyPlayerResource(assetModify);
        }

        public void GainResource (AssetStruct assetStruct)
        {
            var assetModify = new AssetStruct(assetStruct.AssetType, assetStruct.AssetId, assetStruct.Value);
            // Absolute value, so a Value of -5 still gains 5.
            assetModify.Value = Mathf.Abs(assetModify.Value);
            ModifyPlayerResource(assetModify);
        }

        public void ModifyPlayerResource (AssetStruct assetStruct)
        {
            ModifyPlayerResource(assetStruct.AssetType, assetStruct.AssetId, assetStruct.Value);
        }

        /// <summary>
        /// Value is applied with its sign as given, so unlike Gain and Consume this can either add
        /// or subtract.
        /// </summary>
        public void ModifyPlayerResource (AssetType type, int assetId, int value)
        {
            switch (type) {
                case AssetType.Asset:
                    ModifyAssetType(assetId, value);
                    break;
                case AssetType.Item:
                    ModifyItemType(assetId, value);
                    break;
                default:
                    throw new ArgumentOutOfRangeException("type", type, null);
            }
        }

        /// <summary>
        /// Example: holding 3 and applying -5 gives -2, so the entry is removed and GetAsset later
        /// returns 0 instead of a negative count. With no entry, a positive change creates one,
        /// while zero or a negative change is ignored.
        /// </summary>
        void ModifyAssetType (int assetId, int changeValue)
        {
            if (playerAssetTypeResource.ContainsKey(assetId)) {
                var currentValue = playerAssetTypeResource[assetId];
                var resultValue = currentValue + changeValue;

                if (resultValue <= 0) {
                    playerAssetTypeResource.Remove(assetId);
                } else {
                    playerAssetTypeResource[assetId] = resultValue;
                }
            } else if (changeValue > 0) {
                playerAssetTypeResource.Add(assetId, changeValue);
            }
        }

        /// <summary>
        /// Same rules as ModifyAssetType, applied to the item dictionary.
        /// </summary>
        void ModifyItemType (int assetId, int changeValue)
        {
            if (playerItemTypeResource.ContainsKey(assetId)) {
                var currentValue = playerItemTypeResource[assetId];
                var resultValue = currentValue + changeValue;

                if (resultValue <= 0) {
                    playerItemTypeResource.Remove(assetId);
                } else {
                    playerItemTypeResource[assetId] = resultValue;
                }
            } else if (changeValue > 0) {
                playerItemTypeResource.Add(assetId, changeValue);
            }
        }

        public void InitPlayerResource()
        {
            if (!isInitedResource) {
                // Starting resources come from the game config and each goes through GainResource,
                // so a negative configured value still adds its absolute amount.
                var items = ScriptableObjectData.GameConfig.InitResources;
                foreach (var item in items) {
                    GainResource(item);
                }

                isInitedResource = true;
            }
        }
    }
}
