/*
 * Save record that adds a diamond ring type to the base item fields. Its constructor copies
 * identity, location, world and local position, and effect data from the given base record.
 */
using DRATEREX.Town.Core;

namespace DRATEREX.Town.Street
{
    public class DiamondRingSaveData : ItemSaveData
    {
        public DiamondRingType diamondRingType;

        public DiamondRingSaveData(ItemSaveData baseData) : base(baseData)
        {
            UniqueId = baseData.UniqueId;
            DefaultLocationId = baseData.DefaultLocationId;
            ItemId = baseData.ItemId;
            LocationId = baseData.LocationId;
            Position = baseData.Position;
            LocalPosition = baseData.LocalPosition;
            EffectSaveData = baseData.EffectSaveData;
        }
    }
}
