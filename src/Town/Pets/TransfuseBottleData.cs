/*
 * Saved state with a position index, plus the unique id, default location and current location
 * copied from the base data.
 */
using DRATEREX.Town.Core;

namespace DRATEREX.Town.Pets
{
	public class TransfuseBottleData : SaveData
	{
		public int positionIndex;

		public TransfuseBottleData(SaveData data)
		{
			UniqueId = data.UniqueId;
			DefaultLocationId = data.DefaultLocationId;
			LocationId = data.LocationId;
		}
	}
}
