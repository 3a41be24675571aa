/*
 * Drink cup that can hold either a plain liquid or a shake, and shows either the liquid SVG or a
 * separate shake SVG tinted with the liquid colour. FillShake turns the shake on, while Fill and
 * Consume turn it off before the base drink logic runs. The isShake flag is reapplied when the
 * object is shown again. The flag is also stored in ShakeCupSaveData, which copies the drink
 * fields from the base save data.
 */
using ZenvoRix;
using DRATEREX.Town.Core;
using SVGImporter;
using System;
using UnityEngine;

namespace DRATEREX.Town.Holiday
{
    /// <summary>
    /// Marked Serializable so a category-to-asset pairing can be edited as a field in the
    /// Inspector.
    /// </summary>
    [Serializable]
    public class ShakeSVG
    {
        public ShakeCategory Category;
        public SVGAsset Asset;
    }

    #region SaveData

    public class ShakeCupSaveData : DrinkableSaveData
    {
        public bool IsShake;
        public ShakeCupSaveData(DrinkableSaveData data) : base(data)
        {
            isEmpty = data.isEmpty;
            liquidColor = data.liquidColor;
            DrinkEffectType = data.DrinkEffectType;
        }
    }
    #endregion

    public class SwimmingPoolShakeCup : ItemDrinkable
    {
        [SerializeField] private SVGRenderer shakeSVG;
        [SerializeField] private bool isShake;

        public void FillShake()
        {
            ToggleIsShake(true);
            shakeSVG.color = LiquidColor;
        }

        private void ToggleIsShake(bool isShake)
        {
            // Both the SVG component and its mesh renderer are toggled, so each graphic is fully
            // hidden or shown.
            liquidSVG.enabled = !isShake;
            liquidSVG.meshRenderer.enabled = !isShake;

            shakeSVG.enabled = isShake;
            shakeSVG.meshRenderer.enabled = isShake;

            this.isShake = isShake;
        }

        public override bool Fill(Color c, bool playSound)
        {
            ToggleIsShake(false);
            return base.Fill(c, playSound);
        }

        public override bool Consume()
        {
            ToggleIsShake(false);
            return base.Consume();
        }

        public override void ToggleObject(ObjectState state, bool withChildren = true)
        {
            base.ToggleObject(state, withChildren);

            // In the inactive-and-hiding state the graphics are left as the base set them; any
            // other state reapplies the stored flag.
            if (state != ObjectState.InActiveAndHiding)
                ToggleIsShake(isShake);
        }

        public override void ApplySaveData(SaveData data)
        {
            base.ApplySaveData(data);
            ShakeCupSaveData _shakeCupSaveData = data as ShakeCupSaveData;
            isShake = _shakeCupSaveData.IsShake;
            // FillShake reapplies the shake look and tints it with the current LiquidColor.
            if (isShake)
                FillShake();
        }

        public override SaveData GetSaveData()
        {
            ShakeCupSaveData _data = new ShakeCupSaveData(base.GetSaveData() as DrinkableSaveData);
            _data.IsShake = isShake;
            return _data;
        }
    }
}
