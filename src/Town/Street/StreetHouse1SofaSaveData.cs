/*
 * Save record for a sofa holding its open flag and base unique id.
 */
using DRATEREX.Town.Core;

namespace DRATEREX.Town.Street
{
    public class StreetHouse1SofaSaveData : SaveData
    {
        public bool isOpen;

        public StreetHouse1SofaSaveData(SaveData baseData)
        {
            UniqueId = baseData.UniqueId;
        }

    }
}
