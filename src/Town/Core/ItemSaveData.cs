/*
 * Base save record for items, adding to SaveData an item id, world and parent-relative placement,
 * effect data and a season.
 */
using UnityEngine;

namespace DRATEREX.Town.Core
{
    public class ItemSaveData : SaveData
    {
        public int ItemId;
        public PositionData Position;
        public LocalPositionData LocalPosition;
        public EffectSaveData EffectSaveData;
        public TownSeason ItemSeason;

        /// <summary>
        /// Chosen when the argument's static type is ItemSaveData. It copies every item field
        /// except LocationId, which keeps the current location.
        /// </summary>
        public ItemSaveData(ItemSaveData itemData)
        {
            // Must run before LocalPosition is copied, because SetBaseData clears LocalPosition.
            SetBaseData(itemData);
            ItemId = itemData.ItemId;
            Position = itemData.Position;
            LocalPosition = itemData.LocalPosition;
            EffectSaveData = itemData.EffectSaveData;
            ItemSeason = itemData.ItemSeason;
        }

        public ItemSaveData(SaveData baseData)
        {
            SetBaseData(baseData);
        }

        /// <summary>
        /// Game name for where the item is now, unlike NativeGame, which uses DefaultLocationId.
        /// </summary>
        public string CurrentGame
        {
            get
            {
                return ItemTypeHelper.GetGameName(LocationId);
            }
        }

        private void SetBaseData(SaveData baseData)
        {
            UniqueId = baseData.UniqueId;
            DefaultLocationId = baseData.DefaultLocationId;
            LocalPosition = null;
        }
    }
}
