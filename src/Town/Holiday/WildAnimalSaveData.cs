/*
 * Save record for a wild animal that stores its type. Besides the base fields copied by the ski
 * and hockey records, it also copies the default location and the local position.
 */
using DRATEREX.Town.Core;
using UnityEngine;

namespace DRATEREX.Town.Holiday
{
	public class WildAnimalSaveData : ItemSaveData
	{
		public WildAnimalTypes wildAnimalType;
		public WildAnimalSaveData(ItemSaveData baseData) : base(baseData)
		{
			this.UniqueId = baseData.UniqueId;
			this.DefaultLocationId = baseData.DefaultLocationId;
			this.ItemId = baseData.ItemId;
			this.LocationId = baseData.LocationId;
			this.Position = baseData.Position;
			this.LocalPosition = baseData.LocalPosition;
			this.EffectSaveData = baseData.EffectSaveData;
		}
	}
}
