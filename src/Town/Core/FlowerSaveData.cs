/*
 * Item save record that adds a flower type on top of the base item fields.
 */
using UnityEngine;

namespace DRATEREX.Town.Core
{
    public class FlowerSaveData : ItemSaveData
    {
        public FlowerTypeEnum flowerType;

        public FlowerSaveData(ItemSaveData baseData) : base(baseData)
        {
        }
    }
}
