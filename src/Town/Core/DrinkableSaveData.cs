/*
 * Item save record for a drink that stores whether it is empty, its liquid color and a special
 * effect type.
 */
using UnityEngine;

namespace DRATEREX.Town.Core {
    public class DrinkableSaveData : ItemSaveData {
        public bool isEmpty;
        public Color liquidColor;

        /// <summary>
        /// Stays None unless assigned, because no constructor sets it.
        /// </summary>
        public DrinkSpecialEffectType DrinkEffectType = DrinkSpecialEffectType.None;

        public DrinkableSaveData(ItemSaveData baseData) : base(baseData) {
            UniqueId = baseData.UniqueId;
            DefaultLocationId = baseData.DefaultLocationId;
            ItemId = baseData.ItemId;
            // The base copy constructor skips LocationId, so this copy keeps the source's
            // location.
            LocationId = baseData.LocationId;
            Position = baseData.Position;
            LocalPosition = baseData.LocalPosition;
            EffectSaveData = baseData.EffectSaveData;
        }
    }
}
