using UnityEngine;

namespace SYTENEX.Data.Shop
{
	/// <summary>
	/// Cash is 0, so an unset PurchaseType field reads as Cash.
	/// </summary>
	public enum PurchaseType
	{
		Cash,            // use IAB payment for purchasing
		AssetExchange,   // user want to buy a specific Item by pay some asset
	}
}
