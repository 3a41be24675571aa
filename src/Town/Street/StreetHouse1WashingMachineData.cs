/*
 * Save record for a washing machine: an open flag, a string-to-float map and the base unique id.
 * The constructor leaves the map unset.
 */
using DRATEREX.Town.Core;
using System.Collections.Generic;

namespace DRATEREX.Town.Street
{
    public class StreetHouse1WashingMachineData : SaveData
    {
        public bool isOpen;
        public Dictionary<string, float> washedItemDic;

        public StreetHouse1WashingMachineData(SaveData baseData)
        {
            UniqueId = baseData.UniqueId;
        }
    }
}
