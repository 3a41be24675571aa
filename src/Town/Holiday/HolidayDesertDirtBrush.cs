/*
 * Plays a looping wipe sound while the dirt brush is dragged and moving. It stops the sound 0.1 s
 * after movement ends, or at once when the drag ends. The dirt effect plays while unwrapped and
 * Active and stops when wrapped or in any other state.
 */
using DG.Tweening;
using DRATEREX.Town.Core;
using UnityEngine;
using System.Collections;

namespace DRATEREX.Town.Holiday
{
	public class HolidayDesertDirtBrush : ItemDraggable
	{
		[SerializeField]
		private EffectController dirtEffect;

		/// <summary>
		/// Id of the wipe sound. OnMovingStop resets it to −1 after stopping.
		/// </summary>
		private int soundID;
		private Vector3 lastPosition = Vector3.zero;
		/// <summary>
		/// Handle of the pending delayed stop, cancelled and replaced on each move.
		/// </summary>
		private IEnumerator curInvoke;

		protected override void OnWrapEffectToggled(bool wrapped, bool bySaveData)
		{
			base.OnWrapEffectToggled(wrapped, bySaveData);

			if(wrapped)
			{
				dirtEffect.Stop();
			}
			else
			{
				dirtEffect.Play();
			}
		}

		protected override void ToggleOwnedAreas(ObjectState state, bool withChildren)
		{
			base.ToggleOwnedAreas(state, withChildren);

			if(state == ObjectState.Active)
			{
				dirtEffect.Play();
			}
			else
			{
				dirtEffect.Stop();
			}
		}

		protected override void HandleOnDraggingSpecificActions()
		{
			base.HandleOnDraggingSpecificActions();

			if(IsWrapped())
			{
				return;
			}

			// Acts only when the position changed since the last frame of dragging. A still brush
			// schedules nothing new, so a pending stop can fire.
			if(lastPosition != transform.position)
			{
				lastPosition = transform.position;

				if(ItemSoundManager.Instance.IsSoundPlaying(soundID))
				{
					// Debounce: each move while the sound plays pushes the stop 0.1 s later.
					// Frames at 60 fps keep pushing it, and 0.1 s without movement lets it fire.
					InvokeHelper.CancelInvoke(curInvoke);
						
					curInvoke = InvokeHelper.Invoke(OnMovingStop, 0.1f);
				}
				else
				{
					// When no sound is playing, a move starts the wipe sound.
					soundID = ItemSoundManager.Instance.PlayCustomItemSound("Beach_Sand_Wipe", transform, true);
				}
			}
		}

		protected override void HandleOnDragEndSpecificActions()
		{
			base.HandleOnDragEndSpecificActions();

			// Ending the drag stops the sound at once instead of waiting for the delayed stop.
			OnMovingStop();
		}

		private void OnMovingStop()
		{
			if(soundID != -1)
			{
				ItemSoundManager.Instance.StopCustomItemSound(soundID);
				soundID = -1;
			}
		}
	}
}
