using UnityEngine;

namespace DRATEREX.Town.Core
{
	/// <summary>
	/// Bobs a transform around the local position captured in SetTransform. Each update aims at
	/// that position plus a sine offset in y, whose phase depends on time and local x. The item
	/// moves toward that point by at most Time.deltaTime units per frame, and Reset snaps it back
	/// to the resting position.
	/// </summary>
	public class DiveBehaviour : IFloatingBehaviour
	{
		private const float WAVE_CYCLE = 1.4f;
		private const float WAVE_LENGTH = 3f;
		private const float WAVE_HEIGHT = 0.5f;

		private Transform myTransform;
		private Vector3 originalPosition;
		private Vector3 offsetVector = Vector3.zero;

		void IFloatingBehaviour.SetTransform(Transform t)
		{
			myTransform = t;
			originalPosition = myTransform.localPosition;
		}

		void IFloatingBehaviour.Update()
		{
			// The amplitude is 0.5 and the period in time is 2π × 1.4, about 8.8 s. Items 3 units
			// apart in x are one radian out of phase.
			offsetVector.y = Mathf.Sin(-Time.time / WAVE_CYCLE + myTransform.localPosition.x / WAVE_LENGTH) * WAVE_HEIGHT;
			myTransform.localPosition = Vector3.MoveTowards(myTransform.localPosition, this.originalPosition + offsetVector, Time.deltaTime);
		}

		void IFloatingBehaviour.Reset()
		{
			myTransform.localPosition = originalPosition;
		}
	}
}
