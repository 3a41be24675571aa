/*
 * Adds no behaviour beyond the base draggable item.
 */
using DRATEREX.Town.Core;
using UnityEngine;
using SVGImporter;

namespace DRATEREX.Town.Holiday
{
	public class BeachSandCastlesItem : ItemDraggable
	{
	}
}
