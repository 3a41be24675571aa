/*
 * Item save record that adds an isWeared flag, which starts true.
 */
using UnityEngine;

namespace DRATEREX.Town.Core
{
    public class SnowManScarfSaveData : ItemSaveData
    {
        public bool isWeared = true;

        public SnowManScarfSaveData(ItemSaveData baseData) : base(baseData)
        { 
        }
    }
}
