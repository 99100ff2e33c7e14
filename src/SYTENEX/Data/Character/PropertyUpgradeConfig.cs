/*
 * Prices stat upgrades from a starting cost per resource that grows in five-level tiers. Each
 * public cost method copies the matching start AssetStruct and derives the tier count from the max
 * level with GetRaiseCount. It then compounds the start value that many times through
 * GetRequireAssetValue, with the flat raise and multiplier for that resource. Level arguments
 * other than the max level do not enter any calculation. OnValidate reruns the same formulas over
 * every tier up to the Test maxPropLevel to fill the read-out totals.
 */
using System;
using UnityEngine;

namespace SYTENEX.Data.Character
{
	public class PropertyUpgradeConfig : ScriptableObject
	{
		[Header("Chaos")]
		[SerializeField] private AssetStruct startChaosMat;
		
		[Space(10)]
		[Header("Attack")] 
		[SerializeField] private AssetStruct startAttackMat;
		[Header("Defense")] 
		[SerializeField] private AssetStruct startDefenseMat;
		[Header("HP")] 
		[SerializeField] private AssetStruct startHPMat;
		[Header("CritRate Point")] 
		[SerializeField] private AssetStruct startCritRateMat;
		[Header("CritDamage Point")] 
		[SerializeField] private AssetStruct startCritDmgMat;
		[Header("Dodge")] 
		[SerializeField] private AssetStruct startDodgeMat;
		/// <summary>
		/// Inspector read-outs that OnValidate overwrites with the summed cost over all tiers;
		/// edits made by hand do not last.
		/// </summary>
		[SerializeField] private int chaosMatAtMaxLevel;
		[SerializeField] private int attackMatAtMaxLevel;
		[SerializeField] private int defenseMatAtMaxLevel;
		[SerializeField] private int hpMatAtMaxLevel;
		[SerializeField] private int critRateMatAtMaxLevel;
		[SerializeField] private int critDamageMatAtMaxLevel;
		[SerializeField] private int dodgeMatAtMaxLevel;

		/// <summary>
		/// Flat amount added to each stat's cost at every tier, before the multiplier.
		/// </summary>
		[SerializeField] private int raiseChaos = 1;
		[SerializeField] private int raiseAttackMat = 5;
		[SerializeField] private int raiseDefenseMat = 2;
		[SerializeField] private int raiseHPMat = 10;
		[SerializeField] private int raiseCritRateMat = 5;
		[SerializeField] private int raiseCritDmgMat = 5;
		[SerializeField] private int raiseDodgeMat = 2;

		/// <summary>
		/// Applied to stat material costs after the flat raise at each tier; the product is
		/// truncated to an int each round.
		/// </summary>
		[SerializeField]
		[Header("Raise Material Multiplier")]
		private float raiseMatMul = 1.1f;
		
		[SerializeField] private float raiseChaosMul = 1.1f;
		
		[Space(20)]
		[Header("Coin Require")]
		
		[SerializeField] private AssetStruct startCoinRequire;
		
		[SerializeField] private int raiseCoinRequire = 100;
		[SerializeField] private float raiseCoinMul = 1.1f;
		
		[Header("Gem Require")]
		
		[SerializeField] private AssetStruct startGemRequire;
		[SerializeField] private int raiseGemRequire = 1;
		[SerializeField] private float raiseGemMul = 1.1f;
		[SerializeField] private int coinAtMaxLevel;
		[SerializeField] private int gemAtMaxLevel;

		/// <summary>
		/// Drives only the editor totals in OnValidate; callers pass their own max level to the
		/// cost methods.
		/// </summary>
		[Space(20)]
		[Header("Test")]
		[SerializeField]
		[Range(5, 200)]
		private int maxPropLevel = 5;

		/// <summary>
		/// AssetStruct is a reference type, so a new one is built before writing Value to keep the
		/// serialized start cost unchanged. propLevel is not used; the cost depends only on
		/// maxPropLevel.
		/// </summary>
		public AssetStruct GetMaterialNeed(BaseStatProperty property, int propLevel, int maxPropLevel)
		{
			var baseMat = GetMaterialAssetStruct(property);
			AssetStruct assetStruct = new AssetStruct(baseMat.AssetType, baseMat.AssetId, baseMat.Value);

			int startVal = baseMat.Value;
			int raiseMat = GetRaiseMat(property);

			int raiseCount = GetRaiseCount(maxPropLevel);

			int materialRequire = GetRequireAssetValue(startVal, raiseCount, raiseMat, raiseMatMul);
			
			assetStruct.Value = materialRequire;

			return assetStruct;
		}

