/*
 * Counts taps and invokes an event when enough arrive, optionally within a time window between
 * taps.
 */
using DRATEREX.Town.Core;
using UnityEngine;

namespace DRATEREX.Town.Street
{
	[RequireComponent(typeof(ObjectTapHelper))]
	public class TapCountHelper : MonoBehaviour
	{
		[SerializeField]
		private UnityEngine.Events.UnityEvent TapPlay;

		private int tapCount;

		[SerializeField]
		private int needTapCount = 1;

		[SerializeField]
		private float timeLimit = -1;

		private float lastTimeTaped = -1;

		/// <summary>
		/// A gap longer than timeLimit restarts the count at 1 with this tap. For example, with
		/// needTapCount 3 and timeLimit 1, taps at 2.0, 2.5 and 2.8 seconds fire on the third tap.
		/// A tap at 4.0 after 2.5 resets the count instead.
		/// </summary>
		public void IncreaseTapCount ()
		{
			if (timeLimit > 0 &&
			    lastTimeTaped > 0 &&
			    Time.time - lastTimeTaped > timeLimit) {
				tapCount = 1;
				lastTimeTaped = Time.time;
				return;
			}

			lastTimeTaped = Time.time;

			tapCount++;

			if (tapCount < needTapCount) {
				return;
			}

			// After firing, the last-tap time is reset to -1 so the next tap is not measured
			// against this run.
			tapCount = 0;
			lastTimeTaped = -1;

			if (TapPlay != null) {
				TapPlay.Invoke ();
			}
		}
	}
}
