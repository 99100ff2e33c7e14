/*
 * Resolves ids to item templates, keeping separate id spaces for AssetType.Asset and
 * AssetType.Item. The serialized lists are copied into two dictionaries on the first query,
 * guarded by a non-serialized flag, and each public query that reads the dictionaries calls
 * ValidateDatabase first. Duplicate ids keep the first template and log the rest. Missing ids are
 * handled differently by each method: logged with a default, thrown from the indexer, or reported
 * as deprecated.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace SYTENEX.Data
{
	public class ItemDatabase : ScriptableObject
	{
		[SerializeField] private ItemTemplate defaultTemplate;
		
		[Space(20)]
		[SerializeField] private List<ItemTemplate> assetTemplates = new List<ItemTemplate>();
		[SerializeField] private List<ItemTemplate> itemTemplates = new List<ItemTemplate>();

		private Dictionary<int, ItemTemplate> assetTypeDatabase = new Dictionary<int, ItemTemplate>();
		private Dictionary<int, ItemTemplate> itemTypeDatabase = new Dictionary<int, ItemTemplate>();

		/// <summary>
		/// Not saved with the asset, so a freshly loaded asset starts with the database unbuilt.
		/// </summary>
		[NonSerialized]
		private bool initedDatabase;
		
		private void ValidateDatabase()
		{
			if (assetTypeDatabase == null)
			{
				assetTypeDatabase = new Dictionary<int, ItemTemplate>();
			}
			
			if (!initedDatabase)
			{
				InitDatabase();
				initedDatabase = true;
			}
		}
		
		/// <summary>
		/// Runs once per load; the template a dictionary receives depends on which list it sits in,
		/// not on its own assetType field.
		/// </summary>
		private void InitDatabase()
		{
			foreach (var assetTemplate in assetTemplates)
			{
				if (!assetTypeDatabase.ContainsKey(assetTemplate.ItemId))
				{
					assetTypeDatabase.Add(assetTemplate.ItemId,assetTemplate);
				}
				else
				{
					// Only the first template with an id is kept; later ones are reported with the
					// index IndexOf finds.
					Debug.LogError("AssetTemplates exist id: " + assetTemplate.ItemId +" at index " +  assetTemplates.IndexOf(assetTemplate));
				}
			}

			foreach (var itemTemplate in itemTemplates)
			{
				if (!itemTypeDatabase.ContainsKey(itemTemplate.ItemId))
				{
					itemTypeDatabase.Add(itemTemplate.ItemId, itemTemplate);
				}
				else
				{
					Debug.LogError("ItemTemplate exist id: " + itemTemplate.ItemId + " at index " +  itemTemplates.IndexOf(itemTemplate));
				}
			}
		}
		
		

		/// <summary>
		/// An unknown id falls through to the error log and defaultTemplate, while an AssetType
		/// other than Asset or Item throws.
		/// </summary>
		public ItemTemplate GetItemTemplate(AssetType assetType, int itemId)
		{
			ValidateDatabase();
			switch (assetType)
			{
				case AssetType.Asset:
					if (assetTypeDatabase.ContainsKey(itemId))
					{
						return assetTypeDatabase[itemId];
					}
					break;
				case AssetType.Item:
					if (itemTypeDatabase.ContainsKey(itemId))
					{
						return itemTypeDatabase[itemId];
					}
					break;
				default:
					throw new NotImplementedException("Missing asset type database: " + assetType);
			}

			Debug.LogError("Missing item database type: " + assetType + " Id: " + itemId);
			return defaultTemplate;
		}

		public ItemTemplate GetItemTemplate(AssetStruct assetStruct)
		{
			return GetItemTemplate(assetStruct.AssetType, assetStruct.AssetId);
		}

		/// <summary>
		/// A template named Gold with Value 500 gives "[Gold] x500". The dictionary indexer throws
		/// KeyNotFoundException for an unknown id instead of falling back to the default.
		/// </summary>
		public string GetItemValueContent(AssetStruct assetStruct)
		{
			ValidateDatabase();
			string nameText = string.Empty;
			switch (assetStruct.AssetType)
			{
				case AssetType.Asset:
					nameText = assetTypeDatabase[assetStruct.AssetId].ItemName;
					break;
				case AssetType.Item:
					nameText = itemTypeDatabase[assetStruct.AssetId].ItemName;
					break;
				default:
					throw new ArgumentOutOfRangeException();
			}

			return string.Format("[{0}] x{1}", nameText, assetStruct.Value);
		}

		/// <summary>
		/// Unknown ids and types count as deprecated, so callers filtering on this drop anything
		/// the database cannot resolve.
		/// </summary>
		public bool IsDeprecatedItem(AssetType type, int itemId)
		{
			ValidateDatabase();
			switch (type)
			{
				case AssetType.Asset:
					if (assetTypeDatabase.ContainsKey(itemId))
					{
						return assetTypeDatabase[itemId].IsDeprecated;
					}
					
					return true;
				case AssetType.Item:
					if (itemTypeDatabase.ContainsKey(itemId))
					{
						return itemTypeDatabase[itemId].IsDeprecated;
					}
					
					return true;
				default:
					return true;
			}
		}
	}

	/// <summary>
	/// One inspector-edited entry; its assetType field does not decide which dictionary it lands
	/// in.
	/// </summary>
	[Serializable]
	public class ItemTemplate
	{
		[SerializeField] private AssetType assetType;
		[SerializeField] private int itemId;
		[SerializeField] private string itemName = string.Empty;
		[SerializeField] private Sprite itemIcon;
		[SerializeField] private string itemDesc = string.Empty;
		[SerializeField] private bool isDeprecated;
		
		public int ItemId => itemId;

		public string ItemName => itemName;

		public Sprite ItemIcon => itemIcon;

		public string ItemDesc => itemDesc;

		public AssetType AssetType => assetType;

		public bool IsDeprecated => isDeprecated;
	}
}