		/// <summary>
		/// Same scheme for the chaos material, with raiseChaos and its own multiplier
		/// raiseChaosMul.
		/// </summary>
		public AssetStruct GetChaosMaterialNeed(int propLevel, int maxPropLevel)
		{
			AssetStruct assetStruct = new AssetStruct(startChaosMat.AssetType, startChaosMat.AssetId, startChaosMat.Value);
			int raiseCount = GetRaiseCount(maxPropLevel);

			int chaosMatRequire = GetRequireAssetValue(startChaosMat.Value, raiseCount, raiseChaos, raiseChaosMul);
			assetStruct.Value = chaosMatRequire;
			
			return assetStruct;
		}

		/// <summary>
		/// Only the type and id of startChaosMat are used, to read the player's current stock.
		/// </summary>
		public int ChaosOwned()
		{
			return DataManager.Instance.PlayerResourceManager.GetAsset(startChaosMat.AssetType, startChaosMat.AssetId);
		}

		/// <summary>
		/// Uses each start cost's type and id to read the player's stock of that stat's material;
		/// an unknown property throws.
		/// </summary>
		public int MatertialOwned(BaseStatProperty property)
		{
			switch (property)
			{
				case BaseStatProperty.Attack:
					return DataManager.Instance.PlayerResourceManager.GetAsset(startAttackMat.AssetType,
						startAttackMat.AssetId);
				case BaseStatProperty.Defense:
					return DataManager.Instance.PlayerResourceManager.GetAsset(startDefenseMat.AssetType,
						startDefenseMat.AssetId);
				case BaseStatProperty.HP:
					return DataManager.Instance.PlayerResourceManager.GetAsset(startHPMat.AssetType,
						startHPMat.AssetId);
				case BaseStatProperty.CritRate:
					return DataManager.Instance.PlayerResourceManager.GetAsset(startCritRateMat.AssetType,
						startCritRateMat.AssetId);
				case BaseStatProperty.CritDamage:
					return DataManager.Instance.PlayerResourceManager.GetAsset(startCritDmgMat.AssetType,
						startCritDmgMat.AssetId);
				case BaseStatProperty.Dodge:
					return DataManager.Instance.PlayerResourceManager.GetAsset(startDodgeMat.AssetType,
						startDodgeMat.AssetId);
				default:
					throw new ArgumentOutOfRangeException(nameof(property), property, null);
			}
		}

		public AssetStruct GetMaterialAssetStruct(BaseStatProperty property)
		{
			switch (property)
			{
				case BaseStatProperty.Attack:
					return startAttackMat;
				case BaseStatProperty.Defense:
					return startDefenseMat;
				case BaseStatProperty.HP:
					return startHPMat;
				case BaseStatProperty.CritRate:
					return startCritRateMat;
				case BaseStatProperty.CritDamage:
					return startCritDmgMat;
				case BaseStatProperty.Dodge:
					return startDodgeMat;
				default:
					throw new NotImplementedException("Missing property " + property);
			}
		}

		private int GetRaiseMat(BaseStatProperty property)
		{
			switch (property)
			{
				case BaseStatProperty.Attack:
					return raiseAttackMat;
				case BaseStatProperty.Defense:
					return raiseDefenseMat;
				case BaseStatProperty.HP:
					return raiseHPMat;
				case BaseStatProperty.CritRate:
					return raiseCritRateMat;
				case BaseStatProperty.CritDamage:
					return raiseCritDmgMat;
				case BaseStatProperty.Dodge:
					return raiseDodgeMat;
				default:
					throw new NotImplementedException("Missing property " + property);
			}
		}

