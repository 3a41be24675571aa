/*
 * Save record keeping an isFirstCut flag along with the id and default location copied from the
 * source.
 */
using DRATEREX.Town.Core;
using UnityEngine;

namespace DRATEREX.Town.Core
{
    public class BeanstalkSaveData : SaveData
    {
        public bool isFirstCut;

        public BeanstalkSaveData(SaveData baseData)
        {

            UniqueId = baseData.UniqueId;
            DefaultLocationId = baseData.DefaultLocationId;

        }
    }
}
