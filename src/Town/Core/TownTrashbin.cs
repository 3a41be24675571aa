/*
 * A destroy area shaped as a trash bin that moves dropped items into itself, shrinks them and
 * plays sounds. NoLid bins only shrink items, and FlipLid bins flip the lid on each drop or tap.
 * ToggleLid bins open on hover or tap and close after a drop, a second tap, or 0.5 seconds without
 * hovering. lidState ties together taps, hovers, drops and Update, and animationCallback holds
 * only the latest lid callback.
 */
using UnityEngine;
using System;
using DG.Tweening;
using ZenvoRix;

namespace DRATEREX.Town.Core
{
	public class TownTrashbin : ActionAreaDestroy
	{
		[SerializeField]
		private TrashbinType type;

		[SerializeField]
		private Transform repositionPoint;
		[SerializeField]
		private Transform animationTarget;
		[SerializeField]
		private StreetSVGAnimator animator;
		[SerializeField]
		private DPRaycastReceiver touchReceiver;

		/// <summary>
		/// Z rotation in degrees for the DOTween lid; closing rotates back to 0.
		/// </summary>
		[SerializeField]
		private int openAngle = -90;

		[SerializeField]
		private string openLidSound;

		[SerializeField]
		private string closeLidSound;

		[SerializeField]
		private string destroySound;

		/// <summary>
		/// Added to the lid renderer's sorting order while a dropped item goes in, and removed once
		/// the lid closes. A value of 0 means the renderer is never fetched.
		/// </summary>
		[SerializeField]
		private int lidOpenSortingOffset;

		LidState lidState;

		Action animationCallback;

		SVGImporter.SVGRenderer animatorRender;

		public enum TrashbinType{
			NoLid,
			FlipLid,
			ToggleLid
		}

		/// <summary>
		/// Transition blocks taps until a lid callback runs. ItemHovering means a hover opened the
		/// lid and Update will close it.
		/// </summary>
		enum LidState{
			Closed,
			Openned,
			Transition,
			ItemHovering,
			None = -1
		}

		/// <summary>
		/// Seconds left before a hover-opened lid closes; every hover sets it back to 0.5.
		/// </summary>
		float closeCountdown;

		public override void Initialize ()
		{
			base.Initialize ();

			if (Application.isPlaying) {
				SetupTrashbin ();
			}
		}

		/// <summary>
		/// Only ToggleLid and FlipLid bins subscribe to touches. The renderer is fetched only when
		/// both the offset and the animator are set.
		/// </summary>
		void SetupTrashbin(){
			if (type == TrashbinType.ToggleLid) {
				if (lidOpenSortingOffset != 0 && animator != null) {
					animatorRender = animator.GetComponent<SVGImporter.SVGRenderer> ();
				}

				touchReceiver.OnTouchAndRelease += HandleOnToggleLidTouch;
			} else if (type == TrashbinType.FlipLid) {
				touchReceiver.OnTouchAndRelease += HandleOnFlipLidTouch;
			}

		}

		/// <summary>
		/// With a tween and a reposition point, the item first flies to that point. A closed toggle
		/// lid is opened during the flight. Duration is distance / 30 + 0.15, so 6 units takes 0.35
		/// seconds.
		/// </summary>
		protected override void PositionItem (ItemDraggable itemDraggable, bool useTween, Vector2? desiredPosition)
		{
			if (repositionPoint != null && useTween) {
				if (type == TrashbinType.ToggleLid && lidState == LidState.Closed) {
					//if it is closed, open it first.
					lidState = LidState.Transition;
					ToggleLid (true);
				}

				float moveTime = Vector3.Distance (itemDraggable.transform.position, repositionPoint.position) / 30f + 0.15f;
				itemDraggable.transform.DOMove (repositionPoint.position, moveTime)
				.OnComplete (() => {
					OnItemReadyToPosition(itemDraggable, useTween, desiredPosition);
				});
			} else {
				OnItemReadyToPosition(itemDraggable, useTween, desiredPosition);
			}

		}

		/// <summary>
		/// A toggle lid is closed here only in Transition, meaning it was opened for this drop. A
		/// hover-opened lid stays ItemHovering and closes from Update instead.
		/// </summary>
		void OnItemReadyToPosition(ItemDraggable itemDraggable, bool useTween, Vector2? desiredPosition){
			base.PositionItem (itemDraggable, useTween, desiredPosition);

			if (useTween) {
				if (type == TrashbinType.FlipLid) {
					PlayFlipLidAnimation ();
				} else if (type == TrashbinType.ToggleLid && lidState == LidState.Transition) {
					if (animatorRender != null) {
						animatorRender.sortingOrder += lidOpenSortingOffset;
					}
					//close the toggle lid
					ToggleLid (false, () => {
						lidState = LidState.Closed;
						if (animatorRender != null) {
							animatorRender.sortingOrder -= lidOpenSortingOffset;
						}
					});
				}
			}
		}

