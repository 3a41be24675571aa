/*
 * Adds an optional combine effect to the item visual effects: it is rebound whenever the render
 * controller changes, placed halfway between the steam and dripping effects after the base
 * positioning, and played on request.
 */
using DRATEREX.Town.Core;
using SVGImporter;
using UnityEngine;
using ZenvoRix;

namespace DRATEREX.Town.Core
{
    public class ItemFoodVisualEffects : ItemDraggableVisualEffects
    {
        [SerializeField]
        private EffectController combineEffect = null;

        public override SortedRendererController RenderController
        {
            get => base.RenderController;
            set
            {
                base.RenderController = value;

                if(combineEffect != null)
                {
                    combineEffect.SetSortingRendererController( renderController );
                }
            }
        }

        protected override void UpdateEffectPositions()
        {
            base.UpdateEffectPositions();

            // combineEffect is optional, so it is checked here as in other places.
            if(combineEffect == null)
            {
                return;
            }

            // E.g. steam at y 2 and dripping at y −1 give a difference of 3, so the combine effect
            // sits at −1 + 1.5 = 0.5, taking x and z from the dripping effect.
            var diffOilWater = steamEffect.transform.localPosition.y - drippingEffect.transform.localPosition.y;
            combineEffect.transform.localPosition = drippingEffect.transform.localPosition.CopyChangeY(drippingEffect.transform.localPosition.y + diffOilWater / 2f);
        }

        public void ShowCombineEffect()
        {
            if(combineEffect != null)
            {
                combineEffect.Play(0f);
            }
        }
    }
}
