/*
 * Drives a megaphone item that a tap switches on and off. Each tap flips a shared on/off flag,
 * plays or stops the effect to match, and plays the first custom sound. Tapping is ignored while
 * the item is wrapped or while any of its custom sounds is still playing. Hiding, deactivating or
 * wrapping the item forces the flag off. When the item is held in or hovered over a left hand, it
 * is mirrored by setting its Y rotation to 180.
 */
using DG.Tweening;
using ZenvoRix;
using DRATEREX.Town.Core;
using UnityEngine;

namespace DRATEREX.Town.Holiday
{
    public class BeachMegaphoneItem : ItemDraggable
    {
		[SerializeField]
		private EffectController effect;

        /// <summary>
        /// True while the effect is meant to be playing. Taps flip it; ToggleObject and
        /// OnWrapEffectToggled force it back to false.
        /// </summary>
        private bool isOn;

		public override Vector3 GetRotationByType(ItemRotationType itemRotationType)
		{
			var result = base.GetRotationByType(itemRotationType);

			// The left-hand pose is mirrored only for an unwrapped megaphone. A wrapped one keeps
			// the base rotation.
			if(!IsWrapped() && itemRotationType == ItemRotationType.LeftHand)
			{
				result.y = 180f;
			}

			return result;
		}

		public override void OnItemTriggeredArea(ActionArea area)
		{
			base.OnItemTriggeredArea(area);

			// Applies the same 180 Y flip as GetRotationByType, but at the moment the item enters
			// a left-hand slot.
			if (!IsWrapped() && area is ActionAreaAnimalHandSlot && (area as ActionAreaAnimalHandSlot).HandSide == AnimalHandSide.Left)
			{
                transform.localEulerAngles = transform.localEulerAngles.CopyChangeY(180f);
			}
		}

        public override void ToggleObject(ObjectState state, bool withChildren = true)
        {
            base.ToggleObject(state, withChildren);

            // Both inactive states switch the effect off, so a hidden megaphone never keeps
            // playing.
            if(state == ObjectState.InActive || state == ObjectState.InActiveAndHiding)
            {
                isOn = false;
                ToggleEffect(isOn);
            }
        }

		protected override void OnItemTap()
		{
			base.OnItemTap();

			if (IsWrapped())
			{
				return;
			}

			// A tap while any custom sound is still playing does nothing, which stops rapid taps
			// from stacking sounds. The sound is played when switching on and when switching off.
			foreach (var customSound in customSounds)
			{
                if(ItemSoundManager.Instance.IsSoundPlaying(customSound.name))
				{
					return;
				}
			}

            isOn = !isOn;
            ToggleEffect(isOn);

            // Assumes customSounds has at least one entry.
            ItemSoundManager.Instance.PlayCustomItemSound(customSounds[0].name, transform, true);
		}

        protected override void OnWrapEffectToggled(bool wrapped, bool bySaveData, bool withChildren)
        {
            base.OnWrapEffectToggled(wrapped, bySaveData, withChildren);

            isOn = false;
            ToggleEffect(isOn);
        }

        /// <summary>
        /// Maps the flag straight onto the effect. Play(0f) is used for on and Stop for off.
        /// </summary>
        private void ToggleEffect(bool on)
        {
            if (on)
            {
                effect.Play(0f);
            }
            else
            {
                effect.Stop();
            }
        }
    }
}
