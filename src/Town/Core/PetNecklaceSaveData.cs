/*
 * Holds the save record for an item with a necklace type, seeded from the shared fields of an
 * existing ItemSaveData.
 */
using UnityEngine;
using DRATEREX.Town.Core;

namespace DRATEREX.Town.Core
{
	public class PetNecklaceSaveData : ItemSaveData 
	{
		/// <summary>
		/// Stays 0 until it is set, because the constructor copies only the base item fields.
		/// </summary>
		public int necklaceType;

		public PetNecklaceSaveData(ItemSaveData baseData): base(baseData)
		{
			//Can make if check for super other constructor
			UniqueId = baseData.UniqueId;
			DefaultLocationId = baseData.DefaultLocationId;
			ItemId  = baseData.ItemId;
			LocationId  = baseData.LocationId;
			Position  = baseData.Position;
			LocalPosition  = baseData.LocalPosition;
			EffectSaveData = baseData.EffectSaveData;
		}
	}
}
