/*
 * Drives a surfboard that, like the sea item, never attaches itself to an area. Starting a drag
 * plays every board effect and the board sound; ending the drag stops both. Initialize stops the
 * effects so a new board starts quiet. Reset stops sounds of owned car-attach areas and forces any
 * drag to end. The effect array is null-checked before each pass, and the last sound id is kept so
 * its sound can be stopped.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using DRATEREX.Town.Core;
using DRATEREX.Town.Street;
using UnityEngine;

namespace DRATEREX.Town.Holiday
{
	public class BeachSurfboard : ItemDraggable
	{
		/// <summary>
		/// All entries are played or stopped together. They are looped by index, so no entry may be
		/// null.
		/// </summary>
		[SerializeField]
		private EffectController[] boardEffect;

        [SerializeField]
        private string boardSoundName;

        private bool hasAnimal;
        /// <summary>
        /// Id from the last PlaySound. −1 means no sound has been started.
        /// </summary>
        private int soundId = -1;

		public override void Initialize()
		{
			base.Initialize();

			if(boardEffect != null)
			{
				// Effects start stopped, so they run only while the board is dragged.
				StopEffect();
			}
		}

		protected override void OnDestroy()
		{
			base.OnDestroy();
		}

		public override void Reset()
		{
			base.Reset();

			// Stops sounds on each owned StreetStreet1CarAttachArea during reset.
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
		/// Left empty, so the board never snaps itself into an area.
		/// </summary>
		public override void TryToAttach(List<Type> ignoredAreaTypes, Vector2? desiredPosition, bool useTween = true)
		{
			// prevent anything
		}

		protected override void HandleOnDragStartSpecificActions()
		{
			base.HandleOnDragStartSpecificActions();

			if(boardEffect != null)
			{
				PlayEffect();
			}

			// PlaySound is called without a null check on boardSoundName, whatever the effect
			// array holds.
			PlaySound(boardSoundName);
		}

		protected override void HandleOnDragEndSpecificActions()
		{
			base.HandleOnDragEndSpecificActions();

			if (boardEffect != null)
			{
				StopEffect();
			}

			// Ending the drag stops the sound started at drag start.
			StopSound();
		}

		private void OnItemInPosition(ActionAreaAttach area, ItemDraggable item)
		{
            hasAnimal = true;
		}

		private void OnItemDetached(ActionAreaAttach area, ItemDraggable item)
		{
            hasAnimal = false;
		}

		private void PlayEffect()
		{
			for (int i = 0; i < boardEffect.Length; i++)
            {
                boardEffect[i].Play();
			}
		}

		private void StopEffect()
		{
			for (int i = 0; i < boardEffect.Length; i++)
			{
				boardEffect[i].Stop();
			}
		}

        private void PlaySound(string soundName)
        {
            // Stops any sound still tracked before starting the next one, so two drags do not
            // overlap their sounds.
            StopSound();

            soundId = ItemSoundManager.Instance.PlayCustomItemSound(soundName, transform, true);
        }

		private void StopSound()
		{
			// A stop happens only when a sound id has been recorded.
			if (soundId > -1)
			{
                ItemSoundManager.Instance.StopCustomItemSound(soundId);
			}
		}
    }
}
