/*
 * Item save record that adds an integer hat type.
 */
using UnityEngine;

namespace DRATEREX.Town.Core {
    public class AnimalHatSaveData : ItemSaveData {
        public int hatType;
        public AnimalHatSaveData(ItemSaveData baseData) : base(baseData) {
            UniqueId = baseData.UniqueId;
            DefaultLocationId = baseData.DefaultLocationId;
            ItemId = baseData.ItemId;
            // LocationId is the one field the base copy constructor leaves out, so without this
            // line it would keep the current location.
            LocationId = baseData.LocationId;
            Position = baseData.Position;
            LocalPosition = baseData.LocalPosition;
            EffectSaveData = baseData.EffectSaveData;
        }
    }
}
