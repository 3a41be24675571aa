/*
 * Item save record that adds a hair color type for a spray.
 */
using UnityEngine;

namespace DRATEREX.Town.Core {
    public class HairSpraySaveData : ItemSaveData {
        public AnimalHairColorType sprayColor;
        public HairSpraySaveData(ItemSaveData baseData) : base(baseData) {
            UniqueId = baseData.UniqueId;
            DefaultLocationId = baseData.DefaultLocationId;
            ItemId = baseData.ItemId;
            // The base copy constructor skips LocationId, so without this line the record would
            // keep the current location.
            LocationId = baseData.LocationId;
            Position = baseData.Position;
            LocalPosition = baseData.LocalPosition;
            EffectSaveData = baseData.EffectSaveData;
        }
    }
}
