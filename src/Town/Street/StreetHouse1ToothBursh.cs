/*
 * A draggable toothbrush with no clicked state. While it is unwrapped, dragging shows the selected
 * frame and rotates it a quarter turn, and releasing restores both. Hovering over an animal mouth
 * turns on the brushing effect and a brush sound. The sound stops 0.1 seconds after the last mouth
 * hover, or at once on drag end, using Unity's name-based Invoke.
 */
using DG.Tweening;
using DRATEREX.Town.Core;
using SVGImporter;
using UnityEngine;

namespace DRATEREX.Town.Street
{
    public class StreetHouse1ToothBursh : ItemDraggable
    {
        [SerializeField] private SVGFrameAnimator frame;

        private Tween tween;
        /// <summary>
        /// -1 means no brush sound is held; checked so repeated hovers do not start overlapping
        /// sounds.
        /// </summary>
        private int soundID = -1;
        private Vector3 rotateEulerAngles = new Vector3(0, 0, 90);

        #region Unity methods

        protected override void OnHoveringOverArea(ActionArea area)
        {
            base.OnHoveringOverArea(area);

            if (area is ActionAreaAnimalMouth)
            {
                (area as ActionAreaAnimalMouth).ToggleToothBrushEffect(true);
                if (soundID == -1)
                {
                    soundID = ItemSoundManager.Instance.PlayCustomItemSound("ToothbrushBrush", transform, false);
                }
                // Each hover cancels the pending stop and schedules a new one, so the sound ends
                // 0.1 s after hovering stops.
                CancelInvoke(nameof(StopBrushSound));
                Invoke(nameof(StopBrushSound), 0.1f);
            }
        }

        #endregion

        #region Override methods

        protected override void HandleOnDragStartSpecificActions()
        {
            base.HandleOnDragStartSpecificActions();
            if (!IsWrapped())
            {
                frame.frameIndex = 1; // Show selected frame.
                // The tween is killed and restarted only when the transform is not already at the
                // drag pose.
                if (transform.localEulerAngles != rotateEulerAngles)
                {
                    TryKillTweener();
                    tween = transform.DOLocalRotate(rotateEulerAngles, 0.1f);
                }
            }
        }

        protected override void HandleOnDragEndSpecificActions()
        {
            base.HandleOnDragEndSpecificActions();
            if (!IsWrapped())
            {
                frame.frameIndex = 0; // Show actual frame.
                TryKillTweener();
                tween = transform.DOLocalRotate(Vector3.zero, 0.1f);

                // Drops the pending delayed stop and stops the sound now, so releasing ends it
                // without the 0.1 s wait.
                CancelInvoke(nameof(StopBrushSound));
                StopBrushSound();
            }
        }

        private void StopBrushSound()
        {
            if (soundID != -1)
            {
                ItemSoundManager.Instance.StopCustomItemSound(soundID);
                soundID = -1;
            }
        }

        #endregion

        #region Lifecycle methods

        protected override void OnDestroy()
        {
            base.OnDestroy();
            TryKillTweener();
        }

        #endregion

        /// <summary>
        /// The IsActive check skips tweens that have already completed or been killed.
        /// </summary>
        private void TryKillTweener()
        {
            if (tween != null && tween.IsActive())
            {
                tween.Kill();
            }
        }
    }
}
