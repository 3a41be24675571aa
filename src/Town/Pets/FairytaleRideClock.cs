/*
 * Extends the town clock with a cuckoo bird that pops out when tapped or when a new hour is
 * reached. The open and close bird animators are shown one at a time. A play restarts the open
 * animation, plays the cuckoo sound and the string animation, and schedules the close animation
 * through InvokeHelper with the open animation's duration as the delay. The isPlaying flag blocks
 * new plays until the close step runs.
 */
using UnityEngine;
using ZenvoRix;
using DRATEREX.Town.Core;

namespace DRATEREX.Town.Pets
{
	public class FairytaleRideClock : TownClock
	{
		[SerializeField]
		private StreetSVGAnimator clockBirdOpen;

		[SerializeField]
		private StreetSVGAnimator clockBirdClose;

		[SerializeField]
		private Animation stringAnimation;

		[SerializeField]
		private DPTapChecker birdTap;

		private bool isPlaying;

		private int lastHourAngle;

		public override void Initialize()
		{
			base.Initialize();
			SwitchSVGState(true);
			if(Application.isPlaying)
			{
				this.birdTap.OnTap += BirdTap_OnTap;
				this.clockBirdOpen.OnFrameChange.AddListener(this.OnFrameChange);
				// Polls the inherited hands every 0.1 seconds, starting one second after
				// initialization.
				InvokeRepeating("CheckTime", 1f, 0.1f);
				lastHourAngle = (int)this.hourHand.transform.localEulerAngles.z;
			}
		}

		private void OnDestroy()
		{
			CancelInvoke("CheckTime");
			this.clockBirdOpen.OnFrameChange.RemoveListener(this.OnFrameChange);
		}

		private void CheckTime()
		{
			// Chimes when the hour angle has changed since the last chime and the minute hand's
			// truncated z angle is a multiple of 360, such as 0; lastHourAngle moves only when it
			// chimes.
			if(lastHourAngle != (int)this.hourHand.transform.localEulerAngles.z)
			{
				var minuteRotationV3 = this.minuteHand.transform.localEulerAngles;
				if((int)minuteRotationV3.z % 360 == 0)
				{
					lastHourAngle = (int)this.hourHand.transform.localEulerAngles.z;
					BirdTap_OnTap(null);
				}
			}
		}
		
		private void BirdTap_OnTap(TapInfo obj)
		{
			if(isPlaying)
			{
				return;
			}
			PlayClockBird();
		}

		private void PlayClockBird()
		{
			float playDelay = clockBirdOpen.Duration;
			SwitchSVGState(true);
			clockBirdOpen.Restart();
			LocalSceneManager.Instance.SoundPlayer.Play("General_Clock_Cuckoo", this.transform);
			InvokeHelper.Invoke(PlayBackTheClockBird, playDelay);
			stringAnimation.Play();
			isPlaying = true;
		}

		private void PlayBackTheClockBird()
		{
			SwitchSVGState(false);
			clockBirdClose.Restart();
			isPlaying = false;
		}

		private void OnFrameChange(StreetSVGAnimator SVGAnimation, int index)
		{
			// Frame 10 of the open animation plays the cuckoo sound a second time.
			if(index == 10)
			{
				LocalSceneManager.Instance.SoundPlayer.Play("General_Clock_Cuckoo", this.transform);
			}
		}

		private void SwitchSVGState(bool isOpen)
		{
			this.clockBirdOpen.SvgRender.enabled = isOpen;
			this.clockBirdClose.SvgRender.enabled = !isOpen;
		}
	}
}
