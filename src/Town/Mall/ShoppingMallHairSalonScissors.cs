/*
 * Animates the scissors opening and closing while they are dragged, and plays a sound while they
 * are over a hair-change area. A drag start turns the cutting loop on and a drag end turns it off.
 * The loop runs two blade tweens that start the other move on completion. Each drag step raycasts
 * three units above the scissors, starting the sound on entering an area and stopping it on
 * leaving.
 */
namespace DRATEREX.Town.Mall {
    using DG.Tweening;
    using DRATEREX.Town.Core;
    using System.Collections.Generic;
    using UnityEngine;
    using DRATEREX;

    public class ShoppingMallHairSalonScissors : ItemHairCutter {
        [SerializeField] private Transform leftSide;
        [SerializeField] private Transform rightSide;
        [SerializeField] private const string itemUseSound= "Item_Scissors";
        /// <summary>
        /// Local z angles in degrees that the two blades rotate to when open.
        /// </summary>
        private const float leftRotation = -20;
        private const float rightRotation = 20;

        private Tween leftTween;
        private Tween rightTween;
        /// <summary>
        /// Turns the open and close loop on or off; when false the loop ends after the next close.
        /// </summary>
        private bool animate;

        bool IsDraggingOverAnimals;
        private int soundID = -1;

        protected override void HandleOnDraggingSpecificActions() {
            base.HandleOnDraggingSpecificActions();
            if (IsWrapped()) {
                return;
            }

            List<ActionAreaChangeHair> hitAreas = new List<ActionAreaChangeHair>();
            // The check point sits three units above the scissors rather than at their origin.
            bool hitInteraction = SortedRaycaster.RaycastForwardUnsorted<ActionAreaChangeHair>(transform.position + (Vector3.up * 3), -1, out hitAreas);
            // Starts only on entering an area, not on every drag step.
            if (hitInteraction && hitAreas.Count > 0 && !IsDraggingOverAnimals) {
                this.Play();
            }
            
            if (hitAreas.Count < 1 && IsDraggingOverAnimals)
            {
                this.Stop();
            }
        }
        protected override void HandleOnDragStartSpecificActions() {
            base.HandleOnDragStartSpecificActions();
            ToggleCuttingAnimation(true);
        }

        protected override void HandleOnDragEndSpecificActions() {
            base.HandleOnDragEndSpecificActions();
            ToggleCuttingAnimation(false);
            if (IsDraggingOverAnimals)
            {
                this.Stop();
            }
           
        }

        protected override void OnDestroy() {
            base.OnDestroy();
            if (leftTween != null) {
                leftTween.Kill();
            }
            if (rightTween != null) {
                rightTween.Kill();
            }
        }

        /// <summary>
        /// Setting the flag first matters, since OpenScissors checks it.
        /// </summary>
        void ToggleCuttingAnimation(bool enabled) {
            animate = enabled;
            if (animate) {
                OpenScissors();
            }
            else {
                CloseScissors();
            }
        }

        void OpenScissors() {
            // Ends the loop here: once animate is false, the close that finishes next does not
            // reopen the blades.
            if (!animate) {
                return;
            }
            leftTween = leftSide.DOLocalRotate(new Vector3(0f, 0f, leftRotation), 0.5f);
            // Only the right blade's tween calls back, so the two blades stay in step over the
            // same 0.5 seconds.
            rightTween = rightSide.DOLocalRotate(new Vector3(0f, 0f, rightRotation), 0.5f).OnComplete(CloseScissors);
        }

        void CloseScissors() {
            leftTween = leftSide.DOLocalRotate(Vector3.zero, 0.5f);
            // Closing always runs to completion; its callback is what tries to open again.
            rightTween = rightSide.DOLocalRotate(Vector3.zero, 0.5f).OnComplete(OpenScissors);
        }
        void Play()
        {
            
            print("startItem_Scissors");
            this.IsDraggingOverAnimals = true;
            // The id is kept so Stop can end this sound.
            soundID=ItemSoundManager.Instance.PlayCustomItemSound(itemUseSound, transform);
        }

        void Stop()
        {
            

            print("stopItem_Scissors");
            this.IsDraggingOverAnimals = false;
            ItemSoundManager.Instance.StopCustomItemSound(soundID);
        }
    }
}
