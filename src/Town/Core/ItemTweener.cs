/*
 * Builds DOTween sequences that animate an ItemDraggable's transform. They cover a short
 * hop-and-land for placing, a move to a target with an optional bounce, and scaling up or back to
 * normal. Durations are the square root of distance divided by a speed constant, so long moves
 * take less than proportionally longer. The place and move sequences play a drop sound when their
 * first tween completes, using the item's own OnDragEndSound when it is set. Every sequence calls
 * the optional callback with the item when it finishes. Callers get the sequence back and can
 * chain or kill it.
 */
using DG.Tweening;
using UnityEngine;

namespace DRATEREX.Town.Core{
	public class ItemTweener {

		/// <summary>
		/// These speeds act as divisors inside the square-root time formulas in GetMoveTime and
		/// GetScaleTime.
		/// </summary>
		const float MoveSpeed = 30f;
		const float FloatUpSpeed = 10f;
		const float SinkSpeed = 10f;
		const float ScaleSpeed = 7f;

		const float scaleUpValue = 1.16f;

		const float JumpDistance = 0.8f;
		/// <summary>
		/// BounceFactor is used twice: it divides the move time and is also the lower clamp of the
		/// bounce strength.
		/// </summary>
		const float BounceFactor = 0.35f;
		const float BounceDistance = 1.2f;

		// place item vertically with bounce
		public static Sequence PlaceItemDraggable(ItemDraggable itemDraggable, ItemTweenerCallback callback = null)
		{
			Sequence sequence = DOTween.Sequence();
			Transform trans = itemDraggable.transform;
			float localY = trans.localPosition.y;
			// The item rises JumpDistance over 0.15s, then drops back over 0.1s with OutBack
			// overshoot. The drop sound fires at the top of the hop.
			Tweener jump = trans.DOLocalMoveY (localY + JumpDistance, 0.15f);
			jump.SetEase (Ease.OutCubic);
			if (itemDraggable.OnDragEndSound != null) 
			{
				jump.OnComplete (delegate 
				{
					ItemSoundManager.Instance.PlayCustomItemSound(itemDraggable.OnDragEndSound.name, itemDraggable.transform, true);
				});
			} 
			else 
			{
				jump.OnComplete (delegate 
				{
					ItemSoundManager.Instance.PlayGeneralDrop (itemDraggable.transform);
				});
			}
			Tweener down = trans.DOLocalMoveY (localY, 0.1f);
			down.SetEase (Ease.OutBack);
			sequence.Append(jump);
			sequence.Append(down);
			if (callback != null)
			{
				sequence.OnComplete(delegate 
				{
					callback(itemDraggable);
				});
			}
			return sequence;
		}

