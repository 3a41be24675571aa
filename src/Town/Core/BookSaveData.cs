/*
 * Item save record that adds a book type.
 */
using UnityEngine;

namespace DRATEREX.Town.Core {
    public class BookSaveData : ItemSaveData {
        public BookItemTypes bookType;
        public BookSaveData(ItemSaveData baseData) : base(baseData) {
            UniqueId = baseData.UniqueId;
            DefaultLocationId = baseData.DefaultLocationId;
            ItemId = baseData.ItemId;
            // The base copy constructor skips LocationId, so this copy keeps the source's location
            // instead of the current one.
            LocationId = baseData.LocationId;
            Position = baseData.Position;
            LocalPosition = baseData.LocalPosition;
            EffectSaveData = baseData.EffectSaveData;
        }
    }
}
