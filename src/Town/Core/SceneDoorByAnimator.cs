/*
 * Drives the door visual by playing each listed animator in the open or closed direction, and
 * blocks input until the last one finishes.
 */
using UnityEngine;
using EasyEditor;

namespace DRATEREX.Town.Core {
    public class SceneDoorByAnimator : SceneDoorBase {
        [Inspector(group = "Door animators")]
        [SerializeField] private System.Collections.Generic.List<StreetSVGAnimator> animators = new System.Collections.Generic.List<StreetSVGAnimator>();

        protected override void ToggleDoorVisual(bool on) {
            PlayDoorAnimation(on);
        }
        
        protected virtual void PlayDoorAnimation(bool open) {
            StreetSVGAnimator animator = null;
            for (int i = 0; i < animators.Count; i++) {
                animator = animators[i];
                animator.direction = open;
                animator.Play();                
            }
            
            // Only the last animator in the list gets the completion listener and clears
            // canInteract. With an empty list nothing plays and input stays enabled.
            if (animator != null) {
                animator.OnComplete.RemoveListener(OnDoorAnimationComplete);
                animator.OnComplete.AddListener(OnDoorAnimationComplete);
                canInteract = false;
            }
        }

        protected virtual void OnDoorAnimationComplete(StreetSVGAnimator animator) {
            // Detaching here keeps one listener per animation.
            animator.OnComplete.RemoveListener(OnDoorAnimationComplete);
            canInteract = true;
        }
    }
}
