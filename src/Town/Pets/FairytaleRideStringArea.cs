/*
 * Adds nothing to ActionAreaAttachSlot; it gives the string area its own component type.
 */
using DRATEREX.Town.Mall;
using DRATEREX.Town.Core;

namespace DRATEREX.Town.Pets
{
	public class FairytaleRideStringArea : ActionAreaAttachSlot
	{
		
	}
}
