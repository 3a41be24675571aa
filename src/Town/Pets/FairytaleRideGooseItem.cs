/*
 * Drives a goose that wanders inside a collider area, sometimes honks, and lays an item it holds
 * when tapped. Items attached to its item pool are made inactive until they are laid. Each walk
 * tweens the goose to a random point and then either walks again or honks, and honk completion
 * resumes walking. A tap while an item is held stops walking and plays the lay animation. At frame
 * 2, the first held item is interrupted from the pool and parented to the animated goose for the
 * length of the lay clip, then released and reactivated before walking resumes.
 */
using System;
using System.Collections;
using UnityEngine;
using DG.Tweening;
using ZenvoRix;
using DRATEREX.Town.Core;

namespace DRATEREX.Town.Pets
{
	public class FairytaleRideGooseItem : SaveableObjectStatic
	{
		[SerializeField]
		private ActionAreaAttach itemPool;

		[SerializeField]
		private StreetSVGAnimator walkAnimation;

		[SerializeField]
		private StreetSVGAnimator layEggAnimation;

		[SerializeField]
		private StreetSVGAnimator honkAnimation;

		[SerializeField]
		private DPTapChecker tapChecker;

		[SerializeField]
		private Collider2D areaCollider;

		[SerializeField]
		private float moveSpeed = 0.1f;

		[SerializeField]
		private Animation gooseAnimation;

		/// <summary>
		/// Set true at initialization; StartWalk shows the walk sprite either way but moves the
		/// goose only when this is set.
		/// </summary>
		private bool canWalk;

		private bool isLayyingEgg;

		private GooseStateEnum gooseState;

		private Collider2D tapCollider;

		private string layAnimationName = "GooseLayEgg";

		private float animationTime;

		/// <summary>
		/// Handle of the last sound started by PlaySound; -1 means none has been started.
		/// </summary>
		private int soundID = -1;

		private enum GooseStateEnum
		{
			Idle,
			Walk,
			Honk,
			LayEgg,
			LayingEgg
		}

		public override void Initialize()
		{
			base.Initialize();

			if(Application.isPlaying)
			{
				this.layEggAnimation.OnComplete.AddListener(OnLayEggComplete);
				this.layEggAnimation.OnFrameChange.AddListener(OnLayEggFrameChange);
				this.honkAnimation.OnComplete.AddListener(OnHonkComplete);
				this.itemPool.OnItemAttached += ItemPool_OnItemAttached;
				this.tapChecker.OnTap += TapChecker_OnTap;
				// The goose's own BoxCollider2D takes the taps; it is disabled while the goose
				// honks or lays.
				this.tapCollider = this.GetComponent<BoxCollider2D>();
				this.canWalk = true;
				StartWalk();
				// The length of the GooseLayEgg clip sets how long a laid item stays parented
				// before FinishLay.
				this.animationTime = this.gooseAnimation[this.layAnimationName].length;
			}
		}

		private void OnDestroy()
		{
			this.layEggAnimation.OnComplete.RemoveListener(OnLayEggComplete);
			this.layEggAnimation.OnFrameChange.RemoveListener(OnLayEggFrameChange);
		}

		private void TapChecker_OnTap(TapInfo obj)
		{
			// With no item in the pool there is nothing to lay.
			if(this.itemPool.PossessedObjects.Count <= 0)
				return;
			ToggleInputCollider(false);
			StopWalk();
			ChangeSVGState(GooseStateEnum.LayEgg);
			this.layEggAnimation.Restart();
			PlaySound("FairyTailRide_Goose_Laying");
		}

		private void OnLayEggComplete(StreetSVGAnimator animator)
		{
		}

		private void OnLayEggFrameChange(StreetSVGAnimator animator, int index)
		{
			// The state check stops a repeat once LayEggAnimation has set the state to LayingEgg.
			if(index == 2 && this.gooseState == GooseStateEnum.LayEgg)
			{
				LayEggAnimation();
			}
		}

		private void OnHonkComplete(StreetSVGAnimator animator)
		{
			ToggleInputCollider(true);
			StartWalk();
		}

		private void ItemPool_OnItemAttached(ActionAreaAttach area, ItemDraggable item)
		{
			// Attached items stay inactive until the goose lays them.
			item.ToggleObject(ObjectState.InActive, true);
		}


