/*
 * A tumbler toy that loops an idle animation and, when tapped, shakes with a sound, then returns
 * to idle through a delayed InvokeHelper call. soundId and cacheEnumerator hold the current sound
 * and the pending reset. A new tap, a pickup by an animal, or a detach stops that sound and
 * cancels that reset before doing anything else.
 */
using UnityEngine;
using DRATEREX.Town.Core;

namespace DRATEREX.Town.Mall
{
	public class MallPlayGroundTumblerItem : ItemDraggable 
	{
		[SerializeField]
		private Animation currentAnimation;

		[SerializeField]
		private string soundName 		= "Playground_Tumblr";

		private string idleAnimationName = "PlayGroundTumblerIdle";

		private string shakeAnimationName = "PlayGroundTumblerShake";

		private bool isTapItem;

		public override void Initialize()
		{
			base.Initialize();

			// The idle animation plays only at runtime, not when Initialize runs in edit mode.
			if(Application.isPlaying)
				currentAnimation.Play(idleAnimationName);
		}

		private int soundId = -1;

		public override void OnItemTriggeredArea(ActionArea area)
		{
			base.OnItemTriggeredArea(area);

			// A triggered area restarts the idle loop unless a tap has set isTapItem; only a
			// detach clears that flag.
			if(!isTapItem)
				currentAnimation.Play(idleAnimationName);
		}

		private System.Collections.IEnumerator cacheEnumerator;

		protected override void HandleOnAttachedToAnimalHand(Animal animal)
		{
			base.HandleOnAttachedToAnimalHand(animal);

			// Both clips are rewound and sampled at time 0 so the toy shows their first frame
			// before the animation stops.
			currentAnimation[idleAnimationName].time = 0f;
			currentAnimation[shakeAnimationName].time = 0f;

			currentAnimation.Sample();
			currentAnimation.Stop();

			if(cacheEnumerator != null)
				InvokeHelper.CancelInvoke(cacheEnumerator);
			if(soundId >= 0)
				ItemSoundManager.Instance.StopCustomItemSound(soundId);
			soundId = -1;
		}

		public override void OnDetachedFromArea(ActionArea area)
		{
			base.OnDetachedFromArea(area);

			if(cacheEnumerator != null)
				InvokeHelper.CancelInvoke(cacheEnumerator);
			
			currentAnimation.Stop();

			if(soundId >= 0)
				ItemSoundManager.Instance.StopCustomItemSound(soundId);
			soundId = -1;

			this.isTapItem = false;
			// After the animations stop, the local rotation is zeroed.
			this.transform.localEulerAngles = Vector3.zero;
		}

		protected override void OnItemTap()
		{
			base.OnItemTap();

			this.isTapItem = true;
			currentAnimation.Play(shakeAnimationName);
			// The previous tap's sound is stopped before a new one starts; the new id is -1 if
			// ItemSoundManager refuses to play it.
			if(soundId >= 0)
				ItemSoundManager.Instance.StopCustomItemSound(soundId);
			soundId = ItemSoundManager.Instance.PlayCustomItemSound(soundName, this.transform, true);

			if(cacheEnumerator != null)
				InvokeHelper.CancelInvoke(cacheEnumerator);
			cacheEnumerator = InvokeHelper.Invoke(() => {
				currentAnimation.Play(idleAnimationName);
				if(soundId >= 0)
					ItemSoundManager.Instance.StopCustomItemSound(soundId);
				soundId = -1;
			}, 5);
		}
	}
}
