/*
 * A draggable plate drawn with one of five pictures selected by PlateType, plus its save record.
 * GetSaveData wraps the base item record with the current type, ApplySaveData reads the type back
 * and redraws, and OnValidate redraws while editing.
 */
using DRATEREX.Town.Core;
using SVGImporter;
using System.Collections.Generic;
using UnityEngine;

namespace DRATEREX.Town.Street
{
    /// <summary>
    /// Save record adding the plate type; its constructor copies identity, location, position and
    /// effect data from the base record.
    /// </summary>
    public class StreetHouse1PlateSaveData : ItemSaveData
    {
        public StreetHouse1Plate.PlateType plateType;

        public StreetHouse1PlateSaveData(ItemSaveData baseData) : base(baseData)
        {
            UniqueId = baseData.UniqueId;
            ItemId = baseData.ItemId;
            LocationId = baseData.LocationId;
            DefaultLocationId = baseData.DefaultLocationId;
            Position = baseData.Position;
            EffectSaveData = baseData.EffectSaveData;
        }
    }

    public class StreetHouse1Plate : ItemDraggable
    {
        public enum PlateType
        {
            Plate01,
            Plate02,
            Plate03,
            Plate04,
            Plate05
        }

        [SerializeField] private SVGRenderer visual;
        [SerializeField] private PlateType currentPlateType;
        [SerializeField] private List<SVGAsset> svgAssetList;

        #region Editor

        public void OnValidate()
        {
            UpdateVisual();
        }

        #endregion

        #region Override methods

        public override SaveData GetSaveData()
        {
            var saveData = new StreetHouse1PlateSaveData((ItemSaveData)base.GetSaveData());
            saveData.plateType = currentPlateType;
            return saveData;
        }

        public override void ApplySaveData(SaveData data)
        {
            base.ApplySaveData(data);

            // Requires a StreetHouse1PlateSaveData; any other SaveData type throws on the cast.
            var plateSaveData = (StreetHouse1PlateSaveData)data;
            currentPlateType = plateSaveData.plateType;
            UpdateVisual();
        }

        #endregion

        #region Visual methods

        /// <summary>
        /// Update plate visual based on current plate type.
        /// </summary>
        private void UpdateVisual()
        {
            // The enum value is the list index, so Plate05, which is index 4, needs at least five
            // assets; otherwise the picture is left as it was.
            if (svgAssetList.Count > (int)currentPlateType)
            {
                visual.vectorGraphics = svgAssetList[(int)currentPlateType];
            }
        }

        #endregion
    }
}
