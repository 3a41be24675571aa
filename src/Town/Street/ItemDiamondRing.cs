/*
 * Money item that shows one of several ring looks. A serialized ring type selects an SVG from the
 * ring manager asset, and the type is written into and restored from save data. A sparkle effect
 * starts when a drag begins on an unwrapped ring that is not already sparkling.
 */
using DRATEREX.Town.Core;
using UnityEngine;

namespace DRATEREX.Town.Street
{
    public class ItemDiamondRing : ItemGeneralMoney
    {
        [SerializeField]
        DiamondRingType diamondRingType;
        [SerializeField]
        SVGImporter.SVGRenderer visual;
        [SerializeField]
        EffectController effect;

        protected override void HandleOnDragStartSpecificActions()
        {
            base.HandleOnDragStartSpecificActions();
            if (!effect.isPlaying() && !IsWrapped())
            {
                effect.Play(0f);
            }
        }

        /// <summary>
        /// Unity runs this in the editor when values change; the visual is refreshed only if the
        /// manager asset can be loaded.
        /// </summary>
        public void OnValidate()
        {
            if (DiamondRingManager.Instance != null)
            {
                UpdateVisual();
            }
        }

        public override void ApplySaveData(SaveData data)
        {
            base.ApplySaveData(data);
            // The hard cast throws for any other save type, so data applied here must be a
            // DiamondRingSaveData.
            var saveData = (DiamondRingSaveData)data;
            diamondRingType = saveData.diamondRingType;
            UpdateVisual();
        }

        public override SaveData GetSaveData()
        {
            var saveData = new DiamondRingSaveData((ItemSaveData)base.GetSaveData());
            saveData.diamondRingType = diamondRingType;
            return saveData;
        }
        
        void UpdateVisual()
        {
            var diamondRingItemData = DiamondRingManager.GetDiamondRingItemData(diamondRingType);
            visual.vectorGraphics = diamondRingItemData.svg;
        }
    }
}
