/*
 * A draggable pizza box whose door opens while an animal holds it, closes when released or reset,
 * and toggles on tap, each only while unwrapped. Items attached to its owned areas cannot be
 * wrapped until they are detached.
 */
using DRATEREX.Town.Core;
using UnityEngine;

namespace DRATEREX.Town.Street 
{
    public class StreetParkPizzaBox : ItemDraggable
    {
        [SerializeField] private DoorMechanism doorMechanism;

        #region Override methods

        public override void ApplySaveData(SaveData data)
        {
            base.ApplySaveData(data);
            if (!IsWrapped())
            {
                // After loading, rebuilds the door's visual and areas; this is skipped when
                // wrapped.
                doorMechanism.InitializeVisualAndAreas();
            }
        }

        protected override void HandleOnAttachedToAnimalHand(Animal animal)
        {
            base.HandleOnAttachedToAnimalHand(animal);
            
            if (!IsWrapped())
            {
                doorMechanism.ToggleDoor(true);
            }
        }

        protected override void HandleOnDetachedFromAnimalHand()
        {
            base.HandleOnDetachedFromAnimalHand();
            
            if (!IsWrapped())
            {
                doorMechanism.ToggleDoor(false);
            }
        }

        protected override void OnItemAttachedToOwnedArea(ActionAreaAttach area, ItemDraggable item)
        {
            base.OnItemAttachedToOwnedArea(area, item);

            // Wrapping is blocked for an item attached to the box and re-enabled when it detaches.
            item.EffectManager.CanWrap = false;
        }

        protected override void OnItemDetachedFromOwnedArea(ActionAreaAttach area, ItemDraggable item)
        {
            base.OnItemDetachedFromOwnedArea(area, item);

            item.EffectManager.CanWrap = true;
        }

        protected override void OnItemTap()
        {
            base.OnItemTap();

            if (!IsWrapped())
            {
                doorMechanism.ToggleDoor();
            }
        }

        public override void Reset()
        {
            base.Reset();
            if (!IsWrapped())
            {
                doorMechanism.ToggleDoor(false);
            }
            
        }

        #endregion
    }
}
