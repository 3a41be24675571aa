/*
 * Holds food configuration in a ScriptableObject asset that is loaded lazily from a resource path.
 * It stores container background and status colors, a list of SVG variants per food type (each
 * with its color and rotation settings), and a table of type pairs that combine into a result
 * type. Combination lookups accept a pair in either order and then read the SVG variants of the
 * result type from the food item list. That means every result type in the combination table needs
 * its own food entry with at least one variant. All static accessors go through Instance.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

namespace DRATEREX.Town.Core
{
	[CreateAssetMenu()]
	public class FoodManager : ScriptableObject
	{
		private const string location = "Managers/FoodManager";

		private static FoodManager instance;

		[Serializable]
		public struct BaseFoodSVG
		{
			public FoodItemTypes foodType;
			public SVGImporter.SVGAsset foodSVG;
		}

		[Serializable]
		public struct BaseFoodSVGData
		{
			/// <summary>
			/// GetCombinedFoodSVG returns -1 here to mean no combination exists, and
			/// ItemConsumable.UpdateVisual tests for that value, so configured variants should not
			/// use -1.
			/// </summary>
			public int id;
			public SVGImporter.SVGAsset foodSVG;
			/// <summary>
			/// Rotation settings for each variant, carried along with the SVG and its color.
			/// </summary>
			public List<ItemRotationConfig> rotationConfig;
			public Color foodColor;
		}

		[SerializeField]
		public Color foodItemContainerBGColor;

		[SerializeField]
		public Color foodItemContainerSelectedBGColor;

		[SerializeField]
		public Color foodItemErrorBGColor;

		[SerializeField]
		public Color foodItemErrorSelectedColor;

		[SerializeField]
		public Color foodItemStatusTextColor;

		[Serializable]
		public struct FoodItemData
		{
			public FoodItemTypes foodType;

			public List<BaseFoodSVGData> foodSVGs;

			public bool isCombination;
		}

		[SerializeField]
		List<FoodItemData> foodItemData = new List<FoodItemData>();

		[Serializable]
		public struct CombinedFoodSVG
		{
			public FoodItemTypes foodType1;
			public FoodItemTypes foodType2;
			public SVGImporter.SVGAsset foodSVG;
		}

		[Serializable]
		public struct FoodCombinationData
		{
			public FoodItemTypes foodType1;
			public FoodItemTypes foodType2;
			public FoodItemTypes resultType;
		}

		[SerializeField]
		List<FoodCombinationData> foodCombinationData = new List<FoodCombinationData>();

		/* Shortcuts */

		public static FoodManager Instance
		{
			get
			{
				if (FoodManager.instance == null) FoodManager.instance = ResourceManager.GetObject<FoodManager>(FoodManager.location);
				return instance;
			}
		}
		/// <summary>
		/// This returns the asset's own list rather than a copy, so edits made by callers change
		/// the loaded configuration.
		/// </summary>
		public static List<FoodItemData> FoodItemDataList
		{
			get { return FoodManager.Instance.foodItemData; }
		}
		public static List<FoodCombinationData> FoodCombinationDataList
		{
			get { return FoodManager.Instance.foodCombinationData; }
		}

		public static FoodItemData GetFoodItemData(FoodItemTypes foodType)
		{
			return Instance.foodItemData.Find(data => data.foodType == foodType);
		}

		public static bool IsFoodCombination(FoodItemTypes foodType1, FoodItemTypes foodType2)
		{
			// The pair matches in either order. For example, an entry listing types A then B
			// matches both (A, B) and (B, A).
			return Instance.foodCombinationData.FindIndex(combination => (combination.foodType1 == foodType1 && combination.foodType2 == foodType2) || (combination.foodType1 == foodType2 && combination.foodType2 == foodType1)) != -1;
		}

		public static BaseFoodSVGData GetCombinedFoodSVG(FoodItemTypes foodType1, FoodItemTypes foodType2)
		{
			// This uses the same order-independent match as IsFoodCombination; the first matching
			// entry wins if the table has duplicates.
			int combinationIndex = Instance.foodCombinationData.FindIndex(combination => (combination.foodType1 == foodType1 && combination.foodType2 == foodType2) || (combination.foodType1 == foodType2 && combination.foodType2 == foodType1));
			if (combinationIndex != -1)
			{
				FoodCombinationData combination = Instance.foodCombinationData[combinationIndex];
				FoodItemTypes comboType = combination.resultType;
				// The variant is indexed directly, so the result type must have a food entry whose
				// foodSVGs list holds at least one item.
				List<BaseFoodSVGData> foodSVGList = Instance.foodItemData.Find(data => data.foodType == comboType).foodSVGs;
				// The integer overload of Random.Range excludes its upper bound, so with three
				// variants the index is 0, 1 or 2.
				return foodSVGList[UnityEngine.Random.Range(0, foodSVGList.Count)];
			}
			// An id of -1 tells callers that no combination exists; the SVG is null and the color
			// is default.
			return new BaseFoodSVGData { id = -1 };
		}

		public static List<BaseFoodSVGData> GetCombinedFoodSVGList(FoodItemTypes foodType1, FoodItemTypes foodType2)
		{
			int combinationIndex = Instance.foodCombinationData.FindIndex(combination => (combination.foodType1 == foodType1 && combination.foodType2 == foodType2) || (combination.foodType1 == foodType2 && combination.foodType2 == foodType1));
			if (combinationIndex != -1)
			{
				FoodItemTypes comboType = Instance.foodCombinationData[combinationIndex].resultType;
				List<BaseFoodSVGData> foodSVGList = Instance.foodItemData.Find(data => data.foodType == comboType).foodSVGs;
				// This is the asset's own list, not a copy.
				return foodSVGList;
			}
			// A fresh empty list is returned when no combination exists, so callers can loop over
			// the result without a null check.
			return new List<BaseFoodSVGData>();
		}
	}
}
