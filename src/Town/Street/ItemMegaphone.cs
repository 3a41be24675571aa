/*
 * Lets a megaphone be switched by tapping, alternating between its two custom sounds. It faces the
 * other way when held in a right hand. The 180 degree Y flip is applied to the rotation reported
 * for the right hand and also directly on entering a right hand slot. A wrap toggle resets it to
 * 0, and wrapped items skip both the flip and the tap.
 */
using UnityEngine;

namespace DRATEREX.Town.Street
{
    using Core;
    using ZenvoRix;

    public class ItemMegaphone : ItemDraggable
    {
        /// <summary>
        /// Starts false, so the first tap sets it true and plays customSounds[0], and the next tap
        /// plays customSounds[1].
        /// </summary>
        private bool isOn = false;

        public override Vector3 GetRotationByType(ItemRotationType itemRotationType)
        {
            var rot =  base.GetRotationByType(itemRotationType);
            if (!IsWrapped() && itemRotationType == ItemRotationType.RightHand)
            {
                rot.y = 180;
            }
            return rot;
        }

        public override void OnItemTriggeredArea(ActionArea area)
        {
            base.OnItemTriggeredArea(area);
            if (!IsWrapped() && area is ActionAreaAnimalHandSlot)
            {
                if ((area as ActionAreaAnimalHandSlot).HandSide == AnimalHandSide.Right)
                {
                    transform.localEulerAngles = transform.localEulerAngles.CopyChangeY(180);
                }
            }
        }

        protected override void OnWrapEffectToggled(bool wrapped, bool bySaveData, bool withChildren)
        {
            base.OnWrapEffectToggled(wrapped, bySaveData, withChildren);
            transform.localEulerAngles = transform.localEulerAngles.CopyChangeY(0);
        }

        protected override void OnItemTap()
        {
            base.OnItemTap();
            if (IsWrapped())
                return;

            // A tap is ignored while any custom sound is still playing, so the on/off state cannot
            // flip in the middle of a sound.
            foreach (var sound in customSounds)
            {
                if (ItemSoundManager.Instance.IsSoundPlaying(sound.name))
                {
                    return;
                }
            }

            isOn = !isOn;
            ItemSoundManager.Instance.PlayCustomItemSound(!isOn ? customSounds[1].name : customSounds[0].name,
                transform, true);
        }
    }
}
