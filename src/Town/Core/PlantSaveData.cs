/*
 * Save record holding six plant slots, each with a plant id, a seed flag and an integer state.
 */
using UnityEngine;

namespace DRATEREX.Town.Core
{
    public class PlantSaveData : SaveData
    {
        public plantData[] haveSeeds;

        public PlantSaveData(SaveData baseData)
        {
            // Each slot starts zeroed: plantId 0, hasSeed false, plantState 0.
            haveSeeds = new plantData[6];
            UniqueId = baseData.UniqueId;
            DefaultLocationId = baseData.DefaultLocationId;
        }

        public struct plantData
        {
            public int plantId;
            public bool hasSeed;
            public int plantState;
        }
    }
}
