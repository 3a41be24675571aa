/*
 * Models a draggable axe that plays a cut animation while it hovers over the area named
 * "BeanStalkHover". Hovering anywhere else stops the animation, and so does ending a drag. Hover
 * callbacks set bHovering, and each TriggerHooverAreas pass clears it. When a pass finds the flag
 * already cleared, no hover arrived since the previous pass, so the animation is stopped.
 */
using UnityEngine;
using DRATEREX.Town.Core;

namespace DRATEREX.Town.Pets
{
    public class FairytaleRideGiantAxeItem : ItemDraggable
    {
        [SerializeField]
        private Animation cutAnimation;
        [SerializeField]
        private string animationName = "GiantAxeCut";

        [SerializeField]
        private string axeSwordSwing = "FairyTailRide_AxeSword_Swing";
        [SerializeField]
        private string axeSwordCut = "FairyTailRide_AxeSword_Swing";

        /// <summary>
        /// -1 means no sound; StopSound and IsPlayingSound ignore ids of zero or below.
        /// </summary>
        private int soundSwingID = -1;
        private int soundCutID = -1;

        protected override void HandleOnDragEndSpecificActions()
        {
            base.HandleOnDragEndSpecificActions();
            if (cutAnimation.isPlaying)
            {
                StopAnimation();
            }
        }

        /// <summary>
        /// Starts true so the first TriggerHooverAreas pass only clears it instead of stopping
        /// anything.
        /// </summary>
        private bool bHovering = true;

        protected override void OnHoveringOverArea(ActionArea area)
        {
            base.OnHoveringOverArea(area);

            if (area.name == "BeanStalkHover" && !IsWrapped())
            {
                // Starting the animation stops any previous cut sound; while the animation keeps
                // running, the cut sound is started again whenever it is not playing.
                if (!cutAnimation.isPlaying)
                {
                    cutAnimation.Play();
                    StopSound(soundCutID);
                }
                else
                {
                    if (!IsPlayingSound(soundCutID))
                    {
                        soundCutID = PlaySound(axeSwordCut);
                    }
                }

                bHovering = true;
            }
            else
            {
                if(cutAnimation.isPlaying)
                {
                    StopAnimation();
                }
            }
        }

        protected override void TriggerHooverAreas()
        {
            base.TriggerHooverAreas();

            if(bHovering)
            {
                bHovering = false;
            }
            else if(cutAnimation.isPlaying)
            {
                StopAnimation();
            }
        }

        private void StopAnimation()
        {
            StopSound(soundSwingID);
            StopSound(soundCutID);

            cutAnimation.Stop();
            // Rewinding and sampling at time zero puts the axe back in its first-frame pose
            // instead of freezing it mid-swing.
            cutAnimation[animationName].time = 0;
            cutAnimation[animationName].clip.SampleAnimation((cutAnimation.gameObject), 0.0f);
        }

        private int PlaySound(string soundName)
        {
            return ItemSoundManager.Instance.PlayCustomItemSound(soundName, transform, true);
        }

        private void StopSound(int soundId)
        {
            if(soundId > 0)
            {
                ItemSoundManager.Instance.StopCustomItemSound(soundId);
            }
        }

        private bool IsPlayingSound(int soundId)
        {
            return soundId > 0 && ItemSoundManager.Instance.IsSoundPlaying(soundId);
        }
    }
}
