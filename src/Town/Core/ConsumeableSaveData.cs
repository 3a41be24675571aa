/*
 * Item save record that adds a food type and an integer foodSVGIndex.
 */
using UnityEngine;

namespace DRATEREX.Town.Core {
    public class ConsumeableSaveData : ItemSaveData {
        public FoodItemTypes foodType;
        public int foodSVGIndex;
        public ConsumeableSaveData(ItemSaveData baseData) : base(baseData) {
            UniqueId = baseData.UniqueId;
            DefaultLocationId = baseData.DefaultLocationId;
            ItemId = baseData.ItemId;
            // The base copy constructor skips LocationId, so this keeps the source's location
            // rather than the current one.
            LocationId = baseData.LocationId;
            Position = baseData.Position;
            LocalPosition = baseData.LocalPosition;
            EffectSaveData = baseData.EffectSaveData;
        }
    }
}
