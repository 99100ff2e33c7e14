using GameEvent.Contracts;

namespace SYTENEX.Data
{
    /// <summary>
    /// Raised when the player holds less of an asset than a check asked for.
    /// </summary>
    public class AssetInvaidWarning : IGameEvent
    {
        public AssetInvaidWarning(AssetType assetType, int assetId)
        {
            AssetType = assetType;
            AssetId = assetId;
        }

        public AssetType AssetType { get; }

        public int AssetId { get; }
    }
}
