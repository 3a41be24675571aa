/*
 * Rings an alarm clock when it is picked up. Unless the item is wrapped, 0.2 s after a drag starts
 * it plays an animation, a particle effect and its first custom sound. All three stop after the
 * length of that sound's first clip. Invoke and CancelInvoke find the methods by name, so renaming
 * PlayAnimation or StopAnimation stops the timers from firing.
 */
using UnityEngine;

namespace DRATEREX.Town.Street
{
    using Core;

    public class StreetHouse1AlramClock : ItemDraggable
    {
        [SerializeField]
        private Animation animation;

        [SerializeField]
        private EffectController particle;
        
        private int soundID = -1;

        protected override void HandleOnDragStartSpecificActions()
        {
            base.HandleOnDragStartSpecificActions();
            if (!EffectManager.IsWrapped)
            {
                // Cancelling first means repeated drag starts within 0.2 s schedule only one ring.
                CancelInvoke("PlayAnimation");
                Invoke("PlayAnimation", 0.2f);
            }
        }

        private void PlayAnimation()
        {
            if (!animation.isPlaying)
            {
                animation.Play();
                particle.Play();

                // Keeps the sound handle so StopAnimation and OnDisable can stop it; -1 means no
                // sound is tracked.
                soundID = ItemSoundManager.Instance.PlayCustomItemSound(customSounds[0].name, transform, true);
                Invoke("StopAnimation", customSounds[0].audioClips[0].length);
            }
        }

        private void StopAnimation()
        {
            animation.Stop();
            particle.Stop();
            // Resets the animated transform's rotation so it does not keep the pose it had when
            // the animation was cut off.
            animation.transform.localEulerAngles = Vector3.zero;
            if (soundID != -1)
            {
                ItemSoundManager.Instance.StopCustomItemSound(soundID);
            }
            soundID = -1;
        }

        private void OnDisable()
        {
            if(soundID != -1)
            {
                ItemSoundManager.Instance.StopCustomItemSound(soundID);
            }
        }
    }
}
