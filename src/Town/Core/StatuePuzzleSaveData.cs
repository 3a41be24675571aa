/*
 * Save record holding a first-completion flag for the statue puzzle, copying the id, default
 * location and current location.
 */
using DRATEREX.Town.Core;

namespace DRATEREX.Town.Core
{
    public class StatuePuzzleSaveData : SaveData
    {
        /// <summary>
        /// 波塞冬石像解谜是否第一次完成
        /// </summary>
        public bool IsFirstlyFinish;

        public StatuePuzzleSaveData(SaveData baseData)
        {
            UniqueId = baseData.UniqueId;
            DefaultLocationId = baseData.DefaultLocationId;
            LocationId = baseData.LocationId;
        }
    }
}
