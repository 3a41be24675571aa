/*
 * Holds a renderer's sorting layer value and its order in layer as a pair of integers.
 */
namespace DRATEREX.Town.Core
{
public struct SortedRendererCoordinates
{
	public int sortingLayerValue;

	public int sortingOrder;

	public SortedRendererCoordinates(int sortingLayerValue, int sortingOrder)
	{
		this.sortingLayerValue = sortingLayerValue;
		this.sortingOrder = sortingOrder;
	}
}
}
