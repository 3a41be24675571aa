/*
 * Donut box with a lid that opens and closes. The lid state swaps the cover objects, resizes the
 * box collider and turns the owned attach areas inside on or off. While the box is unwrapped, a
 * tap toggles the lid, being put in an animal's hand opens it and leaving the hand closes it.
 * Initialization, reset and unwrapping close it. Each lid change blocks these three controls for
 * 0.2 seconds. Items held in the box's areas cannot be wrapped until they are removed.
 */
using DRATEREX.Town.Core;
using UnityEngine;

namespace DRATEREX.Town.Street
{
    public class ItemDonutsBox : ItemDraggable
    {
        [SerializeField]
        GameObject openedCover;
        [SerializeField]
        GameObject closedCover;
        [SerializeField]
        BoxCollider2D itemCollider;
        bool isOpen;

        /// <summary>
        /// Cleared by every lid change and set again 0.2 seconds later; tap and hand handlers check
        /// it so that quick repeats are ignored.
        /// </summary>
        bool canBeControl = true;

        /// <summary>
        /// Collider sizes for the two lid states: the open box is 4.7 tall and the closed box 2.8,
        /// both 4.5 wide.
        /// </summary>
        Vector2 openColliderSize = new Vector2(4.5f, 4.7f);
        Vector2 closeColliderSize = new Vector2(4.5f, 2.8f);

        public override void Initialize()
        {
            base.Initialize();
            if (Application.isPlaying)
            {
                ToggleCover(false);
            }
        }

        protected override void HandleOnAttachedToAnimalHand(Animal animal)
        {
            base.HandleOnAttachedToAnimalHand(animal);
            if (!IsWrapped() && canBeControl)
            {
                ToggleCover(true);
            }
        }

        protected override void HandleOnDetachedFromAnimalHand()
        {
            base.HandleOnDetachedFromAnimalHand();
            // Only an open lid is closed, so leaving the hand with a closed box starts no lock
            // timer.
            if (!IsWrapped() && canBeControl && isOpen)
            {
                ToggleCover(false);
            }
        }

        protected override void OnItemAttachedToOwnedArea(ActionAreaAttach area, ItemDraggable item)
        {
            base.OnItemAttachedToOwnedArea(area, item);
            // An item resting in the box loses the ability to be wrapped; detaching it restores
            // this.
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
            if (!IsWrapped() && canBeControl)
            {
                ToggleCover(!isOpen);
            }
        }

        public override void ToggleObject(ObjectState state, bool withChildren = true)
        {
            base.ToggleObject(state, withChildren);
            // A wrapped box keeps only the base toggle and leaves its areas and collider as they
            // are.
            if (IsWrapped())
            {
                return;
            }

            // Activation rebuilds the areas and the collider size from the remembered lid state,
            // so a closed box's inner areas stay inactive while the box itself turns on.
            if (state == ObjectState.Active)
            {
                ToggleArea();
                ToggleCollider();
                itemCollider.enabled = true;
            }
            else
            {
                // Deactivation turns off every owned area and the collider, whatever the lid
                // state.
                foreach (var area in ownedAreas)
                {
                    area.ToggleArea(state, true);
                }
                itemCollider.enabled = false;
            }
        }

        protected override void OnWrapEffectToggled(bool wrapped, bool bySaveData)
        {
            base.OnWrapEffectToggled(wrapped, bySaveData);
            // Unwrapping always shows the box closed.
            if (!wrapped)
            {
                ToggleCover(false);
            }
        }

        public override void Reset()
        {
            base.Reset();
            if (!IsWrapped())
            {
                ToggleCover(false);
            }
        }

        void ToggleCover(bool _isOpen)
        {
            isOpen = _isOpen;
            ToggleArea();
            ToggleCollider();

            openedCover.gameObject.SetActive(isOpen);
            closedCover.gameObject.SetActive(!isOpen);

            // The lock is released by a delayed callback; tap or hand toggles in the meantime do
            // nothing, but direct calls to ToggleCover still apply.
            canBeControl = false;
            InvokeHelper.Invoke(() =>
            {
                canBeControl = true;
            }, 0.2f);
        }

        void ToggleArea()
        {
            foreach (var area in ownedAreas)
            {
                // The areas inside are usable only while the lid is open.
                area.ToggleArea(!isOpen ? ObjectState.InActive : ObjectState.Active, true);
            }
        }

        void ToggleCollider()
        {
            if (isOpen)
            {
                itemCollider.size = openColliderSize;
            }
            else
            {
                itemCollider.size = closeColliderSize;
            }
        }
    }
}
