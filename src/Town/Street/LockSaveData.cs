/*
 * Save record for a lockable item: the base item fields plus an unlocked flag. Its constructor
 * copies identity, location, world and local position, and effect data.
 */
using DRATEREX.Town.Core;

namespace DRATEREX.Town.Street
{
    public class LockSaveData : ItemSaveData
    {
        public bool isUnlocked;

        public LockSaveData(ItemSaveData baseData) : base(baseData)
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
