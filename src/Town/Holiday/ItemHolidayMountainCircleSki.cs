/*
 * Circle ski that inherits all its behaviour from the rectangle ski; CircleSkiSlotArea tells it
 * apart by type.
 */
using DRATEREX.Town.Core;
using UnityEngine;
namespace DRATEREX.Town.Holiday
{
	public class ItemHolidayMountainCircleSki : ItemHolidayMountainRectangleSki
	{
	}
}
