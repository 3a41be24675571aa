/*
 * Attach area with no behaviour of its own; PetResortHotelRoomHang tests for this type.
 */
using DRATEREX.Town.Core;

namespace DRATEREX.Town.Pets
{
	public class PetResortHotelRoomArea : ActionAreaAttach
	{
	}
}
