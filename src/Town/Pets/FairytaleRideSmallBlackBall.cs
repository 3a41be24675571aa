/*
 * On touch, plays the ball's move-out clip forward. Five seconds later it plays the same clip in
 * reverse from its end to bring the ball back, and touches during that wait are ignored.
 */
using UnityEngine;
using ZenvoRix;
using DRATEREX.Town.Core;

namespace DRATEREX.Town.Pets
{
	public class FairytaleRideSmallBlackBall : SaveableObjectStatic
	{
		[SerializeField]
		private DPRaycastReceiver touch;

		[SerializeField]
		private Animation moveAnimation;

		private bool isPlaying;

		private string animationName = "SmallBlackBallMoveOut";

		public override void Initialize()
		{
			base.Initialize();
			if (Application.isPlaying)
			{
				this.touch.OnTouch += OnTouch;
			}
		}

		private void OnDestroy()
		{
			this.touch.OnTouch -= OnTouch;
		}

		private void OnTouch(DPRaycastHit hit)
		{
			if(this.isPlaying)
			{
				return;
			}
			this.isPlaying = true;
			this.moveAnimation[this.animationName].time = 0f;
			this.moveAnimation[this.animationName].speed = 1f;
			this.moveAnimation.Play(this.animationName);
			InvokeHelper.Invoke(PlayAppearAnimation, 5f);
		}

		private void PlayAppearAnimation()
		{
			// isPlaying clears before the reverse starts, so a touch during the return restarts
			// the move-out.
			this.isPlaying = false;
			// Starting at the clip's length with speed -1 runs the clip backward to time 0.
			this.moveAnimation[this.animationName].time = this.moveAnimation[this.animationName].length;
			this.moveAnimation[this.animationName].speed = -1f;
			this.moveAnimation.Play(this.animationName);
		}
	}
}
