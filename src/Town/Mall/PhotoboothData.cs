/*
 * Save record for a photobooth that copies the id fields of a base record and adds an index.
 */
using DRATEREX.Town.Core;

namespace DRATEREX.Town.Mall
{
    public class PhotoboothData : SaveData
    {
        public PhotoboothData(SaveData baseData)
        {
            UniqueId = baseData.UniqueId;
            DefaultLocationId = baseData.DefaultLocationId;
        }
        public int index;
    }
}
