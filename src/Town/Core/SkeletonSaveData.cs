/*
 * Save record holding a skeleton's placement, costume type and four limb rotations.
 */
using UnityEngine;

namespace DRATEREX.Town.Core
{
    public class SkeletonSaveData : SaveData
    {
        public PositionData Position;
        public LocalPositionData LocalPosition;
        public AnimalCostumeType costumeType;

        public Quaternion RightArmRotation;
        public Quaternion LeftArmRotation;
        public Quaternion RightLegRotation;
        public Quaternion LeftLegRotation;

        public SkeletonSaveData(ItemSaveData itemData)
        {
            SetBaseData(itemData);
            Position = itemData.Position;
            LocalPosition = itemData.LocalPosition;
            // This replaces the value just copied, so LocalPosition always ends null on this path
            // and only Position carries over.
            LocalPosition = null;
        }

        public SkeletonSaveData(SaveData baseData)
        {
            SetBaseData(baseData);
        }

        /// <summary>
        /// Copies only the id and default location; LocationId keeps the current location from
        /// SaveData's constructor.
        /// </summary>
        private void SetBaseData(SaveData baseData)
        {
            UniqueId = baseData.UniqueId;
            DefaultLocationId = baseData.DefaultLocationId;
        }
    }
}
