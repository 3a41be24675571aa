/*
 * Reports an SVGRenderer's sorting position to the raycast system, so hits on SVG art can be
 * ordered like other renderers.
 */
using ZenvoRix;
using SVGImporter;
using UnityEngine;

namespace DRATEREX.Town.Street
{
	public class SVGSortingProxy : MonoBehaviour, IDPRaycastReceiverSortingProxy
	{
		[SerializeField]
		private SVGRenderer svgRenderer;
		/// <summary>
		/// Converts the layer ID into the layer's value, which is its place in the sorting-layer
		/// order.
		/// </summary>
		public int GetSortingLayerValue ()
		{
			return SortingLayer.GetLayerValueFromID(svgRenderer.sortingLayerID);
		}
		
		public int GetOrderInLayer ()
		{
			return svgRenderer.sortingOrder;
		}
	}
}
