/*
 * Bowl item with one food area. Attaching food plays the bowl's first custom sound, shows the
 * bowl's own food graphic and closes the area so no second food is accepted. Detaching hides that
 * graphic, reopens the area and gives the removed item the bowl's food graphic. CheckFoodArea
 * recomputes whether the area is open from the bowl's state and contents after toggles and wrap
 * changes.
 */
using DRATEREX.Town.Core;
using UnityEngine;

namespace DRATEREX.Town.Mall
{
    public class ItemPetFoodBowl : ItemDraggable
    {
        #region Food

        protected override void OnItemAttachedToOwnedArea(ActionAreaAttach area, ItemDraggable item)
        {
            base.OnItemAttachedToOwnedArea(area, item);

            // Play attach sound
            if (customSounds.Count > 0)
            {
                ItemSoundManager.Instance.PlayCustomItemSound(customSounds[0].name, transform, true);
            }

            ToggleFoodSVG(true);
            ToggleFoodArea(false);
        }

        protected override void OnItemDetachedFromOwnedArea(ActionAreaAttach area, ItemDraggable item)
        {
            base.OnItemDetachedFromOwnedArea(area, item);

            ToggleFoodSVG(false);
            ToggleFoodArea(true);

            // Copies the bowl's food SVG onto the first SVGRenderer found under the detached item,
            // if any.
            ForceChangeItemGraphic(item);
        }

        public override void ToggleObject(ObjectState state, bool withChildren)
        {
            base.ToggleObject(state, withChildren);
            // The food graphic shows only when food is present and the bowl is not being hidden.
            ToggleFoodSVG(HasFood() && state != ObjectState.InActiveAndHiding);
            CheckFoodArea();
        }

        private void ForceChangeItemGraphic(ItemDraggable item)
        {
            SVGImporter.SVGRenderer itemRenderer = item.GetComponentInChildren<SVGImporter.SVGRenderer>();
            if (itemRenderer != null)
            {
                itemRenderer.vectorGraphics = foodSVG.vectorGraphics;
            }
        }

        private bool HasFood()
        {
            // Counts objects in foodArea, which must be an ActionAreaAttach.
            return (foodArea as ActionAreaAttach).PossessedObjects.Count > 0;
        }

        private void ToggleFoodSVG(bool enabled)
        {
            foodSVG.gameObject.SetActive(enabled);
        }

        private void ToggleFoodArea(bool enabled)
        {
            foodArea.ToggleArea((enabled) ? ObjectState.ActiveAndVisible : ObjectState.InActiveAndHiding, true);
        }

        protected override void OnWrapEffectToggled(bool wrapped, bool bySaveData)
        {
            base.OnWrapEffectToggled(wrapped, bySaveData);
            CheckFoodArea();
        }

        private void CheckFoodArea()
        {
            // The area closes while the bowl is hidden or already holds food, otherwise it opens.
            if (currentState == ObjectState.InActiveAndHiding || HasFood())
            {
                ToggleFoodArea(false);
            }
            else
            {
                ToggleFoodArea(true);
            }
        }

        #endregion

        #region Variables
        [SerializeField]
        private SVGImporter.SVGRenderer foodSVG;

        [SerializeField]
        private ActionArea              foodArea;

        #endregion
    }
}
