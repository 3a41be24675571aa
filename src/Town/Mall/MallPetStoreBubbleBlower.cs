/*
 * Bubble blower whose particle effect and first custom sound run while it is dragged for longer
 * than tapTriggerTime, or are toggled by a tap. A long drag starts the effect after 0.2s and stops
 * it at drag end. A short drag leaves the current state alone. Deactivation, wrapping and Reset
 * always stop the effect.
 */
using UnityEngine;
using DRATEREX.Town.Core;

namespace DRATEREX.Town.Mall
{
    public class MallPetStoreBubbleBlower : ItemDraggable
    {
        [SerializeField]
        private EffectController particle;

        bool isPlayingEffect;

        /// <summary>
        /// Time.time at drag start, used to tell a tap from a hold.
        /// </summary>
        float dragStartT;
        /// <summary>
        /// Seconds a drag must last before it counts as a hold rather than a tap.
        /// </summary>
        float tapTriggerTime = 0.2f;

        /// <summary>
        /// -1 means no sound is playing; otherwise it holds the id needed to stop it.
        /// </summary>
        int soundID = -1;

        protected override void HandleOnDragStartSpecificActions()
        {
            base.HandleOnDragStartSpecificActions();
            dragStartT = Time.time;
        }


        protected override void HandleOnDraggingSpecificActions()
        {
            // Example: a drag started at t=5.0 turns the effect on on the first drag frame after
            // t=5.2.
            if(!isPlayingEffect && (Time.time - dragStartT) > tapTriggerTime )
            {
                ToggleEffect(true);
            }
            base.HandleOnDraggingSpecificActions();
        }


        protected override void HandleOnDragEndSpecificActions()
        {
            // Drags of 0.2s or less end without stopping, so an effect switched on by a tap keeps
            // running.
            if (isPlayingEffect && (Time.time - dragStartT) > tapTriggerTime)
            {
                ToggleEffect(false);
            }
            // Clearing the start time makes later elapsed-time checks measure from zero.
            dragStartT = 0;
            base.HandleOnDragEndSpecificActions();
        }


        protected override void OnItemTap()
        {
            base.OnItemTap();
            ToggleEffect(!isPlayingEffect);
        }


        public override void ToggleObject(ObjectState state, bool withChildren)
        {
            base.ToggleObject(state, withChildren);

            // Any non-Active state, including hiding, stops particles and sound.
            if (state != ObjectState.Active)
            {
                this.ToggleEffect(false);
            }
        }

        protected override void OnWrapEffectToggled(bool wrapped, bool fromSaveData)
        {
            // Stops the effect before the base wrap logic runs.
            this.ToggleEffect(false);
            base.OnWrapEffectToggled(wrapped, fromSaveData);
        }

        public override void Reset()
        {
            base.Reset();
            this.ToggleEffect(false);
        }

        private void ToggleEffect(bool isOn)
        {
            // A wrapped blower never plays, even when isOn is true.
            if(isOn && !IsWrapped())
            {
                particle.Play();

                // Only the first entry of customSounds is used, and only when no sound id is
                // already held.
                if(customSounds.Count > 0 && soundID == -1)
                {
                    soundID = ItemSoundManager.Instance.PlayCustomItemSound(this.customSounds[0].name, this.transform, true);
                }
            }
            else
            {
                particle.Stop();

                if (soundID != -1)
                {
                    ItemSoundManager.Instance.StopCustomItemSound(soundID);
                    soundID = -1;
                }
            }
            this.isPlayingEffect = isOn;
        }
    }
}
