/*
 * Drives a medicine bag whose door opens and closes on tap, on detaching from an animal's hand,
 * and on scene setup. The door state decides whether the bag's owned areas, its inventory, are
 * shown. ToggleLit is the single path that moves the door: it also shows or hides the inventory,
 * re-sorts the lit renderer above the front or back half, and plays the open or close sound.
 * Sounds are held back until the scene-initialised callback has run. bForceDisplayAreaState lets
 * outside code stop ToggleObject from changing the inventory.
 */
using UnityEngine;
using DRATEREX.Town.Core;
using DRATEREX.Town.Street;

namespace DRATEREX.Town.Mall
{
    public class ItemPetMedicineBag : ItemDraggable, IAreaColliderBlocker
    {
        /// <summary>
        /// Its IsOpen and IsAnimating are the source of truth for the door; isOpen below is only a
        /// cached copy.
        /// </summary>
        [SerializeField]
        private DRATEREX.Town.Street.DoorMechanism doorMechanism;
        [SerializeField]
        private SVGImporter.SVGRenderer backRenderer;
        [SerializeField]
        private SVGImporter.SVGRenderer frontRenderer;
        [SerializeField]
        private SVGImporter.SVGRenderer litRenderer;
        /// <summary>
        /// Receives the lit renderer's new base sorting order each time the door changes.
        /// </summary>
        [SerializeField]
        private SortedRendererController src;
        [SerializeField]
        private string openSoundName;
        [SerializeField]
        private string closeSoundName;

        /// <summary>
        /// Set by a tap and cleared on most other events; an animal-hand attach uses it to skip
        /// closing the door.
        /// </summary>
        private bool bItemTap = false;
        /// <summary>
        /// Refreshed only at scene init and on area attach or detach, so a tap reads the state as
        /// of those moments.
        /// </summary>
        private bool isOpen = false;
        /// <summary>
        /// False until the scene-initialised callback runs, which keeps ToggleLit silent during
        /// setup.
        /// </summary>
        private bool bInitialize = false;
        /// <summary>
        /// When false, ToggleObject leaves the owned areas alone.
        /// </summary>
        private bool bForceDisplayAreaState = true;


        public override void Initialize()
        {
            base.Initialize();
            this.bItemTap = false;
            this.bInitialize = false;
            this.bForceDisplayAreaState = true;

            if (Application.isPlaying)
            {
                // The subscription is made only while playing; the handler removes itself, so it
                // runs once per Initialize.
                LocalSceneManager.Instance.OnSceneInitialized += this.OnSceneInitialzied;
            }
        }


        private void OnSceneInitialzied()
        {
            LocalSceneManager.Instance.OnSceneInitialized -= this.OnSceneInitialzied;
            this.bItemTap = false;
            // Forces the door shut even if it is animating; no sound plays because bInitialize is
            // still false.
            this.ToggleLit(false, true);
            this.bInitialize = true;
            this.isOpen = this.doorMechanism.IsOpen;
        }


        public override void ToggleObject(ObjectState state, bool withChildren)
        {
            base.ToggleObject(state, withChildren);

            if (this.bForceDisplayAreaState)
            {
                // The inventory is shown only when the bag is unwrapped, the door is open and the
                // new state is not InActiveAndHiding; every other case hides it.
                if (!this.IsWrapped() &&
                    this.doorMechanism.IsOpen &&
                    state != ObjectState.InActiveAndHiding)
                {
                    this.ToggleInventory(state);
                }
                else
                {
                    this.ToggleInventory(false);
                }
            }
        }


        public override void OnAttachedToArea(ActionArea area)
        {
            base.OnAttachedToArea(area);
            this.bItemTap = false;
            this.isOpen = this.doorMechanism.IsOpen;
        }


        public override void OnDetachedFromArea(ActionArea area)
        {
            this.isOpen = this.doorMechanism.IsOpen;
            base.OnDetachedFromArea(area);
        }


        protected override void OnWrapEffectToggled(bool wrapped, bool fromSaveData)
        {
            // The wrapped flag is also passed as the base's third argument.
            base.OnWrapEffectToggled(wrapped, fromSaveData, wrapped);
            this.bItemTap = false;
            // Any wrap change force-closes the door and hides the inventory, unless the bag is
            // already wrapped.
            this.ToggleLit(false, true);
        }


