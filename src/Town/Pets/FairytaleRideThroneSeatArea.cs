/*
 * Reacts to items placed on the throne slot: a pet shows the magic mirror face, an animal moves
 * the guards, and any item starts a rejoicing sound and a sunray effect. Interrupting the action
 * reverses these steps and stops the sound.
 */
using DRATEREX.Town.Mall;
using DRATEREX.Town.Core;
using UnityEngine;

namespace DRATEREX.Town.Pets
{
	public class FairytaleRideThroneSeatArea : ActionAreaAttachSlot
	{
		[SerializeField]
		private FairytaleRideMagicMirror magicMirror;

		[SerializeField]
		private EffectController sunrayEffect;

		[SerializeField]
		private FairytaleRideGuard[] guardsAnimation;

		private int soundId = -1;

		protected override void OnItemPositioned(ItemDraggable itemDraggable)
		{
			base.OnItemPositioned(itemDraggable);
			// Pet is tested before Animal; any other item type gets only the sound and the effect.
			if (itemDraggable is ItemPet)
			{
				this.magicMirror.ShowFace();
			}
			else if(itemDraggable is Animal)
			{
				for (int i = 0; i < this.guardsAnimation.Length; i++)
				{
					this.guardsAnimation[i].GuardMove(false);
				}
			}
			soundId = LocalSceneManager.Instance.SoundPlayer.Play("FairyTailRide_Throne_GloriousRejoice", this.transform);
			this.sunrayEffect.Play();
		}

		protected override void OnActionInterrupted(ItemDraggable itemDraggable)
		{
			base.OnActionInterrupted(itemDraggable);
			if (itemDraggable is ItemPet)
			{
				this.magicMirror.HideFace();
			}
			else if(itemDraggable is Animal)
			{
				for (int i = 0; i < this.guardsAnimation.Length; i++)
				{
					this.guardsAnimation[i].GuardBack(false);
				}
			}
			this.sunrayEffect.Stop();
			// soundId starts at -1, so nothing is stopped if no item was ever positioned.
			if(soundId >= 0)
			{
				LocalSceneManager.Instance.SoundPlayer.Stop(soundId);
			}
		}
	}
}
