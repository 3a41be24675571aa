/*
 * A draggable phone that a tap toggles on and off while it is unwrapped. Turning it on plays a
 * particle effect, shows an on-screen effect and starts a phone sound, and turning it off reverses
 * all three. Wrapping the phone turns it off, and any state other than Active stops its sound. The
 * sound id from SetOn is kept so SetOff or ToggleObject can stop that exact sound.
 */
using DRATEREX.Town.Core;
using UnityEngine;

namespace DRATEREX.Town.Street
{
    public class StreetHouse1Phone : ItemDraggable
    {
        [SerializeField] private EffectController particleEffect;
        [SerializeField] private GameObject onScreenEffect;

        /// <summary>
        /// Tracks on or off so a tap knows which way to flip; set only by SetOn and SetOff.
        /// </summary>
        private bool isOn;
        private int soundID = -1;

        #region Override methods

        public override void Initialize()
        {
            base.Initialize();
            // Subscribes only in play mode; removing the handler first keeps repeated Initialize
            // calls from adding it twice.
            if (Application.isPlaying)
            {
                EffectManager.OnWrapEffectToggled -= OnWrapEffectToggled;
                EffectManager.OnWrapEffectToggled += OnWrapEffectToggled;
            }
        }

        #endregion

        #region Game action methods

        /// <summary>
        /// Turn off phone.
        /// </summary>
        protected override void OnWrapEffectToggled(bool isWrapped, bool bySaveData)
        {
            base.OnWrapEffectToggled(isWrapped, bySaveData);
            if (isWrapped)
            {
                SetOff();
            }
        }

        protected override void OnItemTap()
        {
            if (!IsWrapped())
            {
                ToggleState();
            }
            base.OnItemTap();
        }

        public override void ToggleObject(ObjectState state, bool withChildren)
        {
            base.ToggleObject(state, withChildren);

            if (state != ObjectState.Active)
            {
                ItemSoundManager.Instance.StopCustomItemSound(soundID);
                soundID = -1;
            }
        }

        /// <summary>
        /// Turn on and turn off phone.
        /// </summary>
        private void ToggleState()
        {
            if (isOn)
            {
                SetOff();
            }
            else
            {
                SetOn();
            }
        }

        /// <summary>
        /// Turn on phone.
        /// </summary>
        private void SetOn()
        {
            particleEffect.Play();
            onScreenEffect.SetActive(true);
            
            // Keeps the returned id so the sound can be stopped later; -1 means no phone sound is
            // held.
            soundID = ItemSoundManager.Instance.PlayCustomItemSound(
                "Phone", transform, true);

            isOn = true;
        }

        /// <summary>
        /// Turn off phone.
        /// </summary>
        private void SetOff()
        {
            particleEffect.Stop();
            onScreenEffect.SetActive(false);
            
            ItemSoundManager.Instance.StopCustomItemSound(soundID);
            soundID = -1;
            
            isOn = false;
        }

        #endregion
    }

}
