/*
 * Save data for a fork item that adds its forkType to the item save fields. The constructor copies
 * the base record's unique id, item id, location ids and position onto the new object.
 */
using UnityEngine;

namespace DRATEREX.Town.Street
{
    using Core;

    public class StreetHouse1ForkSaveData : ItemSaveData
    {
        public StreetHouse1Fork.ForkType forkType;

        public StreetHouse1ForkSaveData(ItemSaveData baseData) : base(baseData)
        {
            this.UniqueId = baseData.UniqueId;
            this.ItemId = baseData.ItemId;
            this.LocationId = baseData.LocationId;
            this.DefaultLocationId = baseData.DefaultLocationId;
            this.Position = baseData.Position;
        }
    }
}
