using GameEvent.Contracts;

namespace SYTENEX.Data
{
    /// <summary>
    /// Raised when the player asks to buy more of a currency; the menu opens the shop on its tab.
    /// </summary>
    public class AssetBuyClickedEvent : IGameEvent
    {
        public AssetBuyClickedEvent(int assetId)
        {
            AssetId = assetId;
        }

        public int AssetId { get; }
    }
}
