/*
 * Looks up the sorting layer value and order for a world position and applies them to the given
 * sorting proxy.
 */
using UnityEngine;

namespace DRATEREX.Town.Core
{
	public class ObjectSorter
	{
		public static void SortInArea(ISortingProxy sortingProxy, Vector2 targetPosition)
		{
			SortedRendererCoordinates sortingInArea = SortedRendererCalculator.GetSortingCoordinatesInLocation(targetPosition);
			sortingProxy.SetSortingLayerValueAndOrder(sortingInArea.sortingLayerValue, sortingInArea.sortingOrder);
		}
	}
}
