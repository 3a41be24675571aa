using UnityEngine;

namespace DG.Tweening
{
    /// <summary>
    /// Methods that extend Rigidbody2D and allow to directly create and control tweens from their instances
    /// </summary>
    public static class DOTweenModulePhysics2D
    {
    	#region Shortcuts
    	
    	#region Rigidbody
        
		/// <summary>Tweens a Rigidbody2D's position to the given value, also doing a MovePosition inside the tween's onUpdate. Also stores the Rigidbody2D as the tween's target so it can be used for filtered operations.</summary>
		/// <param name="endValue">The end value to reach</param><param name="duration">The duration of the tween</param>
		/// <param name="snapping">If TRUE the tween will smoothly snap all values to integers</param>
        public static Tweener DOMove(this Rigidbody2D target, Vector2 endValue, float duration, bool snapping = false)
		{
			// Moves through MovePosition so the body is driven by physics interpolation, not by
			// setting position directly.
			Tweener t = DOTween.To(()=> target.position, target.MovePosition, endValue, duration)
				.SetOptions(snapping).SetTarget(target);
			return t;
		}

		/// <summary>Tweens a Rigidbody2D's X position to the given value, also doing a MovePosition inside the tween's onUpdate. Also stores the Rigidbody2D as the tween's target so it can be used for filtered operations</summary>
		/// <param name="endValue">The end value to reach</param><param name="duration">The duration of the tween</param>
		/// <param name="snapping">If TRUE the tween will smoothly snap all values to integers</param>
        public static Tweener DOMoveX(this Rigidbody2D target, float endValue, float duration, bool snapping = false)
		{
			// Only X is tweened; the Y of the end value is a placeholder ignored by the axis
			// constraint.
			Tweener t = DOTween.To(()=> target.position, target.MovePosition, new Vector2(endValue, 0), duration)
				.SetOptions(AxisConstraint.X, snapping).SetTarget(target);
			return t;
		}

		/// <summary>Tweens a Rigidbody2D's Y position to the given value, also doing a MovePosition inside the tween's onUpdate. Also stores the Rigidbody2D as the tween's target so it can be used for filtered operations</summary>
		/// <param name="endValue">The end value to reach</param><param name="duration">The duration of the tween</param>
		/// <param name="snapping">If TRUE the tween will smoothly snap all values to integers</param>
        public static Tweener DOMoveY(this Rigidbody2D target, float endValue, float duration, bool snapping = false)
		{
			Tweener t = DOTween.To(()=> target.position, target.MovePosition, new Vector2(0, endValue), duration)
				.SetOptions(AxisConstraint.Y, snapping).SetTarget(target);
			return t;
		}

        /// <summary>Tweens a Rigidbody2D's rotation to the given value, also doing a MoveRotation inside the tween's onUpdate. Also stores the Rigidbody2D as the tween's target so it can be used for filtered operations</summary>
        /// <param name="endValue">The end value to reach</param>
        /// <param name="duration">The duration of the tween</param>
        public static Tweener DORotate(this Rigidbody2D target, float endValue, float duration)
        {
            return DOTween.To(() => target.rotation, target.MoveRotation, endValue, duration).SetTarget(target);
        }
		
		/// <summary>Tweens a Rigidbody2D's position to the given value while also applying a jump effect along the Y axis.
		/// Also stores the Rigidbody2D as the tween's target so it can be used for filtered operations.</summary>
		/// <param name="endValue">The end value to reach</param><param name="jumpPower">Power of the jump (the max height of the jump is represented by this plus the final Y offset)</param>
		/// <param name="numJumps">Total number of jumps</param><param name="duration">The duration of the tween</param>
		/// <param name="snapping">If TRUE the tween will smoothly snap all values to integers</param>
		public static Sequence DOJump(this Rigidbody2D target, Vector2 endValue, float jumpPower, int numJumps, float duration, bool snapping = false)
		{
			// Fewer than one jump is clamped to one.
			if (numJumps < 1) numJumps = 1;
			float startPosY = 0;
			// The Y offset to the end height is worked out lazily on the first update, once the
			// start Y is known.
			float offsetY = -1;
			bool offsetYSet = false;
			
			// Separate Y and X tweens
			Sequence s = DOTween.Sequence();
			// Each jump is an up and a down leg, so there are numJumps*2 yoyo loops. Example: 2
			// jumps over 1 second gives four legs of 0.25 seconds each.
			Tween yTween = DOTween.To(()=> target.position, x => target.position = x, new Vector2(0, jumpPower), duration / (numJumps * 2))
				.SetOptions(AxisConstraint.Y, snapping).SetEase(Ease.OutQuad).SetLoops(numJumps * 2, LoopType.Yoyo)
				.SetRelative(true)
				.OnStart(()=> startPosY = target.position.y);
			// X moves linearly over the full duration while the joined Y tween bounces.
			s.Append(DOTween.To(()=> target.position, x => target.position = x, new Vector2(endValue.x, 0), duration)
				.SetOptions(AxisConstraint.X, snapping).SetEase(Ease.Linear)
			).Join(yTween).SetTarget(target).SetEase(DOTween.defaultEaseType);
			
			Vector3 targetPos;
			yTween.OnUpdate(()=> {
				if (!offsetYSet) {
					offsetYSet = true;
					// In relative mode the end Y is already an offset; otherwise it is measured
					// from the start Y.
					offsetY = s.isRelative ? endValue.y : endValue.y - startPosY;
				}
				targetPos = target.position;
				// Blends the drift toward the final Y over the bounces, so the body ends at
				// endValue.y rather than its start height.
				targetPos.y += DOVirtual.EasedValue(0, offsetY, yTween.ElapsedPercentage(), Ease.OutQuad);
				target.MovePosition(targetPos);
			});
			return s;
		}
		#endregion
		#endregion
    }
}