		public static Sequence MoveItemDraggable(ItemDraggable itemDraggable, Vector2 targetLocalPosition, bool moveSmoothly = false, ItemTweenerCallback callback = null, float? desiredTime = null)
		{
			Sequence sequence = DOTween.Sequence();
			Transform trans = itemDraggable.transform;
			// Example: a distance of 7.5 gives sqrt(7.5 / 30) = sqrt(0.25) = 0.5s unless
			// desiredTime overrides it.
			float moveTime = desiredTime == null ? GetMoveTime (trans.localPosition, targetLocalPosition) : desiredTime.Value;
			Tweener move = trans.DOLocalMove (targetLocalPosition, moveTime);
			// Smooth moves ease in and out with no bounce; other moves accelerate in with InCubic
			// and then bounce.
			move.SetEase (moveSmoothly ? Ease.InOutSine : Ease.InCubic);
			if (itemDraggable.OnDragEndSound != null)
			{
				move.OnComplete (delegate 
				{
					ItemSoundManager.Instance.PlayCustomItemSound(itemDraggable.OnDragEndSound.name, itemDraggable.transform, true);
				});
			}
			else if (moveSmoothly)
			{
				move.OnComplete (delegate 
				{
					ItemSoundManager.Instance.PlayGeneralDrop (itemDraggable.transform);
				});
			}
			else 
			{
				move.OnComplete (delegate 
				{
					ItemSoundManager.Instance.PlayGeneralDropBounce (itemDraggable.transform);
				});
			}
			sequence.Append(move);
			if (!moveSmoothly)
			{
				// Example: moveTime 0.5 gives 0.5 / 0.35 ≈ 1.43, clamped to 1, so a 1.2-unit hop
				// over 0.3s and a 0.7s fall. moveTime 0.07 gives 0.2, clamped to 0.35, so a
				// 0.42-unit hop over 0.105s and a 0.245s fall.
				float bounceStrength = GetBounceStrength (moveTime);
				Tweener jump = trans.DOLocalMove ((targetLocalPosition + Vector2.up * BounceDistance * bounceStrength), 0.3f * bounceStrength);
				jump.SetEase (Ease.OutCubic);
				Tweener falldown = trans.DOLocalMove (targetLocalPosition, 0.7f * bounceStrength);
				falldown.SetEase (Ease.OutBounce);
				sequence.Append(jump);
				sequence.Append(falldown);
			}
			if (callback != null)
			{
				sequence.OnComplete(delegate 
				{
					callback(itemDraggable);
				});
			}
			return sequence;
		}

		public static Sequence ScaleDraggable(ItemDraggable itemDraggable, Vector3 targetScale, ItemTweenerCallback callback = null)
		{
			Sequence sequence = DOTween.Sequence();
			Transform trans = itemDraggable.transform;
			// The scales are passed as Vector2, so z is ignored. Example: 1 to 1.16 is a distance
			// of about 0.226, giving sqrt(0.226 / 7) ≈ 0.18s.
			float scaleTime = GetScaleTime (trans.transform.localScale, targetScale);
			// Only the x component decides the ease: growing overshoots with OutBack, while
			// shrinking or equal uses OutSine.
			Ease scaleEase = trans.localScale.x < targetScale.x ? Ease.OutBack : Ease.OutSine;
			Tweener scale = trans.DOScale (targetScale, scaleTime).SetEase(scaleEase);
			sequence.Append(scale);
			if (callback != null)
			{
				sequence.OnComplete(delegate 
				{
					callback(itemDraggable);
				});
			}
			return sequence;
		}

		public static Sequence ScaleUpItemDraggable(ItemDraggable itemDraggable, ItemTweenerCallback callback = null)
		{
			return ScaleDraggable (itemDraggable, scaleUpValue * Vector3.one, callback);
		}

		public static Sequence ScaleDownItemDraggable(ItemDraggable itemDraggable, ItemTweenerCallback callback = null)
		{
			return ScaleDraggable (itemDraggable, Vector3.one, callback);
		}

		public static float GetMoveTime(ItemDraggableDensity density, Vector2 fromPosition, Vector2 toPosition)
		{
			float speed = MoveSpeed;
			// Floating and sinking items use 10 instead of 30, so the same distance takes sqrt(3)
			// ≈ 1.73 times as long.
			if (density == ItemDraggableDensity.LowerThanWater)
			{
				speed = FloatUpSpeed;
			}
			else if (density == ItemDraggableDensity.HigherThanWater)
			{
				speed = SinkSpeed;
			}
			return Mathf.Sqrt(Vector2.Distance(fromPosition, toPosition) / speed);
		}

		public static float GetMoveTime(Vector2 fromPosition, Vector2 toPosition)
		{
			return Mathf.Sqrt (Vector2.Distance (fromPosition, toPosition) / MoveSpeed);
		}

		private static float GetBounceStrength(float fallTime)
		{
			return Mathf.Clamp (fallTime / BounceFactor, BounceFactor, 1);
		}

		private static float GetScaleTime(Vector2 fromScale, Vector2 toScale)
		{
			return Mathf.Sqrt(Vector2.Distance(fromScale, toScale) / ScaleSpeed);
		}
	}
}
