using DRATEREX.Town.Core;
using SVGImporter;
using UnityEngine;

namespace DRATEREX.Town.Mall
{
	/// <summary>
	/// A packable item with no behaviour beyond ItemPackable.
	/// </summary>
	public class StackingTubeStick : ItemPackable {};
}
