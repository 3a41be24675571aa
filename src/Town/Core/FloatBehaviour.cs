using UnityEngine;

namespace DRATEREX.Town.Core
{
	/// <summary>
	/// Bobs a transform around the local position captured in SetTransform, as DiveBehaviour does,
	/// but with a gentler wave. The offset in y follows a sine of time and local x, and the item
	/// moves toward its target by at most Time.deltaTime units per frame.
	/// </summary>
	public class FloatBehaviour : IFloatingBehaviour
	{
		private const float WAVE_CYCLE = 1.4f;
		private const float WAVE_LENGTH = 1f;
		private const float WAVE_HEIGHT = 0.1f;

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
			// The amplitude is 0.1 and the period is about 8.8 s, with one radian of phase shift
			// per unit of x.
			offsetVector.y = Mathf.Sin(-Time.time / WAVE_CYCLE + myTransform.localPosition.x / WAVE_LENGTH) * WAVE_HEIGHT;
			myTransform.localPosition = Vector3.MoveTowards(myTransform.localPosition, this.originalPosition + offsetVector, Time.deltaTime);
		}

		void IFloatingBehaviour.Reset()
		{
			myTransform.localPosition = originalPosition;
		}
	}
}
