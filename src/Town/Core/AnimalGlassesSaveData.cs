/*
 * Holds the save record for an item with a glass type. It starts from the shared item fields of an
 * existing ItemSaveData.
 */
using UnityEngine;
using DRATEREX.Town.Core;

namespace DRATEREX.Town.Core
{
	public class AnimalGlassesSaveData : ItemSaveData 
	{
		public int glassType;

		/// <summary>
		/// Passes baseData to the base constructor and then assigns each shared field from it, so
		/// glassType keeps its default of 0 until it is set.
		/// </summary>
		public AnimalGlassesSaveData(ItemSaveData baseData): base(baseData)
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
