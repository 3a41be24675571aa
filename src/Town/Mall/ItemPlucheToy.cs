/*
 * Plush toy item whose SVG is chosen from PlucheToyManager by its plucheType, refreshed in the
 * editor on validation and after loading save data; the type is persisted in PlucheToySaveData.
 */
using DRATEREX.Town.Core;
using UnityEngine;

namespace DRATEREX.Town.Mall
{
    public class ItemPlucheToy : ItemDraggable
    {
        public override void OnAttachedToArea(ActionArea area)
        {
            base.OnAttachedToArea(area);
            actionArea = area;
        }

        #region Editor Methods
        /// <summary>
        /// Unity calls OnValidate in the editor when serialized values change, so the visual
        /// follows the chosen type.
        /// </summary>
        public void OnValidate()
        {
            UpdateVisual();
        }

        private void UpdateVisual()
        {
            // An unlisted type yields a default entry, leaving the renderer with a null graphic.
            visual.vectorGraphics = PlucheToyManager.GetVisual(plucheType).svg;
        }

        public override void ApplySaveData(SaveData data)
        {
            base.ApplySaveData(data);

            // Direct cast: data must be a PlucheToySaveData.
            PlucheToySaveData   fullData= (PlucheToySaveData)data;
            
            plucheType = fullData.plucheType;
            UpdateVisual();
        }

        public override SaveData GetSaveData()
        {
            PlucheToySaveData dataItem = new PlucheToySaveData((ItemSaveData)base.GetSaveData());
            dataItem.plucheType = plucheType;
            return dataItem;
        }
        #endregion

        [SerializeField]
        private PlucheToyType plucheType;
        [SerializeField]
        private SVGImporter.SVGRenderer visual;

        private ActionArea actionArea;
    }
}
