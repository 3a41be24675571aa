/*
 * Save record for a radio holding its on flag and base unique id.
 */
using DRATEREX.Town.Core;

namespace DRATEREX.Town.Street
{
    public class RadioSaveData : SaveData
    {
        public bool isOn;

        public RadioSaveData(SaveData baseData) 
        {
            UniqueId = baseData.UniqueId;
        }
    }
}
