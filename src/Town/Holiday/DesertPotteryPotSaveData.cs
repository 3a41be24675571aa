/*
 * Save record for a pottery pot. It extends ItemSaveData with baked and broken flags and two
 * integer lists, typeList and colorList. The constructor copies the base item's ids, location,
 * positions and effect data into the new record.
 */
using System.Collections.Generic;
using DG.Tweening;
using ZenvoRix;
using DRATEREX.Town.Core;
using SVGImporter;
using UnityEngine;

namespace DRATEREX.Town.Holiday
{
    public class DesertPotteryPotSaveData : ItemSaveData
    {
        public bool baked;
        public bool broken;
        public List<int> typeList;
        public List<int> colorList;

        public DesertPotteryPotSaveData(ItemSaveData baseData) : base(baseData)
        {
            // The shared fields are copied one by one after the base constructor.
            UniqueId = baseData.UniqueId;
            DefaultLocationId = baseData.DefaultLocationId;
            ItemId = baseData.ItemId;
            LocationId = baseData.LocationId;
            Position = baseData.Position;
            LocalPosition = baseData.LocalPosition;
            EffectSaveData = baseData.EffectSaveData;
        }
    }
}
