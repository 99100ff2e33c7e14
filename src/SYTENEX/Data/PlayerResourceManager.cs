/*
 * Owns the player's PlayerResource and persists it to a binary file after the changes it makes.
 * Reads pass through to PlayerResource, and the availability checks can dispatch an
 * AssetInvaidWarning when the held amount is short. Consume and gain apply the change, save, then
 * dispatch an AssetChangedEvent and refresh the notification dots through DataManager. LoadData
 * should run before use, because the initial in-memory resource has not been through
 * InitPlayerResource.
 */
using System.Collections.Generic;
using GameEvent;
using UnityEngine;

namespace SYTENEX.Data
{
    public class PlayerResourceManager : DataObject
    {
        const string PLAYER_RESOURCE_FILE = "PlayerResource.binary";

        PlayerResource playerResource = new PlayerResource();

        public void SaveData()
        {
            DataManager.SaveData(playerResource, PLAYER_RESOURCE_FILE);
        }

        /// <summary>
        /// A load that throws or yields null is replaced by a fresh resource with the starting
        /// grant, written out at once so a file exists for the next load.
        /// </summary>
        public void LoadData()
        {
            try
            {
                playerResource = DataManager.LoadData<PlayerResource>(PLAYER_RESOURCE_FILE);
            }
            catch
            {
                playerResource = new PlayerResource();
                playerResource.InitPlayerResource();
                SaveData();
                return;
            }

            if (playerResource == null)
            {
                playerResource = new PlayerResource();
                playerResource.InitPlayerResource();
                SaveData();
            }
        }

        public int GetAsset(AssetType type, int assetId)
        {
            return playerResource.GetAsset(type, assetId);
        }

        public bool IsAssetAvailable(AssetType type, int assetId, int compare, bool isFireWarning = true)
        {
            // Example: holding 3 with compare 5 gives false and, unless isFireWarning is false, a
            // warning event. Since missing ids read as 0, a compare of 0 or less is always met.
            var isAvailable = playerResource.GetAsset(type, assetId) >= compare;

            if (!isAvailable && isFireWarning)
                EventDispatcher.Instance.Dispatch(
                    new AssetInvaidWarning(type, assetId));

            return isAvailable;
        }

        public bool IsAssetAvailable(AssetStruct assetStruct, bool isFireWarning = true)
        {
            // Same check with the amount taken from Value; no absolute value is applied here, so a
            // negative Value always passes.
            var isAvailable = playerResource.GetAsset(assetStruct.AssetType, assetStruct.AssetId) >= assetStruct.Value;

            if (!isAvailable && isFireWarning)
                EventDispatcher.Instance.Dispatch(
                    new AssetInvaidWarning(assetStruct.AssetType, assetStruct.AssetId));

            return isAvailable;
        }

        /// <summary>
        /// Nothing refuses a shortfall here: consuming more than is held just drops the entry to
        /// zero, so check IsAssetAvailable first when a shortfall must be refused.
        /// </summary>
        public void ConsumeAsset(AssetStruct assetStruct)
        {
            playerResource.ConsumeResource(assetStruct);
            SaveData();

            var eventData = new AssetChangedEvent(assetStruct.AssetType, assetStruct.AssetId, true);
            EventDispatcher.Instance.Dispatch(eventData);

            DataManager.Instance.UpdateDotNotifyStatus();
        }

        public void GainAssets(List<AssetStruct> assetStructs)
        {
            // Each item saves and notifies separately, so n items mean n file writes and n events.
            foreach (var assetStruct in assetStructs)
            {
                GainAsset(assetStruct);
            }
        }

        /// <summary>
        /// Passing false for withSavedFile leaves the change only in memory until a later SaveData.
        /// </summary>
        public void GainAsset(AssetStruct assetStruct, bool withSavedFile = true, bool dispathNotify = true)
        {
            playerResource.GainResource(assetStruct);

            if (withSavedFile)
                SaveData();

            if (dispathNotify)
            {
                var eventData = new AssetChangedEvent(assetStruct.AssetType, assetStruct.AssetId, true);
                EventDispatcher.Instance.Dispatch(eventData);

                DataManager.Instance.UpdateDotNotifyStatus();
            }
        }

        /// <summary>
        /// Returns the live dictionary, so edits made through it skip both saving and events.
        /// </summary>
        public Dictionary<int, int> GetPlayerResourceByType(AssetType type)
        {
            return playerResource.PlayerResourceType(type);
        }

        public void DispathNotify()
        {
        }
    }
}
