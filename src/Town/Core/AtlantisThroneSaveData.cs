/*
 * Save record holding a throne type, copying only the id and default location from the source
 * record.
 */
using DRATEREX.Town.Core;

namespace DRATEREX.Town.Core
{
    public class AtlantisThroneSaveData : SaveData
    {
        /// <summary>
        /// 王座的类别
        /// </summary>
        public ThroneTypeEnum ThroneType;

        public AtlantisThroneSaveData(SaveData baseData)
        {
            UniqueId = baseData.UniqueId;
            DefaultLocationId = baseData.DefaultLocationId;
        }
    }
}
