/*
 * Toggles a small door between open and closed, switching matching colliders and animator objects
 * and playing the open or close sound. Each toggle locks further toggles until the chosen
 * animation reports completion. Optionally the toggle is refused while a linked attach area holds
 * objects, and that area is switched active or inactive to match the door and its contents.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using DRATEREX.Town.Core;

namespace DRATEREX.Town.Mall
{
    public class PetShopSmallDoorAnimation : MonoBehaviour
    {
        #region Editor Fields
        /// <summary>
        /// When set, a linked area holding any object blocks toggling.
        /// </summary>
        [SerializeField]
        private bool blockToggleIfOccuped = false;
        [SerializeField]
        private bool isOpen = false;
        [SerializeField]
        private GameObject openCollider = null;
        [SerializeField]
        private GameObject closedCollider = null;
        [SerializeField]
        private StreetSVGAnimator openAnimation = null;
        [SerializeField]
        private StreetSVGAnimator closedAnimation = null;
        /// <summary>
        /// When set, Start applies the inspector's isOpen state through Toggle, animation and sound
        /// included.
        /// </summary>
        [SerializeField]
        private bool AutoToggle = false;
        /// <summary>
        /// Optional area whose active state follows the door.
        /// </summary>
        [SerializeField]
        private ActionAreaAttach areaToDisable;
        #endregion
        
        #region Private Fields
        private const string openSound = "PetCarrier_Door_Open";
        private const string closeSound = "PetCarrier_Door_Close";
        /// <summary>
        /// False from a toggle until the animation's OnComplete fires.
        /// </summary>
        private bool canInteract = true;
        #endregion

        #region Public Methods
        private void Start()
        {
            if (this.AutoToggle)
            {
                // Pre-flips isOpen because Toggle flips it back, so the door ends in its inspector
                // state.
                this.isOpen = !this.isOpen;
                this.Toggle();
            }
        }

        public void Toggle()
        {
            if (this.canInteract == true)
            {
                // A refused toggle leaves canInteract true and changes nothing.
                if (this.blockToggleIfOccuped && this.areaToDisable != null && this.areaToDisable.PossessedObjects.Count != 0)
                {
                    return;
                }

                this.isOpen = !this.isOpen;
                
                this.openCollider.SetActive(this.isOpen);
                this.closedCollider.SetActive(!this.isOpen);

                this.openAnimation.gameObject.SetActive(this.isOpen);
                this.closedAnimation.gameObject.SetActive(!this.isOpen);

                // The animator for the new state restarts from progress 0.
                StreetSVGAnimator desiredAnimation = !this.isOpen ? this.closedAnimation : this.openAnimation;
                desiredAnimation.progress = 0f;
                desiredAnimation.Play();
                // Removing before adding keeps a single completion listener across toggles.
                desiredAnimation.OnComplete.RemoveListener(this.OnDoorAnimationComplete);
                desiredAnimation.OnComplete.AddListener(this.OnDoorAnimationComplete);

                if (this.areaToDisable)
                {
                    // The area is active when the door is open or the area is empty; a closed door
                    // with contents makes it inactive.
                    ObjectState state = (this.isOpen || this.areaToDisable.PossessedObjects.Count == 0) ? ObjectState.Active : ObjectState.InActive;
                    this.areaToDisable.ToggleArea(state, true);
                }

                ItemSoundManager.Instance.PlayCustomItemSound(!this.isOpen ? closeSound : openSound, this.transform, true);
                // Locks toggling; only OnDoorAnimationComplete unlocks it.
                this.canInteract = false;
            }
        }
        #endregion

        #region Protected Methods
        protected void OnDoorAnimationComplete(StreetSVGAnimator animator)
        {
            // Detaches itself, then re-enables toggling.
            animator.OnComplete.RemoveListener(this.OnDoorAnimationComplete);
            this.canInteract = true;
        }
        #endregion

        /// <summary>
        /// Returns the state after the last toggle, even while its animation is still playing.
        /// </summary>
        public bool IsOpen()
        {
            return isOpen;
        }
    }
}
