/*
 * Draggable wild animal whose graphic, colliders and animations come from WildAnimalManager data
 * for its type. After the scene reports it is initialized, each finished animation schedules a
 * random next one after a delay. Taps, unwrapping and release from a frozen cube force an
 * immediate active animation, while being held, caught or frozen limits the choice to idle ones.
 * Active animations raise start and finish events and can play a looping sound, which is stopped
 * when the animation finishes or the animal is wrapped.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using DRATEREX.Town.Core;
using SVGImporter;
using UnityEngine;
using Random = UnityEngine.Random;
using WrapMode = DRATEREX.Town.Core.WrapMode;
namespace DRATEREX.Town.Holiday
{
	public class ItemWildAnimal : ItemDraggable
	{
		[SerializeField]
		WildAnimalTypes wildAnimalType;
		[SerializeField]
		protected SVGRenderer visual;
		[SerializeField]
		protected StreetSVGAnimator svgAnimation;
		[SerializeField]
		protected BoxCollider2D catchingCheckCollider;
		[SerializeField]
		protected BoxCollider2D treatAreaCollider;
		[SerializeField]
		protected Transform treatPoint;
		public bool IsBeDragging { get { return isBeDragging; } }
		public bool IsPlayingActiveAnimation { get; private set; }
		public WildAnimalTypes WildAnimalType { get { return wildAnimalType; } }
		public Action<ItemWildAnimal> OnActiveAnimationStart;
		public Action<ItemWildAnimal> OnActiveAnimationFinished;
		/// <summary>
		/// Flags that steer which animations are chosen: drag start clears caught and frozen, and
		/// attaching to an area sets both from the area type.
		/// </summary>
		protected bool isInHand, isBeCatched, isBeDragging, isBeFrozen;
		/// <summary>
		/// Handles of pending delayed calls; CancelAnimationInvoke cancels both and nulls them.
		/// </summary>
		protected IEnumerator animationInvoke;
		protected IEnumerator soundInvoke;
		protected WildAnimalManager.WildAnimalData currentData;
		protected SVGAsset normalSVG;
		protected ActionArea parentArea;
		private Animal parentAnimal;
		/// <summary>
		/// Handle of the custom sound now playing, or -1 when there is none.
		/// </summary>
		protected int soundID = -1;
		/// <summary>
		/// Stays false until the scene initialized event, and until then TryToPlayRandomAnimation
		/// does nothing.
		/// </summary>
		private bool isInited;
		public override void Reset()
		{
			base.Reset();
			isInHand = false;
			CancelAnimationInvoke();
		}
		public override void Initialize()
		{
			base.Initialize();
			if (Application.isPlaying)
			{
				// Removing listeners and unsubscribing first keeps repeated Initialize calls from
				// registering the handlers twice.
				svgAnimation.OnComplete.RemoveAllListeners();
				svgAnimation.OnComplete.AddListener(OnAnimationComplete);
				LocalSceneManager.Instance.OnSceneInitialized -= OnSceneInited;
				LocalSceneManager.Instance.OnSceneInitialized += OnSceneInited;
			}
		}
		private void OnSceneInited()
		{
			isInited = true;
			TryToPlayRandomAnimation();
		}
		public void OnValidate()
		{
			// UpdateVisual reads manager data, so in the editor it runs only when the manager
			// asset loads.
			if (WildAnimalManager.Instance != null)
			{
				UpdateVisual();
			}
		}
		protected override void HandleOnAttachedToAnimalHand(Animal animal)
		{
			base.HandleOnAttachedToAnimalHand(animal);
			parentAnimal = animal;
			isInHand = true;
			CancelAnimationInvoke();
			TryToPlayRandomAnimation();
		}
		protected override void HandleOnDetachedFromAnimalHand()
		{
			base.HandleOnDetachedFromAnimalHand();
			isInHand = false;
		}
		protected override void HandleOnDragStartSpecificActions()
		{
			base.HandleOnDragStartSpecificActions();
			isBeDragging = true;
			isBeCatched = false;
			// Dragging frees the animal from a butterfly area or frozen cube, so the idle-only
			// rule stops applying.
			isBeFrozen = false;
		}
		protected override void HandleOnDragEndSpecificActions()
		{
			base.HandleOnDragEndSpecificActions();
			isBeDragging = false;
		}
		protected override void OnItemTap()
		{
			base.OnItemTap();
			CancelAnimationInvoke();
			TryToPlayRandomAnimation(true, true);
		}
		public override void OnAttachedToArea(ActionArea area)
		{
			base.OnAttachedToArea(area);
			parentArea = area;
			// The area may sit under an animal; keeping that animal lets PlayActiveSound check
			// whether it is docked or asleep.
			parentAnimal = area.GetComponentInParent<Animal>();
			isBeCatched = area is HolidayButterflyArea;
			isBeFrozen = area is HolidayMountainFrozenCube;
		}
		public override void ApplySaveData(SaveData data)
		{
			base.ApplySaveData(data);
			WildAnimalSaveData wildAnimalData = (WildAnimalSaveData)data;
			wildAnimalType = wildAnimalData.wildAnimalType;
			UpdateVisual();
		}
		public override SaveData GetSaveData()
		{
			WildAnimalSaveData data = new WildAnimalSaveData((ItemSaveData)base.GetSaveData());
			data.wildAnimalType = wildAnimalType;
			return data;
		}
		protected override void OnWrapEffectToggled(bool wrapped, bool bySaveData)
		{
			base.OnWrapEffectToggled(wrapped, bySaveData);
			// Restoring the wrap state from save data leaves animation and sound untouched.
			if (!bySaveData)
			{
				if (wrapped)
				{
					CancelAnimationInvoke();
					visual.vectorGraphics = normalSVG;
					if (soundID != -1)
					{
						ItemSoundManager.Instance.StopCustomItemSound(soundID);
						soundID = -1;
					}
				}
				else
				{
					TryToPlayRandomAnimation(true, true);
				}
			}
		}
		public virtual void BeCatched(ActionArea area)
		{
			// The animal leaves its current area before the catching area's action runs on it, so
			// parentArea must be set.
			parentArea.InterruptAction(this);
			area.TriggerAction(this);
			CancelAnimationInvoke();
			TryToPlayRandomAnimation();
		}
		public virtual void ReleaseFromFrozenCube()
		{
			isBeFrozen = false;
			TryToPlayRandomAnimation(true, true);
		}
		public virtual void LeaveCurrentArea()
		{
			if (parentArea != null)
			{
				parentArea.InterruptAction(this);
			}
		}
		protected virtual void UpdateVisual()
		{
			currentData = WildAnimalManager.GetWildAnimalData(wildAnimalType);
			// At least one idle animation with one frame is required, because that first frame is
			// the resting graphic.
			if (currentData.idleAnimations.Count <= 0 || currentData.idleAnimations[0].SVGList.Count <= 0)
			{
				Debug.LogError("Can't find " + wildAnimalType + "'s svg data.");
				return;
			}
			normalSVG = currentData.idleAnimations[0].SVGList[0];
			visual.vectorGraphics = normalSVG;
			svgAnimation.Stop();
			svgAnimation.Frames = new[] { normalSVG };
			var coll = GetComponent<BoxCollider2D>();
			if (coll != null)
			{
				if (currentData.customCollider)
				{
					coll.size = currentData.colliderSize;
					coll.offset = currentData.colliderOffset;
				}
				else
				{
					// Without custom data, the box matches the graphic bounds and its offset moves
					// the center from the pivot to the middle of the graphic; e.g. pivot (0,0)
					// with size (2,4) gives offset (1,-2).
					coll.size = normalSVG.bounds.size;
					coll.offset = new Vector2((0.5f - normalSVG.pivotPoint.x) * normalSVG.bounds.size.x, (normalSVG.pivotPoint.y - 0.5f) * normalSVG.bounds.size.y);
				}
				// The catch-check and treat colliders copy the main collider so that all of them
				// cover the same box.
				catchingCheckCollider.size = coll.size;
				catchingCheckCollider.offset = coll.offset;
				if (treatAreaCollider != null)
				{
					treatAreaCollider.size = coll.size;
					treatAreaCollider.offset = coll.offset;
				}
			}
			if (treatPoint)
			{
				treatPoint.localPosition = currentData.treatPosition;
			}
		}
		protected virtual void TryToPlayRandomAnimation(bool isForce = false, bool isActive = false)
		{
			// Nothing happens before scene init or while an animation is playing; when the running
			// animation completes, it calls this again.
			if (isInited && !svgAnimation.isPlaying)
			{
				CancelAnimationInvoke();
				List<WildAnimalManager.WildAnimalAnimationData> animations = new List<WildAnimalManager.WildAnimalAnimationData>();
				float delay = 0;
				if (isForce)
				{
					// Forced calls play at once with no delay, and isActive alone chooses the
					// list.
					animations = !isActive ? currentData.idleAnimations : currentData.activeAnimations;
				}
				else
				{
					if (isInHand || isBeCatched || isBeFrozen)
					{
						animations = currentData.idleAnimations;
					}
					else
					{
						// Random.Range over ints excludes 100, so values 51 to 99 choose active:
						// 49 chances in 100.
						isActive = Random.Range(0, 100) > 50;
						animations = !isActive ? currentData.idleAnimations : currentData.activeAnimations;
					}
					// Calls that are not forced wait between 2 and 3 seconds.
					delay = Random.Range(2f, 3f);
				}
				animationInvoke = InvokeHelper.Invoke(() =>
				{
					PlayAnimationFromList(animations, isActive);
				}, delay);
				if (isActive)
				{
					// The sound uses the same delay, so it starts together with the active
					// animation.
					soundInvoke = InvokeHelper.Invoke(PlayActiveSound, delay);
				}
			}
		}
		protected virtual void PlayAnimationFromList(List<WildAnimalManager.WildAnimalAnimationData> animations, bool isActive = false)
		{
			IsPlayingActiveAnimation = isActive;
			var animationData = animations[UnityEngine.Random.Range(0, animations.Count)];
			svgAnimation.Frames = animationData.SVGList.ToArray();
			// A loopTimes above 1, or -1, loops; 0 or 1 plays once. The count itself is passed on
			// either way.
			if (animationData.loopTimes > 1 || animationData.loopTimes == -1)
			{
				svgAnimation.wrapMode = WrapMode.LOOP;
			}
			else
			{
				svgAnimation.wrapMode = WrapMode.ONCE;
			}
			svgAnimation.loops = animationData.loopTimes;
			svgAnimation.Restart();
			if (isActive && OnActiveAnimationStart != null)
			{
				OnActiveAnimationStart(this);
			}
		}
		protected virtual void OnAnimationComplete(StreetSVGAnimator animator)
		{
			// Only active animations stop their sound and raise the finished event.
			if (IsPlayingActiveAnimation)
			{
				IsPlayingActiveAnimation = false;
				if (soundID != -1)
				{
					ItemSoundManager.Instance.StopCustomItemSound(soundID);
					soundID = -1;
				}
				if (OnActiveAnimationFinished != null)
				{
					OnActiveAnimationFinished(this);
				}
			}
			// The animal returns to its resting frame before the next animation is scheduled.
			visual.vectorGraphics = normalSVG;
			TryToPlayRandomAnimation();
		}
		private void PlayActiveSound()
		{
			// No sound plays while the holding animal is docked or asleep, or while this item is
			// wrapped.
			if (IsDocked() || IsSleep() || IsWrapped())
			{
				return;
			}
			string sound = string.Empty;
			switch (wildAnimalType)
			{
				case WildAnimalTypes.Butterfly1: break;
				case WildAnimalTypes.Butterfly2: break;
				case WildAnimalTypes.Cockatoo: sound = "Woods_Bird"; break;
				case WildAnimalTypes.Woodpecker: sound = "Woods_Bird"; break;
				case WildAnimalTypes.Bee: sound = "Woods_Bee"; break;
				case WildAnimalTypes.Ladybug: break;
				case WildAnimalTypes.Penguin: break;
				case WildAnimalTypes.Alien: break;
			}
			// Any earlier sound is stopped first, so only one handle is tracked at a time.
			if (soundID != -1)
			{
				ItemSoundManager.Instance.StopCustomItemSound(soundID);
				soundID = -1;
			}
			soundID = ItemSoundManager.Instance.PlayCustomItemSound(sound, transform, true);
		}
		protected virtual void CancelAnimationInvoke()
		{
			InvokeHelper.CancelInvoke(animationInvoke);
			animationInvoke = null;
			InvokeHelper.CancelInvoke(soundInvoke);
			soundInvoke = null;
		}
		private bool IsDocked()
		{
			return parentAnimal != null && parentAnimal.Parent is AnimalDock;
		}
		private bool IsSleep()
		{
			return parentAnimal != null && parentAnimal.AnimalLimpManager != null && parentAnimal.AnimalLimpManager.CurrentPose == AnimalLimpManager.AnimalPose.Sleep;
		}
	}
}
