/*
 * Maps a world position to a sorting layer and an order within that layer, using its height on the
 * camera's floor view. The height picks one of five Range_ layers in bands of 0.2. The remainder
 * within the band picks one of up to 467 levels, spaced 70 orders apart. Intermediate results pass
 * through shared static fields.
 */
using UnityEngine;

namespace DRATEREX.Town.Core
{
	public class SortedRendererCalculator : MonoBehaviour
	{
		private static SortedRendererCoordinates coordinates;
		private static float verticalViewPosition;
		private static float verticalFactor;
		private static int sortingLayerRangeIndex;
		private static string sortingLayerRangeSuffix;
		private static string sortingLayerRangeName;
		private const float sortingLayerRangeDimension = 0.2f;

		private static int sortingOrderLevel;
		private static int sortingOrder;

		public static SortedRendererCoordinates GetSortingCoordinatesInLocation(Vector2 position)
		{
			verticalViewPosition = LocalSceneManager.Instance.CameraController.WorldToClosestFloorportPoint(position).y;
			coordinates.sortingLayerValue = GetSortingLayerValue(verticalViewPosition);
			coordinates.sortingOrder = GetSortingOrder(verticalViewPosition);

			return coordinates;
		}

		private static int GetSortingLayerValue(float position)
		{
			// Position 0.55 gives a factor of 2.25, index 2 and the name Range_02. Positions of 1
			// or above give index 0.
			verticalFactor = (1 - position) * 5;
			sortingLayerRangeIndex = Mathf.Clamp(Mathf.FloorToInt(verticalFactor), 0, 4);

			// The index is at most 4, so it always gets a leading zero.
			sortingLayerRangeSuffix = sortingLayerRangeIndex < 10 ? "0" : string.Empty;
			sortingLayerRangeSuffix += sortingLayerRangeIndex.ToString();
			sortingLayerRangeName = SortedRendererStaticValues.SortingLayerRangePrefix + sortingLayerRangeSuffix;

			return SortingLayer.GetLayerValueFromName(sortingLayerRangeName);
		}

		private static int GetSortingOrder(float position)
		{
			position %= sortingLayerRangeDimension;
			// 0.55 % 0.2 is about 0.15, which gives (1 - 0.75) * 466 = 116.5, level 116 and order
			// 8120. A remainder of 0 gives level 466.
			sortingOrderLevel = (int)Mathf.Floor((1 - position / sortingLayerRangeDimension) * SortedRendererStaticValues.SortingOrderLevelCount);
			sortingOrderLevel = Mathf.Clamp(sortingOrderLevel, 0, SortedRendererStaticValues.SortingOrderLevelCount);
			sortingOrder = sortingOrderLevel * SortedRendererStaticValues.SortingOrderDistancePerLevel;

			return sortingOrder;
		}

		/// <summary>
		/// Converts the min and max corners separately and returns the absolute difference of their
		/// orders. Both ends use only their remainder within a 0.2 band, so how many bands apart
		/// they lie is ignored.
		/// </summary>
		public static int GetAreaSortingOrderRange(Bounds areabounds)
		{
			var minpoint = LocalSceneManager.Instance.CameraController.WorldToClosestFloorportPoint(areabounds.min);
			var upperbound = minpoint.y;
			var lowerpoint = LocalSceneManager.Instance.CameraController.WorldToClosestFloorportPoint(areabounds.max);
			var lowerbound = lowerpoint.y;
			var lower = GetSortingOrder(lowerbound);
			var top = GetSortingOrder(upperbound);

			return Mathf.Abs(top - lower);
		}
	}
}