		private void StopWalk()
		{
			this.walkAnimation.Stop();
			// Resetting to frame 0 leaves the walk sprite on its first pose instead of mid-step.
			this.walkAnimation.UpdateFrame(0);
			this.transform.DOKill();
		}

		private void StartWalk()
		{
			ChangeSVGState(GooseStateEnum.Walk);
			if(this.canWalk)
			{
				this.walkAnimation.Restart();
				Walk();
			}
		}

		private void PlayHonk()
		{
			StopWalk();
			ChangeSVGState(GooseStateEnum.Honk);
			this.honkAnimation.Restart();
			PlaySound("FairyTailRide_Goose_Honk");
			ToggleInputCollider(false);
		}

		private void LayEggAnimation()
		{
			var itemDraggable = this.itemPool.PossessedObjects[0] as ItemDraggable;
			this.gooseAnimation.Play(this.layAnimationName);
			this.gooseState = GooseStateEnum.LayingEgg;
			this.itemPool.InterruptAction(itemDraggable);
			StartCoroutine(DelayStartLay(itemDraggable));
		}

		private IEnumerator DelayStartLay(ItemDraggable item)
		{
			// Waits one frame after InterruptAction before reparenting the item.
			yield return null;
			item.transform.parent = this.gooseAnimation.transform;
			item.transform.localScale = Vector3.one;
			item.transform.localPosition = Vector3.zero;
			item.transform.localRotation = Quaternion.identity;
			InvokeHelper.Invoke<ItemDraggable>(FinishLay, item, this.animationTime);
		}

		private void FinishLay(ItemDraggable item)
		{
			item.transform.parent = null;
			item.transform.localRotation = Quaternion.identity;
			item.TryToAttach(null);
			item.ToggleObject(ObjectState.Active, true);
			ToggleInputCollider(true);
			StartWalk();
			this.gooseState = GooseStateEnum.Idle;
		}

		private void GetNewPosition(ref Vector2 targetPosition)
		{
			targetPosition.x = UnityEngine.Random.Range(this.areaCollider.bounds.min.x, this.areaCollider.bounds.max.x);
			targetPosition.y = UnityEngine.Random.Range(this.areaCollider.bounds.min.y, this.areaCollider.bounds.max.y);

			// Turns the first child to face the direction of travel; a target to the right sets
			// its right axis opposite the transform's.
			if(this.transform.position.x < targetPosition.x)
			{
				this.transform.GetChild(0).right = -this.transform.right;
			}
			else
			{
				this.transform.GetChild(0).right = this.transform.right;
			}
		}

		private void Walk()
		{
			this.transform.DOKill();

			Vector2 pos = Vector2.one;
			GetNewPosition(ref pos);
			float moveDuration = ItemTweener.GetMoveTime(this.transform.position, pos) * UnityEngine.Random.Range(0.8f, 1.2f);

			TweenCallback callbackAction = Walk;
			// A roll above 0.7 makes this move end in a honk, about 30% of walks; otherwise Walk
			// chains itself again.
			if(UnityEngine.Random.Range(0f, 1f) > 0.7f)
			{
				callbackAction = PlayHonk;
			}
			this.transform.DOMove(pos, (moveDuration * 1f) / this.moveSpeed).SetEase(Ease.Linear).OnComplete(callbackAction);
		}

		private void PlaySound(string soundName)
		{
			// Stops the previous sound before starting the next one, so the lay and honk sounds do
			// not overlap.
			if(this.soundID > 0)
			{
				LocalSceneManager.Instance.SoundPlayer.Stop(this.soundID);
			}
			this.soundID = LocalSceneManager.Instance.SoundPlayer.Play(soundName, this.transform);
		}

		private void ChangeSVGState(GooseStateEnum state)
		{
			this.gooseState = state;
			// One sprite is enabled for Walk, Honk or LayEgg; Idle and LayingEgg would enable
			// none.
			this.walkAnimation.SvgRender.enabled = state == GooseStateEnum.Walk;
			this.honkAnimation.SvgRender.enabled = state == GooseStateEnum.Honk;
			this.layEggAnimation.SvgRender.enabled = state == GooseStateEnum.LayEgg;
		}

		private void ToggleInputCollider(bool activeCollider)
		{
			this.tapCollider.enabled = activeCollider;
		}
	}
}
