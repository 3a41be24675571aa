/*
 * Normal room with animated doors. Tapping the door checker toggles isOpenedDoor when the last
 * door animation has finished. Each door animator then plays in the new direction and the room's
 * attach areas turn on when open and off when closed. An open or close sound plays, replacing any
 * sound still playing.
 */
using DRATEREX.Town.Core;
using UnityEngine;

namespace DRATEREX.Town.Pets
{
	public class PetResortHotelRoomHaveAnimation : PetResortHotelRoomNormal
	{
		[SerializeField]
		private StreetSVGAnimator[] doorAnimation;
		[SerializeField]
		private ActionAreaAttach[] area;
		[SerializeField]
		private bool isOpenedDoor;
		[SerializeField]
		private DPTapChecker doorTapChecker;
		[SerializeField]
		private string openDoorSound;
		[SerializeField]
		private string closeDoorSound;

		private bool isFinishAnimation;
		private int soundId = -1;

		public override void Initialize()
		{
			base.Initialize();

            // Runs in edit mode too, so the areas match the serialized door state.
            for (int i = 0; i < area.Length; i++)
            {
                area[i].ToggleArea(isOpenedDoor ? ObjectState.Active : ObjectState.InActive, true);
            }

			if (Application.isPlaying)
			{
				isFinishAnimation = true;
				if(doorTapChecker != null)
				{
					doorTapChecker.OnTap += OnTap;
				}

                for (int i = 0; i < doorAnimation.Length; i++)
                {
                    doorAnimation[i].OnComplete.AddListener(OnComplete);
                }
			}
		}

		public override void Reset()
		{
			base.Reset();
			if(doorTapChecker)
			{
				doorTapChecker.OnTap -= OnTap;
			}

            for (int i = 0; i < doorAnimation.Length; i++)
            {
                doorAnimation[i].OnComplete.RemoveListener(OnComplete);
            }
		}

		private void OnTap(TapInfo info)
		{
			// Taps during a door animation are ignored; a completing animator clears the flag
			// through OnComplete.
			if (isFinishAnimation == false)
            {
				return;
            }

			isOpenedDoor = !isOpenedDoor;

			DoorState(isOpenedDoor);

			PlaySound(isOpenedDoor == false ? closeDoorSound : openDoorSound);
		}

		private void OnComplete(StreetSVGAnimator SVGAnimator)
		{
			isFinishAnimation = true;
		}

		private void DoorState(bool isOpen)
        {
			for (int i = 0; i < doorAnimation.Length; i++)
			{
				isFinishAnimation = false;
				// direction takes the open flag, so the same clip plays toward open or closed.
				doorAnimation[i].direction = isOpen;
				doorAnimation[i].Restart();
			}

			for (int i = 0; i < area.Length; i++)
            {
                area[i].ToggleArea(isOpen ? ObjectState.Active : ObjectState.InActive, true);
            }
        }

		private void PlaySound(string soundName)
		{
			// A soundId of −1 means nothing has played yet; otherwise the previous door sound is
			// stopped first.
			if(soundId >= 0)
			{
				LocalSceneManager.Instance.SoundPlayer.Stop(soundId, -1f);
			}
			soundId = LocalSceneManager.Instance.SoundPlayer.Play(soundName, transform);
		}
	}
}
