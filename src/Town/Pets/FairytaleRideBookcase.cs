/*
 * Restarts the little toy's SVG animation whenever the receiver reports a touch and release; the
 * handler is attached only in play mode and detached on destroy.
 */
using UnityEngine;
using ZenvoRix;
using DRATEREX.Town.Core;

namespace DRATEREX.Town.Pets
{
	public class FairytaleRideBookcase : SaveableObjectStatic
	{
		[SerializeField]
		private DPRaycastReceiver touchEvent;
		[SerializeField]
		private StreetSVGAnimator littleToyAnimation;

		public override void Initialize()
		{
			base.Initialize();

			if(Application.isPlaying)
			{
				this.touchEvent.OnTouchAndRelease += OnTouchAndRelease;
			}
		}

		private void OnDestroy()
		{
			this.touchEvent.OnTouchAndRelease -= OnTouchAndRelease;
		}

		private void OnTouchAndRelease(DPRaycastHit touch)
		{
			this.littleToyAnimation.Restart();
		}
	}
}
