/*
 * Lotus leaf that, after the base visual update, places its slot attach point at 30% of the sprite
 * height.
 */
using DRATEREX.Town.Core;
using UnityEngine;
using SVGImporter;
namespace DRATEREX.Town.Holiday
{
	public class HolidayDesertTempleLotusLeaf : HolidayDesertTempleLotus
	{
		[SerializeField]
		private Transform slotAttachPoint;

		protected override void UpdateVisual()
		{
			base.UpdateVisual();

			// Repeats the base range check, since the base returns early without telling the
			// caller.
			if (svgList.Count <= index)
			{
				return;
			}
			// Example: a sprite 2 units tall puts the attach point at y 0.6.
			slotAttachPoint.localPosition = new Vector3(0f, svgRender.vectorGraphics.bounds.size.y * 0.3f, 0f);
		}
	}
}
