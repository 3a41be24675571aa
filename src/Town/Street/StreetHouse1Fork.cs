/*
 * A draggable fork drawn with one of two pictures chosen by ForkType. The type is saved through
 * StreetHouse1ForkSaveData and restored on load, and OnValidate redraws it while editing.
 */
using DRATEREX.Town.Core;
using System.Collections.Generic;
using UnityEngine;

namespace DRATEREX.Town.Street
{
    public class StreetHouse1Fork : ItemDraggable
    {
        public enum ForkType
        {
            Fork01,
            Fork02
        }

        [SerializeField] private SVGImporter.SVGRenderer visual;
        [SerializeField] private ForkType currentForkType;
        [SerializeField] private List<SVGImporter.SVGAsset> svgAssetList;

        #region Editor

        public void OnValidate()
        {
            UpdateVisual();
        }

        #endregion

        #region Override methods

        public override SaveData GetSaveData()
        {
            var saveData = new StreetHouse1ForkSaveData((ItemSaveData)base.GetSaveData());
            saveData.forkType = currentForkType;
            return saveData;
        }

        public override void ApplySaveData(SaveData data)
        {
            base.ApplySaveData(data);
            var forkSaveData = (StreetHouse1ForkSaveData)data;
            // Requires a StreetHouse1ForkSaveData; the loaded type replaces the inspector value.
            currentForkType = forkSaveData.forkType;
            UpdateVisual();
        }

        #endregion

        #region Visual methods

        /// <summary>
        /// Update fork visual based on current fork type.
        /// </summary>
        private void UpdateVisual()
        {
            // The enum value is used as the list index, so Fork02, which is index 1, needs at
            // least two assets. With fewer assets, the current picture stays unchanged.
            if (svgAssetList.Count > (int)currentForkType)
            {
                visual.vectorGraphics = svgAssetList[(int)currentForkType];
            }
        }

        #endregion
    }
}
