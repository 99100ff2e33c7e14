using GameEvent.Contracts;

namespace SYTENEX.Data
{
    /// <summary>
    /// Raised after the player's amount of an asset has been gained or consumed and saved.
    /// </summary>
    public class AssetChangedEvent : IGameEvent
    {
        public AssetChangedEvent(AssetType assetType, int assetId, bool isUpdateView)
        {
            AssetType = assetType;
            AssetId = assetId;
            IsUpdateView = isUpdateView;
        }

        public AssetType AssetType { get; }

        public int AssetId { get; }

        /// <summary>
        /// Whether views showing this asset should refresh.
        /// </summary>
        public bool IsUpdateView { get; }
    }
}
