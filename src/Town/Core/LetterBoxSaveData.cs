/*
 * Item save record that adds an integer letter id.
 */
using UnityEngine;

namespace DRATEREX.Town.Core {
    public class LetterBoxSaveData : ItemSaveData {
        public int letterID;
        public LetterBoxSaveData(ItemSaveData baseData) : base(baseData) {
            UniqueId = baseData.UniqueId;
            DefaultLocationId = baseData.DefaultLocationId;
            ItemId = baseData.ItemId;
            // The base copy constructor skips LocationId, so this copy keeps the source's location
            // rather than the current one.
            LocationId = baseData.LocationId;
            Position = baseData.Position;
            LocalPosition = baseData.LocalPosition;
            EffectSaveData = baseData.EffectSaveData;
        }
    }
}
