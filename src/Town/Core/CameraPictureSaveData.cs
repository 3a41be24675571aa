/*
 * Item save record that also carries a picture as raw bytes.
 */
using UnityEngine;

namespace DRATEREX.Town.Core {
    public class CameraPictureSaveData : ItemSaveData {
        /// <summary>
        /// Stays null until set, because the constructor does not fill it.
        /// </summary>
        public byte[] picture;
        public CameraPictureSaveData(ItemSaveData baseData) : base(baseData) {
            UniqueId = baseData.UniqueId;
            DefaultLocationId = baseData.DefaultLocationId;
            ItemId = baseData.ItemId;
            // Copied here because the base constructor skips it.
            LocationId = baseData.LocationId;
            Position = baseData.Position;
            LocalPosition = baseData.LocalPosition;
            EffectSaveData = baseData.EffectSaveData;
        }
    }
}
