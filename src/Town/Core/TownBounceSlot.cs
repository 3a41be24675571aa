/*
 * Throws an item that lands in this slot to a random point on one of the landing edges, then lets
 * it attach wherever it can. On positioning, the item is reparented under a tween transform that
 * follows a curved path, may spin, and may make a second, smaller bounce before OnMoveFinish
 * interrupts the slot's action and calls TryToAttach. If the item starts being dragged in flight,
 * the tweens are killed and the finishing step does not run; the finish, the drag start and
 * OnDestroy all return the tween transform to slotAttachPoint.
 */
using System;
using UnityEngine;
using DG.Tweening;

namespace DRATEREX.Town.Core
{
	public class TownBounceSlot : ActionAreaAttachSlot
	{
		[Header("Bouncing settings")]
		[SerializeField] private float bounceHeight = 10f;
		[SerializeField] private float bounceDuration = 1f;
		[Tooltip("Make second bounce after landing")]
		[SerializeField] private float secondBounceFactor;
		[SerializeField] private bool rotateWhenBoucing;
		[SerializeField] private EdgeCollider2D[] landingAreas;
		[SerializeField] private AnimationCurve jumpCurve;

		public Action OnBounce;

		private Transform tweenTransform;

		public override void Initialize()
		{
			base.Initialize();
			// The tween transform is set up only at play time: itemParent is reused if assigned,
			// otherwise a RotateParent child is created under the slot.
			if (Application.isPlaying) 
			{
				if (itemParent != null) 
				{
					tweenTransform = itemParent;
				} 
				else 
				{
					var tweenTransformGO = new GameObject("RotateParent");
					tweenTransform = tweenTransformGO.transform;
					tweenTransform.parent = this.transform;
				}
			}
		}

		protected override void OnItemPositioned(ItemDraggable itemDraggable)
		{
			base.OnItemPositioned(itemDraggable);
			TriggerBounce(itemDraggable);
		}

		protected virtual void TriggerBounce(ItemDraggable item)
		{
			Throw(item);

			if (OnBounce != null)
				OnBounce();
		}

		private void OnDestroy()
		{
			ResetTweenTransform();
		}

		//=================================================================================
		//Bounce Functionality
		//=================================================================================

		private void Throw(ItemDraggable item)
		{
			var index = UnityEngine.Random.Range(0, landingAreas.Length);
			var target = (Vector3)StreetUtils.GetRandomPointFromEdgeCollider2d(landingAreas[index]);
			var targetVector3 = target - item.transform.position;

			SetTweenParent(item);

			// Rotate if desirable
			if (rotateWhenBoucing) {
				// A target to the left spins +360 degrees, one to the right -360, over 80 percent
				// of the flight time.
				tweenTransform.DORotate (new Vector3 (0f, 0f, targetVector3.x < 0f ? 360 : -360), bounceDuration * 0.8f, RotateMode.WorldAxisAdd);
			}

			// FLY PATH
			var path = StreetUtils.Get3PointPathFrom2Point (tweenTransform.position, target, bounceHeight);

			// BOUNCE PATH
			targetVector3.y = 0;

			// y is zeroed so the second bounce runs horizontally: with the target 4 right and 2
			// below and secondBounceFactor 0.5, it goes on 2 units right with height 5 when
			// bounceHeight is 10, over half the duration.
			var bouncePath = StreetUtils.Get3PointPathFrom2Point (target, target + targetVector3 * secondBounceFactor, bounceHeight * secondBounceFactor);

			// ANIM
			tweenTransform.DOPath(path, bounceDuration, PathType.CatmullRom).SetEase(jumpCurve).OnComplete(delegate{

				// DOUBLE JUMP - BOUNCE
				if(secondBounceFactor > 0)
				{
					tweenTransform.DOPath(bouncePath, bounceDuration/2, PathType.CatmullRom).SetEase(jumpCurve).OnComplete(()=>{OnMoveFinish(item);});
				}
				else
				{
					OnMoveFinish(item);
				}
			});
		}

        private void SetTweenParent(ItemDraggable item) {
            var desiredPos = Vector3.zero;
            var col = item.GetComponentInChildren<BoxCollider2D>();
            if (col != null) {
                desiredPos = col.offset;
            }
            tweenTransform.position = item.transform.position + desiredPos;
            // The tween transform is moved before the item is reparented, so the item keeps its
            // world position and is then carried by the tween.
            item.transform.parent = tweenTransform;
            item.OnItemDragStart += HandleOnItemDragStart;
        }

		private void HandleOnItemDragStart(ItemDraggable item){
			item.OnItemDragStart -= HandleOnItemDragStart;
			ResetTweenTransform ();
		}

		private void OnMoveFinish(ItemDraggable item)
		{
			item.OnItemDragStart -= HandleOnItemDragStart;

			InterruptAction(item);
			item.TryToAttach(null, null, true);
			
			ResetTweenTransform();
		}

		private void ResetTweenTransform()
		{
			if (tweenTransform != null)
			{
				// DOKill(false) stops the tweens without completing them, so their OnComplete
				// callbacks, and with them OnMoveFinish, are skipped.
				tweenTransform.DOKill(false);
				tweenTransform.position = slotAttachPoint.position;
				tweenTransform.rotation = slotAttachPoint.rotation;
			}
		}
	}
}
