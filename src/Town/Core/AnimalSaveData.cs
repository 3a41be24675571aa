/*
 * Extends an item's save record with animal appearance, dock position, usage and visibility flags,
 * starting from the shared fields of an existing ItemSaveData.
 */
using UnityEngine;

namespace DRATEREX.Town.Core
{
	public class AnimalSaveData : ItemSaveData 
	{
		public AnimalType animalType;
		public AnimalHairType hairType;
		public AnimalHairColorType hairColorType;
		public AnimalCostumeType costumeType;
		public int lastDockPosition; // -1 if animal is NOT on dock
		public int usage;
		public bool IsSecretAnimal;
		public bool IsHidden;

        public int orignalDefaultLocation;

		public bool HaveMud = false;

		/// <summary>
		/// Copies only the base item fields, so lastDockPosition starts at 0 rather than -1, and an
		/// animal that is off the dock needs it set to -1 explicitly.
		/// </summary>
		public AnimalSaveData(ItemSaveData baseData): base(baseData)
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
