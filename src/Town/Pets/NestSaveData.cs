/*
 * Saved nest state, an egg count and a time stamp, with the unique id and default location copied
 * from the base data.
 */
using DRATEREX.Town.Core;

namespace DRATEREX.Town.Pets
{
	public class NestSaveData : SaveData
	{
		public int EggCount;
		public float TimeStamp;

		public NestSaveData(SaveData baseData)
		{
			UniqueId = baseData.UniqueId;
			DefaultLocationId = baseData.DefaultLocationId;
		}
	}
}