        protected override void HandleOnAttachedToAnimalHand(Animal animal)
        {
            base.HandleOnAttachedToAnimalHand(animal);

            // A tap-driven attach keeps the door as it is; any other attach closes it.
            if (!this.bItemTap)
            {
                this.ToggleLit(false, false);
            }
            this.bItemTap = false;
        }


        protected override void HandleOnDetachedFromAnimalHand()
        {
            base.HandleOnDetachedFromAnimalHand();
            // Releasing the bag from an animal opens it.
            this.ToggleLit(true, false);
        }


        protected override void OnItemAttachedToOwnedArea(ActionAreaAttach area, ItemDraggable item)
        {
            base.OnItemAttachedToOwnedArea(area, item);
            this.bItemTap = false;
            // A newly added item is hidden with its children unless the door is currently open.
            ObjectState state = (this.doorMechanism.IsOpen ? ObjectState.Active : ObjectState.InActiveAndHiding);
            item.ToggleObject(state, true);
        }


        protected override void OnItemTap()
        {
            this.bItemTap = true;
            // Requests the opposite of the cached state, so a bag cached as closed asks to open.
            this.ToggleLit(!this.isOpen, false);
            base.OnItemTap();
        }


        private void ToggleLit(bool open, bool forceChange = false)
        {
            // Unforced requests are dropped while the door animates, and a wrapped bag never
            // changes.
            if(this.IsWrapped() || (!forceChange && this.doorMechanism.IsAnimating))
            {
                return;
            }
            // Requests that match the door's current state do nothing, including the inventory and
            // sound.
            if(open == this.doorMechanism.IsOpen)
            {
                return;
            }

            this.doorMechanism.ToggleDoor(open, forceChange);
            this.ToggleInventory(open);

            // Example: if the door reads closed, front order is 10 and lit was 5, lit becomes 11
            // and its BaseSortingOrder rises by 6.
            int newSortingOrder = (!this.doorMechanism.IsOpen ? this.frontRenderer.sortingOrder : this.backRenderer.sortingOrder) + 1;
            int oldSortingOrder = this.litRenderer.sortingOrder;
            this.litRenderer.sortingOrder = newSortingOrder;
            this.litRenderer.GetComponent<SortedRendererData>().BaseSortingOrder += newSortingOrder - oldSortingOrder;
            this.src.UpdateBaseSortingOrder(this.litRenderer, this.litRenderer.GetComponent<SortedRendererData>());

            if(this.bInitialize)
            {
                // The sound follows the requested state, not the door's reported state.
                if(!open) this.PlaySound(this.closeSoundName);
                else this.PlaySound(this.openSoundName);
            }
        }

        public override void Reset()
        {
            base.Reset();
            // Closes without forcing, then hides the inventory and restores the flags to their
            // Initialize values.
            this.doorMechanism.ToggleDoor(false);
            this.ToggleInventory(false);
            this.bItemTap = false;
            this.bInitialize = false;
            this.bForceDisplayAreaState = true;
        }


        /// <summary>
        /// Outside switch for whether ToggleObject may show or hide the owned areas.
        /// </summary>
        public void ForceToSetAreaColliderState(bool bState)
        {
            this.bForceDisplayAreaState = bState;
        }


        /// <summary>
        /// Applies the state to every owned area, including its children.
        /// </summary>
        private void ToggleInventory(ObjectState state)
        {
            this.ownedAreas.ForEach(area => { area.ToggleArea(state, true); });
        }


        /// <summary>
        /// True maps to Active and false maps to InActiveAndHiding, which hides the area rather
        /// than just deactivating it.
        /// </summary>
        private void ToggleInventory(bool enabled)
        {
            ObjectState state = (enabled ? ObjectState.Active : ObjectState.InActiveAndHiding);
            this.ToggleInventory(state);
        }


        private void PlaySound(string soundName)
        {
            ItemSoundManager.Instance.PlayCustomItemSound(soundName, this.transform, true);
        }
    }
}
