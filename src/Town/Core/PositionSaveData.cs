/*
 * Save record that stores a world position and rotation and keeps the source record's id, default
 * location and current location.
 */
using UnityEngine;

namespace DRATEREX.Town.Core
{
    public class PositionSaveData : SaveData
    {
        public PositionData Position;

        public PositionSaveData(SaveData data)
        {
            UniqueId = data.UniqueId;
            DefaultLocationId = data.DefaultLocationId;
            LocationId = data.LocationId;
        }
    }

}
