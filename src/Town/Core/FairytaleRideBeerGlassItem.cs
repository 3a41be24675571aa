/*
 * Models a drinkable glass that tracks whether it holds liquid and shows that liquid through an
 * SVG renderer tinted with the stored color. Initialize and ApplySaveData both set isEmpty to true
 * before calling Fill, because Fill only acts on an empty glass, so the starting or saved color is
 * applied. Consume and Fill are the only paths that change the renderer's color. Whether the
 * liquid renderer is visible depends on two things: the empty flag and the wrap state. Wrap
 * toggles and activation re-check both.
 */
using UnityEngine;
using SVGImporter;

namespace DRATEREX.Town.Core
{
    public class FairytaleRideBeerGlassItem : ItemGeneralDrinkable
    {
        /// <summary>
        /// The inspector value decides whether Initialize fills the glass with liquidColor or
        /// starts it empty.
        /// </summary>
        [SerializeField]
        private bool isEmpty;
        [SerializeField]
        protected SVGRenderer liquidSVG;
        [SerializeField]
        private Color liquidColor;
        [SerializeField]
        protected bool isConsumable = true; //whether the item is able to be consumed or not.
        [SerializeField]
        private DrinkSpecialEffectType defaultDrinkEffect = DrinkSpecialEffectType.None;

        public override bool IsConsumable
        {
            get
            {
                return isConsumable;
            }
        }

        public override Color LiquidColor
        {
            get
            {
                return liquidColor;
            }
        }

        public override bool IsEmpty
        {
            get
            {
                return isEmpty;
            }
        }

        /// <summary>
        /// Reuses the consumable flag, so a glass that can be drunk from is also reported as able
        /// to fill others.
        /// </summary>
        public override bool IsCanFiilOther
        {
            get
            {
                return isConsumable;
            }
        }

        public override void Initialize()
        {
            base.Initialize();
            // The glass is marked empty first because Fill returns false on a full glass; without
            // this the liquid would never be tinted or shown.
            if (!isEmpty)
            {
                isEmpty = true;
                Fill(liquidColor, false);
                // The effect is set after Fill so a filled glass carries the default drink effect.
                EffectType = defaultDrinkEffect;
            }
            else
            {
                // An empty glass that is not consumable keeps its renderer as set up in the scene;
                // only consumable glasses get cleared.
                if (isConsumable)
                {
                    liquidSVG.enabled = false;
                    liquidSVG.color = new Color(0, 0, 0, 0);
                }
            }
        }

        public override void Reset()
        {
            base.Reset();
            // Only the flag changes here; the liquid renderer keeps whatever color and enabled
            // state it had.
            isEmpty = true;
        }

        protected override void OnWrapEffectToggled(bool wrapped, bool fromSaveData)
        {
            base.OnWrapEffectToggled(wrapped, fromSaveData);
            if (liquidSVG != null)
            {
                // A wrapped glass hides its liquid whether or not it is full; unwrapping shows it
                // again only when the glass is not empty.
                if (IsWrapped())
                {
                    liquidSVG.meshRenderer.enabled = false;
                    liquidSVG.enabled = false;
                }
                else
                {
                    liquidSVG.meshRenderer.enabled = !isEmpty;
                    liquidSVG.enabled = !isEmpty;
                }
            }
        }

        public override void ToggleObject(ObjectState state, bool withChildren = true)
        {
            base.ToggleObject(state, withChildren);
            // Applies only when the glass becomes active and is unwrapped; other states leave the
            // mesh renderer to the base toggle.
            if (liquidSVG != null && state == ObjectState.Active && !IsWrapped())
            {
                liquidSVG.meshRenderer.enabled = !isEmpty;
            }
        }

        public override bool Consume()
        {
            // Drinking fails without any change when the glass cannot be consumed or holds
            // nothing.
            if(!isConsumable || isEmpty)
            {
                return false;
            }
            if (liquidSVG != null)
            {
                // The liquid is made fully transparent as well as disabled, so a later enable
                // shows nothing until Fill sets a color again.
                liquidSVG.color = new Color(0, 0, 0, 0);
                liquidSVG.enabled = false;
            }
            isEmpty = true;
            // After drinking, the effect goes back to the default one.
            EffectType = defaultDrinkEffect;
            return true;
        }

        public override bool Fill(Color c, bool playSound = true)
        {
            // Only an empty glass can be filled; the color is stored even when there is no liquid
            // renderer.
            if (isEmpty)
            {
                liquidColor = c;
                if (liquidSVG != null)
                {
                    liquidSVG.color = c;
                    // A wrapped glass takes the color but keeps its liquid hidden until it is
                    // unwrapped.
                    liquidSVG.enabled = !IsWrapped();
                    liquidSVG.meshRenderer.enabled = !IsWrapped();
                }
                isEmpty = false;
                if (playSound)
                {
                    ItemSoundManager.Instance.PlayGeneralFillDrinkable(transform);
                }
                return true; //fill successfully.   
            }
            else
            {
                return false; //already been filled.
            }
        }

        public override void ApplySaveData(SaveData data)
        {
            base.ApplySaveData(data);
            // The direct cast requires DrinkableSaveData; any other save type throws
            // InvalidCastException.
            DrinkableSaveData drinkableSaveData = (DrinkableSaveData)data;
            if (drinkableSaveData.isEmpty)
            {
                // Consume clears the liquid; for a glass that is not consumable or is already
                // empty it changes nothing.
                Consume();
            }
            else
            {
                // Same reason as in Initialize: Fill only acts on an empty glass, so the saved
                // color is applied even if the glass is currently full.
                isEmpty = true;
                Fill(drinkableSaveData.liquidColor, false);
                EffectType = drinkableSaveData.DrinkEffectType;
            }
        }

        public override SaveData GetSaveData()
        {
            DrinkableSaveData saveData = new DrinkableSaveData(base.GetSaveData() as ItemSaveData);
            saveData.isEmpty = isEmpty;
            saveData.liquidColor = liquidColor;
            saveData.DrinkEffectType = EffectType;
            return saveData;
        }
    }
}