		/// <summary>
		/// property and currentLevel are not used, so every stat pays the same coin cost at a given
		/// max level.
		/// </summary>
		public AssetStruct GetAssetUpgradeRequire(BaseStatProperty property, int currentLevel, int maxLevel)
		{
			int startValue = startCoinRequire.Value;
			
			AssetStruct assetStruct = new AssetStruct(startCoinRequire.AssetType, startCoinRequire.AssetId, startValue);

			int raiseCount = GetRaiseCount(maxLevel);
			int coinRequire = GetRequireAssetValue(startValue, raiseCount, raiseCoinRequire, raiseCoinMul);
			assetStruct.Value = coinRequire;
			
			return assetStruct;
		}

		/// <summary>
		/// Gem cost grows from startGemRequire with raiseGemRequire and raiseGemMul.
		/// </summary>
		public AssetStruct GetAssetRaiseMaxLevelRequire(int maxLevel)
		{
			int raiseCount = GetRaiseCount(maxLevel);
			int startValue = startGemRequire.Value;
			AssetStruct assetStruct = new AssetStruct(startGemRequire.AssetType, startGemRequire.AssetId, startValue);

			int gemRequire = GetRequireAssetValue(startValue, raiseCount, raiseGemRequire, raiseGemMul);

			assetStruct.Value = gemRequire;
			return assetStruct;
		}

		/// <summary>
		/// Tiers above the first: 5 gives 0, 10 gives 1, 25 gives 4, and 14 counts like 10 because
		/// integer division drops the remainder. Below 5 the result is -1, which
		/// GetRequireAssetValue's loop treats as no rounds, returning the start value.
		/// </summary>
		private int GetRaiseCount(int maxPropLevel)
		{
			return maxPropLevel / 5 - 1;
		}

		/// <summary>
		/// Each round adds the flat raise, then multiplies and truncates. Example: start 10, raise
		/// 5, multiplier 1.1, two rounds: 15 * 1.1 = 16.5 gives 16, then 21 * 1.1 = 23.1 gives 23.
		/// </summary>
		private int GetRequireAssetValue(int startValue, int raiseCount, int raiseValue, float raiseMul)
		{
			int requireValue = startValue;

			for (int i = 0; i < raiseCount; i++)
			{
				requireValue += raiseValue;
				requireValue = (int) (requireValue * raiseMul);
			}
			
			
			return requireValue;
		}

		/// <summary>
		/// Unity calls this in the editor when the asset loads or an inspector value changes; the
		/// totals are zeroed first so repeated calls do not keep adding.
		/// </summary>
		private void OnValidate()
		{
			int maxLevelCount = maxPropLevel / 5;
			chaosMatAtMaxLevel = 0;
			attackMatAtMaxLevel = 0;
			defenseMatAtMaxLevel = 0;
			hpMatAtMaxLevel = 0;
			critDamageMatAtMaxLevel = 0;
			critRateMatAtMaxLevel = 0;
			dodgeMatAtMaxLevel = 0;
			// One pass per five-level tier, adding that tier's cost five times. With maxPropLevel
			// 10 and an attack start of 10, raise 5, multiplier 1.1: tier one adds 5 * 10 and tier
			// two adds 5 * 16, so attackMatAtMaxLevel is 130.
			for (int i = 0; i < maxLevelCount; i++)
			{
				int chaosReduire = 0;
				for (int j = 0; j < 5; j++)
				{
					int lvl = (i + 1) * 5;
					chaosReduire += GetChaosMaterialNeed(j, lvl).Value;
					attackMatAtMaxLevel += GetMaterialNeed(BaseStatProperty.Attack, j, lvl).Value;
					defenseMatAtMaxLevel += GetMaterialNeed(BaseStatProperty.Defense, j, lvl).Value;
					hpMatAtMaxLevel += GetMaterialNeed(BaseStatProperty.HP, j, lvl).Value;
					critRateMatAtMaxLevel += GetMaterialNeed(BaseStatProperty.CritRate, j, lvl).Value;
					critDamageMatAtMaxLevel += GetMaterialNeed(BaseStatProperty.CritDamage, j, lvl).Value;
					dodgeMatAtMaxLevel += GetMaterialNeed(BaseStatProperty.Dodge, j, lvl).Value;
				}

				// Only the chaos sum is scaled by 6 before being added; the material totals are
				// not.
				chaosReduire *= 6;

				chaosMatAtMaxLevel += chaosReduire;
			}
		}
	}
}
