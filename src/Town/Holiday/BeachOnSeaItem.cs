/*
 * Handles a floating sea item that never attaches itself to an area. It only reacts to animals
 * landing in or leaving its own areas. When an animal settles, any running tween on the transform
 * is completed and a short bob down and back up plays with a splash sound. Reset stops sounds held
 * by car-attach areas it owns and forces any drag to end.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using DRATEREX.Town.Core;
using DRATEREX.Town.Street;
using UnityEngine;

namespace DRATEREX.Town.Holiday
{
	public class BeachOnSeaItem : ItemDraggable
	{
		protected override void OnDestroy()
		{
			base.OnDestroy();
			// Kills the transform's tweens without completing them, so nothing animates a
			// destroyed object.
			transform.DOKill(false);
		}

		public override void Reset()
		{
			base.Reset();

			// Every owned area that is a StreetStreet1CarAttachArea gets TryStopSound, so no sound
			// outlives the reset.
			for (int i = 0; i < ownedAreas.Count; i++)
			{
				if (ownedAreas[i] is StreetStreet1CarAttachArea)
				{
					(ownedAreas[i] as StreetStreet1CarAttachArea).TryStopSound();
				}
			}

            if (drag != null)
            {
                drag.ForceStopDragging();
            }
		}

		/// <summary>
		/// Left empty, so this item never snaps itself into an area.
		/// </summary>
		public override void TryToAttach(List<Type> ignoredAreaTypes, Vector2? desiredPosition, bool useTween = true)
		{
			// prevent anything
		}

		protected override void OnItemInPositionInOwnedArea(ActionAreaAttach area, ItemDraggable item)
		{
			base.OnItemInPositionInOwnedArea(area, item);

			if (item is Animal)
			{
				// DOKill(true) first jumps any running bob to its end. A second animal landing
				// during a bob then starts from the settled position instead of drifting lower.
				transform.DOKill(true);
				PlayShakeEffect();
			}
		}

		protected override void OnItemDetachedFromOwnedArea(ActionAreaAttach area, ItemDraggable item)
		{
			base.OnItemDetachedFromOwnedArea(area, item);

			if (item is Animal)
			{
				// Completing the tween on detach leaves the item at rest height instead of
				// mid-bob.
				transform.DOKill(true);
			}
		}

        private void PlayShakeEffect()
        {
            // Moves 0.3 units down over 0.3 s. With two Yoyo loops it goes down and then back up,
            // 0.6 s in all, ending where it started.
            var tween = transform.DOLocalMoveY(transform.localPosition.y - 0.3f, 0.3f);
            tween.SetEase(Ease.InOutQuad);
            tween.SetLoops(2, LoopType.Yoyo);

            LocalSceneManager.Instance.SoundPlayer.Play("SwimmingPool_SwimmingRing", this.transform);
        }
	}
}
