/*
 * Save record for a toilet that copies the id fields of a base record and adds an open flag.
 */
using DRATEREX.Town.Core;

namespace DRATEREX.Town.Mall
{
    public class ToiletSaveData : SaveData
    {
        public ToiletSaveData(SaveData baseData)
        {
            UniqueId = baseData.UniqueId;
            DefaultLocationId = baseData.DefaultLocationId;
        }

        #region Variables

        public bool isOpen;
        #endregion
    }
}