		protected override void StartPositionItemSequence (ItemDraggable itemDraggable, Vector2 targetPosition)
		{
			base.StartPositionItemSequence (itemDraggable, targetPosition);

			// Adds a shrink to 0.3 scale over 0.3 seconds to the sequence the base call stored for
			// this item.
			itemDraggableSequences[itemDraggable].Join(itemDraggable.transform.DOScale (0.3f, 0.3f));
		}

		protected override void OnItemPositioned (ItemDraggable itemDraggable)
		{
			base.OnItemPositioned (itemDraggable);

			// The destroy sound plays once the base has finished positioning the item.
			LocalSceneManager.Instance.SoundPlayer.Play (destroySound, transform);
		}

		void HandleOnFlipLidTouch(DPRaycastHit touch){
			PlayFlipLidAnimation ();
		}

		void PlayFlipLidAnimation(){
			// && binds tighter than ||. The animation runs when an animator exists and is idle, or
			// whenever animationTarget is set.
			if (animator != null && !animator.isPlaying || animationTarget != null) {
				if (animator) {
					animator.Restart ();
				}

				PlayDOTweenAnimation (animationTarget, openAngle);

				LocalSceneManager.Instance.SoundPlayer.Play (openLidSound, transform);
			}
		}

		/// <summary>
		/// Taps are ignored during Transition and ItemHovering.
		/// </summary>
		void HandleOnToggleLidTouch(DPRaycastHit touch){
			if (lidState == LidState.Closed) {

				lidState = LidState.Transition;
				ToggleLid (true, () => {
					lidState = LidState.Openned;
				});
			} else if (lidState == LidState.Openned) {
				lidState = LidState.Transition;
				ToggleLid (false, () => {
					lidState = LidState.Closed;
				});
			}
		}

		/// <summary>
		/// The animator plays forward from 0 to open, or backward from Duration to close. Each call
		/// adds a completion listener that the finishing overload removes. The callback replaces
		/// any pending one, and the sound plays even when there is no animator or target.
		/// </summary>
		void ToggleLid(bool open, Action callback = null){
			if (animator != null) {
				animationCallback = callback;
				animator.progress = open ? 0 : animator.Duration;
				animator.direction = open;
				animator.Play ();

				animator.OnComplete.AddListener (OnLidAnimationFinish);
			} else if (animationTarget != null) {
				animationCallback = callback;
				if (open) {
					PlayDOTweenAnimation (animationTarget, openAngle, OnLidAnimationFinish);
				} else {
					PlayDOTweenAnimation (animationTarget, 0, OnLidAnimationFinish);
				}
			}

			LocalSceneManager.Instance.SoundPlayer.Play (open ? openLidSound : closeLidSound, transform);
		}

		/// <summary>
		/// The callback is cleared after it runs, so it runs at most once.
		/// </summary>
		void OnLidAnimationFinish(){

			if (animationCallback != null) {

				animationCallback ();
				animationCallback = null;
			}
		}

		/// <summary>
		/// Animator completion handler; it unsubscribes itself before running the shared finish.
		/// </summary>
		void OnLidAnimationFinish(StreetSVGAnimator animator){
			animator.OnComplete.RemoveListener (OnLidAnimationFinish);
			OnLidAnimationFinish ();
		}

		private void PlayDOTweenAnimation(Transform target, float angle, TweenCallback callBack = null)
		{
			// With no target nothing rotates, so the callback is never called.
			if(target == null)
				return;
			
			target.DORotate(new Vector3(0f, 0f, angle), .5f, RotateMode.Fast).OnComplete(callBack);
		}

		/// <summary>
		/// On a toggle lid, hovering restarts the countdown, and a closed lid also opens. An open
		/// lid or one in Transition is left alone.
		/// </summary>
		public override void OnItemHovering (ItemDraggable itemDraggable)
		{
			base.OnItemHovering (itemDraggable);

			if (type == TrashbinType.ToggleLid) {
				if (lidState == LidState.ItemHovering) {
					closeCountdown = 0.5f;
				} else if (lidState == LidState.Closed) {
					closeCountdown = 0.5f;
					lidState = LidState.ItemHovering;
					ToggleLid (true);
				}
			}
		}

		/// <summary>
		/// Counts down only in ItemHovering. About 0.5 seconds after the last hover, the lid closes
		/// and returns to Closed.
		/// </summary>
		void Update(){
			if (lidState == LidState.ItemHovering) {
				if (closeCountdown <= 0) {
					lidState = LidState.Transition;
					ToggleLid (false, () => {
						lidState = LidState.Closed;
					});
				} else {
					closeCountdown -= Time.deltaTime;
				}
			}
		}
	}
}
