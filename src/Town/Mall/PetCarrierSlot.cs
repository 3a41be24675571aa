/*
 * Pet carrier slot with a door that hides a pet's hat while the pet is placed and shows it again
 * when the action is interrupted. Tweened placement runs in a coroutine. If the door is closed, it
 * opens it and waits 0.45 seconds. It then toggles the door once more and places the item.
 * Placement without a tween happens at once. Unless the area is being hidden, its state follows
 * the door and occupancy, not the requested state.
 */
using DRATEREX.Town.Core;
using System.Collections;
using UnityEngine;

namespace DRATEREX.Town.Mall
{
    public class PetCarrierSlot : ActionAreaAttachSlot
    {
        [SerializeField]
        private PetShopSmallDoorAnimation door = null;

        /// <summary>
        /// Pending delayed placement; it is stopped if the action is interrupted before it
        /// finishes.
        /// </summary>
        private Coroutine delayPositionAnimalCoroutine = null;

        protected override void OnItemPositioned(ItemDraggable itemDraggable)
        {
            base.OnItemPositioned(itemDraggable);

            (itemDraggable as ItemPet).PetVisual.ToggleHatVisual(false);
        }

        protected override void OnActionInterrupted(ItemDraggable itemDraggable)
        {
            base.OnActionInterrupted(itemDraggable);
            if (delayPositionAnimalCoroutine != null)
            {
                StopCoroutine(delayPositionAnimalCoroutine);
            }

            (itemDraggable as ItemPet).PetVisual.ToggleHatVisual(true);
        }

        protected override void PositionItem(ItemDraggable itemDraggable, bool useTween, Vector2? desiredPosition = null)
        {
            if (useTween)
            {
                delayPositionAnimalCoroutine = StartCoroutine(DelayPositionAnimal(itemDraggable, useTween, desiredPosition));
            }
            else
            {
                base.PositionItem(itemDraggable, useTween, desiredPosition);
            }
        }

        private IEnumerator DelayPositionAnimal(ItemDraggable itemDraggable, bool useTween, Vector2? desiredPosition = null)
        {
            // From a closed door: open, wait 0.45 s, toggle again, place. From an open door:
            // toggle once and place with no wait.
            if (!this.door.IsOpen())
            {
                this.door.Toggle();
                yield return new WaitForSeconds(0.45f);
            }
            this.door.Toggle();
            base.PositionItem(itemDraggable, useTween, desiredPosition);
            yield return null;
        }

        public override void ToggleArea(ObjectState state, bool withChildren)
        {
            if (state != ObjectState.InActiveAndHiding)
            {
                // Example: door closed with one pet inside gives InActive even when Active is
                // asked for; an empty slot is always Active.
                state = (this.door.IsOpen() || this.PossessedObjects.Count == 0) ? ObjectState.Active : ObjectState.InActive;
            }
            base.ToggleArea(state, withChildren);
        }
    }
}
