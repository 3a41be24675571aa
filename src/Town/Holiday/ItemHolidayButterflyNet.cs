/*
 * A draggable butterfly net that holds wild animals in its own catchArea, up to three at a time.
 * While the net is dragged over areas, and on every physics step while it sits in an animal's hand
 * with room left, a raycast at catchPoint looks for catch-check areas. An animal is handed to
 * BeCatched only if it is not being dragged and lies left of the catch point. The net also turns
 * 180 degrees about Y when held in, or slotted into, a left hand.
 */
using UnityEngine;
using ZenvoRix;

namespace DRATEREX.Town.Holiday
{
    public class ItemHolidayButterflyNet : Core.ItemDraggable
    {
        [SerializeField]
        private Transform catchPoint;

        [SerializeField]
        private Core.ActionAreaAttach catchArea;

        private bool isInHand;

        public override Vector3 GetRotationByType(Core.ItemRotationType itemRotationType)
        {
            Vector3 rotation = base.GetRotationByType(itemRotationType);

            // Only an unwrapped net is mirrored; a wrapped net keeps the base rotation.
            if(!IsWrapped() && itemRotationType == Core.ItemRotationType.LeftHand)
            {
                rotation.y = 180f;
            }

            return rotation;
        }

        public override void OnItemTriggeredArea(Core.ActionArea area)
        {
            base.OnItemTriggeredArea(area);
            if (!IsWrapped() && area is Core.ActionAreaAnimalHandSlot && (area as DRATEREX.Town.Core.ActionAreaAnimalHandSlot).HandSide == Core.AnimalHandSide.Left)
            {
                // Applies the same left-hand mirroring directly when the net lands in a left hand
                // slot.
                transform.localEulerAngles = transform.localEulerAngles.CopyChangeY(180f);
            }
        }

        protected override void HandleOnAttachedToAnimalHand(DRATEREX.Town.Core.Animal animal)
        {
            base.HandleOnAttachedToAnimalHand(animal);
            // Set and cleared by the attach and detach hooks, and FixedUpdate reads it to decide
            // whether to scan.
            isInHand = true;
        }

        protected override void HandleOnDetachedFromAnimalHand()
        {
            base.HandleOnDetachedFromAnimalHand();
            isInHand = false;
        }

        protected override void TriggerHooverAreas()
        {
            base.TriggerHooverAreas();

            // Adds the catch scan to the normal hover checks made while the net is being dragged.
            CheckWildAnimalArea();
        }

        private void CheckWildAnimalArea()
        {
            // Uses catchPoint instead of the item's origin, so only the net's head can catch
            // anything.
            Vector2 position = catchPoint.position;

            if (DRATEREX.Town.Core.SortedRaycaster.RaycastForwardUnsorted<Core.ActionArea>(position, raycastMask, out var areas))
            {
                foreach (var area in areas)
                {
                    // Skips the slot the net sits in and any areas on its own children, so the net
                    // never catches from its own parts.
                    if (IsOwnSlot(area) || IsParentOf(area.transform))
                        continue;

                    if (area.CanItemTriggerHooverArea(this) && !IsWrapped())
                    {
                        TryToCatchWildAnimal(area);
                    }
                }
            }
        }

        private void TryToCatchWildAnimal(Core.ActionArea area)
        {
            // Three possessed objects is the net's capacity; beyond that, no further animals are
            // taken.
            if (catchArea.PossessedObjects.Count < 3)
            {
                if (area is DRATEREX.Town.Holiday.WildAnimalCatchCheckingArea)
                {
                    var checkArea = area as DRATEREX.Town.Holiday.WildAnimalCatchCheckingArea;
                    var animal = checkArea.GetWildAnimal();

                    if (!animal.IsBeDragging)
                    {
                        Vector3 itemhandlerPosition = catchPoint.position;

                        // The catch point must be to the right of the animal in world space; for
                        // example, a catch point at x = 2 catches an animal at x = 1.5 but not one
                        // at x = 2.5.
                        if (itemhandlerPosition.x - animal.transform.position.x > 0)
                        {
                            animal.BeCatched(catchArea);
                        }
                    }
                }
            }
        }

        private void FixedUpdate()
        {
            if (isInHand && catchArea.PossessedObjects.Count < 3)
            {
                CheckWildAnimalArea();
            }
        }
    }
}
