/*
 * Plays the volleyball sound once the ball settles in an attach area it has just joined. Attaching
 * subscribes a one-shot handler to that area's OnItemInPosition event; the handler unsubscribes on
 * its first call and plays the sound unless the ball is wrapped. Nothing is subscribed while the
 * town is loading.
 */
using DG.Tweening;
using DRATEREX.Town.Core;
using DRATEREX.Town.Street;
using UnityEngine;

namespace DRATEREX.Town.Holiday
{
	class BeachVolleyball : ItemDraggable
	{
		public override void OnAttachedToArea(ActionArea area)
		{
			base.OnAttachedToArea(area);

			// Attachments made during TownLoader loading skip the subscription, so restoring a
			// layout makes no sound.
			if (TownLoader.IsLoading())
			{
				return;
			}

			var attachArea = area as ActionAreaAttach;

			if (attachArea != null)
			{
				// Only attach areas raise OnItemInPosition; other area types are ignored.
				attachArea.OnItemInPosition += OnBallPositionInArea;
			}
		}

		private void OnBallPositionInArea(ActionAreaAttach area, ItemDraggable item)
		{
			// Unsubscribes before anything else, so each attach yields at most one sound.
			area.OnItemInPosition -= OnBallPositionInArea;

			if(!IsWrapped())
			{
                PlaySound("Beach_Volleyball");
			}
		}

		private void PlaySound(string soundName)
		{
			ItemSoundManager.Instance.PlayCustomItemSound(soundName, transform, true);
		}
	}
}
