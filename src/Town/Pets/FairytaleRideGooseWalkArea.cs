/*
 * Adds nothing to ActionAreaAttach; it gives the goose walk area its own component type.
 */
using DRATEREX.Town.Core;

namespace DRATEREX.Town.Pets
{
	public class FairytaleRideGooseWalkArea : ActionAreaAttach
	{
		
	}
}
