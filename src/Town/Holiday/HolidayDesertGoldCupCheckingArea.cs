/*
 * Attach area whose ChangeColor sets the tint of its water renderer.
 */
using DRATEREX.Town.Core;
using UnityEngine;
using SVGImporter;

namespace DRATEREX.Town.Holiday
{
	public class HolidayDesertGoldCupCheckingArea : ActionAreaAttach
	{
		[SerializeField]
		private SVGRenderer water;

		public void ChangeColor(Color color)
		{
			water.color = color;
		}
	}
}
