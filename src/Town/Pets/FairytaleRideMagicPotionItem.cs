/*
 * Drinkable potion whose behavior depends on whether a stopper item sits in its stopper area. With
 * a stopper, it counts as able to fill others and is not consumable, and any color poured into it
 * is held back. Removing the stopper makes it consumable again and applies the held color. Without
 * a stopper, hovering it over the cauldron hover area empties it and tints the cauldron liquid.
 */
using UnityEngine;
using DRATEREX.Town.Core;


namespace DRATEREX.Town.Pets
{
    public class FairytaleRideMagicPotionItem : ItemDrinkable
    {
        [SerializeField] private ActionAreaAttach stopperArea;
        [SerializeField] private EffectController pourEffect;

        private bool hasStopper;
        public bool HasStopper{ get { return hasStopper; } }
        public override bool IsCanFiilOther
        {
            get
            {
                return hasStopper;
            }
        }

        /// <summary>
        /// Color poured in while stoppered. It is applied and cleared when the stopper comes off,
        /// and dropped when the potion leaves an area.
        /// </summary>
        private Color? fillingColor;
        public override void Initialize()
        {
            base.Initialize();
            // Events are wired only in play mode, while OnDestroy unsubscribes in every case.
            if (Application.isPlaying)
            {
                stopperArea.OnItemInPosition += StopperAreaOnItemInPosition;
                stopperArea.OnItemDetached += StopperAreaOnItemDetached;
            }
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();

            stopperArea.OnItemInPosition -= StopperAreaOnItemInPosition;
            stopperArea.OnItemDetached -= StopperAreaOnItemDetached;
        }

        private void StopperAreaOnItemInPosition(ActionAreaAttach area, ItemDraggable item)
        {
            hasStopper = true;
            isConsumable = false;
            // The item acting as a stopper cannot be wrapped while attached.
            item.EffectManager.CanWrap = false;
        }

        private void StopperAreaOnItemDetached(ActionAreaAttach area, ItemDraggable item)
        {
            hasStopper = false;
            isConsumable = true;
            item.EffectManager.CanWrap = true;
            if (fillingColor.HasValue)
            {
                base.Fill(fillingColor.Value, true);
                fillingColor = null;
            }
        }

        public override void OnDetachedFromArea(ActionArea area)
        {
            base.OnDetachedFromArea(area);
            fillingColor = null;
        }

        protected override void OnHoveringOverArea(ActionArea area)
        {
            base.OnHoveringOverArea(area);

            // A wrapped potion neither pours nor rotates over any area.
            if (IsWrapped())
            {
                return;
            }	
            if (area.name == "CauldronHoverArea")
            {
                if (!hasStopper && !IsEmpty)
                {
                    var cauldronArea = area.transform.parent.GetComponentInChildren<FairytaleRideCauldronArea>();
                    // LiquidColor is read inside the delayed callback half a second later, not at
                    // the moment of hovering, while Consume runs at once.
                    InvokeHelper.Invoke(() =>
                    {
                        cauldronArea.SetLiquidColor(LiquidColor);
                    }, 0.5f);
                    Consume();

                    if (pourEffect)
                    {
                        pourEffect.Play();
                    }
                }

                // Rotation happens over the cauldron even when nothing is poured, such as with a
                // stopper or an empty potion.
                Rotate();
            }
        }

        public override bool Fill(Color c, bool playSound = true)
        {
            bool result = false;
            // While stoppered this returns false, because the color is only stored for later.
            if (!hasStopper)
            {
                result = base.Fill(c, playSound);
            }
            else
            {
                fillingColor = c;
            }

            return result;
        }
    }
}
