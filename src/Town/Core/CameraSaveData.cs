/*
 * Two save records: one holds a camera's world position and floor index, the other a dock's world
 * position.
 */
using UnityEngine;

namespace DRATEREX.Town.Core
{
    public class CameraSaveData : SaveData
    {
        public Vector3 Position;
        public int FloorIndex;
        public CameraSaveData(SaveData baseData)
        {
            // LocationId is not copied, so it keeps the current location set by SaveData's
            // constructor.
            UniqueId = baseData.UniqueId;
            DefaultLocationId = baseData.DefaultLocationId;
        }
    }

    public class DockData: SaveData    {
        public Vector3 Position;
        public DockData(SaveData baseData)
        {
            UniqueId = baseData.UniqueId;
            DefaultLocationId = baseData.DefaultLocationId;
        }
    }

}
