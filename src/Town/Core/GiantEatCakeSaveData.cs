/*
 * Save record keeping an isFirstEatCake flag along with the id and default location copied from
 * the source record.
 */
using DRATEREX.Town.Core;
using UnityEngine;

namespace DRATEREX.Town.Core
{
    public class GiantEatCakeSaveData : SaveData
    {
        public bool isFirstEatCake;

        public GiantEatCakeSaveData(SaveData baseData)
        {

            UniqueId = baseData.UniqueId;
            DefaultLocationId = baseData.DefaultLocationId;

        }
    }
}
