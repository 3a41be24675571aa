/*
 * A draggable cooking pot whose water takes on the colors of foods placed in its cookArea while
 * cooking is on. Toggle(true) tints the water and schedules each bubble animation after a random
 * delay, and each animation's completion schedules it again for as long as cooking lasts. The
 * stored invoke handles are keyed by the animation object's name and cancelled by StopCook or
 * Reset. cookedFoodTypes records food types added during cooking, and GetWaterColor skips those
 * types. Detaching the pot from any area turns cooking off.
 */
using UnityEngine;
using SVGImporter;
using System.Collections.Generic;
using DRATEREX.Town.Core;

namespace DRATEREX.Town.Holiday
{
    public class ItemHolidayForestPot : Core.ItemDraggable
    {
        [SerializeField]
        private ActionAreaAttach cookArea;
        [SerializeField]
        private List<SVGRenderer> waterSVGs;
        [SerializeField]
        private List<StreetSVGAnimator> cookingAnimations;

        [SerializeField]
        private Color defaultColor;

        private bool isCooking;

        private Dictionary<string, System.Collections.IEnumerator> invokeDic;
        private List<FoodItemTypes> cookedFoodTypes;

        public override void Initialize()
        {
            base.Initialize();

            // All runtime setup is skipped outside play mode, leaving these collections unset.
            if (Application.isPlaying)
            {
                drag.enabled = true;
                UpdateWaterColor(defaultColor);

                cookedFoodTypes = new List<FoodItemTypes>();
                foreach (var anim in cookingAnimations)
                {
                    // Clears earlier listeners before adding this one, so repeated Initialize
                    // calls do not make one completion restart the bubble twice.
                    anim.OnComplete.RemoveAllListeners();
                    anim.OnComplete.AddListener(OnBubbleAnimationComplete);
                }

                invokeDic = new Dictionary<string, System.Collections.IEnumerator>();
            }            
        }

        protected override void OnItemAttachedToOwnedArea(ActionAreaAttach area, ItemDraggable item)
        {
            base.OnItemAttachedToOwnedArea(area, item);            

            if (isCooking)
            {
                // The new food is not recorded yet, so this recolor includes it; recording it
                // right after keeps later recolors from multiplying its color in again.
                TryToCook();

                var food = item as ItemConsumable;
                if (!cookedFoodTypes.Contains(food.FoodType))
                    cookedFoodTypes.Add(food.FoodType);
            }
        }

        public override void OnDetachedFromArea(ActionArea area)
        {
            base.OnDetachedFromArea(area);

            // Leaving any area, for example the stove, stops cooking and cancels the pending
            // bubbles.
            Toggle(false);
        }

        public override void Reset()
        {
            base.Reset();
            UpdateWaterColor(defaultColor);
            ClearInvokeDic();
        }

        public void Toggle(bool isCook)
        {
            isCooking = isCook;

            if (isCooking)
            {
                TryToCook();
            }
            else
            {
                StopCook();
            }
        }

        private void TryToCook()
        {
            Color waterColor = GetWaterColor();
            UpdateWaterColor(waterColor);

            foreach(var anim in cookingAnimations)
            {
                // Reuses the entry for an animation already scheduled, so each object name keeps
                // just the latest handle that StopCook can cancel.
                if (invokeDic.ContainsKey(anim.transform.name))
                {
                    // The first bubble waits 0.5 to 2 s, so the animations start out of step with
                    // each other.
                    invokeDic[anim.transform.name] = InvokeHelper.Invoke(PlayBubbleAnimation, anim, Random.Range(0.5f, 2f));
                }
                else
                {
                    invokeDic.Add(anim.transform.name, InvokeHelper.Invoke(PlayBubbleAnimation, anim, Random.Range(0.5f, 2f)));
                }
                    
            }
        }

        private void PlayBubbleAnimation(StreetSVGAnimator animation)
        {
            animation.Restart();
        }

        private void OnBubbleAnimationComplete(StreetSVGAnimator animation)
        {
            if (isCooking)
                invokeDic[animation.transform.name] = InvokeHelper.Invoke(PlayBubbleAnimation, animation, Random.Range(0.5f, 1f));
        }

        private void StopCook()
        {
            isCooking = false;
            // Cancels the pending invokes but keeps the entries; only ClearInvokeDic empties the
            // dictionary.
            foreach(var invoke in invokeDic)
            {
                InvokeHelper.CancelInvoke(invoke.Value);
            }
        }

        private void UpdateWaterColor(Color waterColor)
        {
            foreach (var render in waterSVGs)
            {
                render.color = waterColor;
            }

            /* 泡泡最亮的應該要是全白 */
            Color color = waterColor * Color.white * 1.5f;
            for(int i = 0; i < cookingAnimations.Count; i++)
            {
                cookingAnimations[i].GetComponent<SVGRenderer>().color = color;
            }
        }

        private Color GetWaterColor()
        {
            // Starts from the current water color, so tints add up across recolors instead of
            // starting again from the default.
            var color = waterSVGs[0].color;
            for(int i = 0; i < cookArea.PossessedObjects.Count; i++)
            {
                var consumable = cookArea.PossessedObjects[i] as ItemConsumable;

                if (!cookedFoodTypes.Contains(consumable.FoodType))
                {
                    // Component-wise multiply, scaled by 1.5 so the water does not only darken;
                    // for example, white water and a food color of (0.5, 0.2, 0.2) give (0.75,
                    // 0.3, 0.3).
                    color *= consumable.FoodColor * 1.5f;
                }                
            }

            return color;
        }

        private void ClearInvokeDic()
        {
            if (invokeDic != null)
            {
                foreach (var invoke in invokeDic)
                {
                    InvokeHelper.CancelInvoke(invoke.Value);
                }
                // Emptied after cancelling, so a later TryToCook adds fresh entries.
                invokeDic.Clear();
            }            
        }
    }
}
