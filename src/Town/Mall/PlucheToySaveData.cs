/*
 * Item save record with a plush toy type; the constructor passes the base record to the base
 * constructor and also copies its id, location and position fields.
 */
using DRATEREX.Town.Core;

namespace DRATEREX.Town.Mall
{
    public class PlucheToySaveData: ItemSaveData
    {
        public PlucheToySaveData(ItemSaveData baseData):base (baseData)
        {
            UniqueId = baseData.UniqueId;
            ItemId   = baseData.ItemId;

            LocationId        = baseData.LocationId;
            DefaultLocationId = baseData.DefaultLocationId;
            Position          = baseData.Position;
        }

        #region Variables

        public PlucheToyType plucheType;

        #endregion
    }
}
