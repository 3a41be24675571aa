/*
 * Plays the rotation feedback for a navigation button with DOTween sequences on this transform: a
 * slow wobble for a first press and a full spin for a confirm. Each sequence field is cleared on
 * completion, so IsPressedOnce and IsConfirmed report whether that animation is still running.
 * Starting either animation first kills any sequence that is still playing.
 */
using UnityEngine;
using DG.Tweening;

namespace DRATEREX.Town.Core
{
	public class UITransformAnimator : MonoBehaviour
	{
		private Sequence buttonRotationSequence;

		private Sequence buttonConfirmedSequence;

		public void Reset()
		{
			transform.localEulerAngles = Vector3.zero;
		}

		public void RotateButton()
		{
			TryKillSequence();

			// The wobble turns to -90 degrees, pauses half a second, then goes back through -60
			// and -30 to 0, taking 3.75 seconds in total.
			Vector3 rotationDestination3 = new Vector3(0f, 0f, -90f);
			Vector3 rotationDestination2 = new Vector3(0f, 0f, -60f);
			Vector3 rotationDestination = new Vector3(0f, 0f, -30f);
			Vector3 rotationDestination0 = new Vector3(0f, 0f, 0f);

			buttonRotationSequence = DOTween.Sequence();
			buttonRotationSequence
				.Append(transform.DORotate(rotationDestination3, 1f).SetEase(Ease.OutBounce))
				.AppendInterval(0.5f)
			    .Append(transform.DORotate(rotationDestination2, 0.75f).SetEase(Ease.OutBounce))                    
				.Append(transform.DORotate(rotationDestination, 0.75f).SetEase(Ease.OutBounce))
				.Append(transform.DORotate(rotationDestination0, 0.75f).SetEase(Ease.OutBounce))
				.OnComplete(OnButtonRotateComplete);
		}

		private void OnButtonRotateComplete()
		{
			buttonRotationSequence = null;
		}

		public void RotateButtonConfirm()
		{
			TryKillSequence();

			buttonConfirmedSequence = DOTween.Sequence();

			// Subtracting the current angle makes the spin end upright: at z 270 the added
			// rotation is -990, which ends at -720, the same as 0.
			Vector3 rotationDestination = new Vector3(0f, 0f, -720f - transform.localEulerAngles.z);
			buttonConfirmedSequence.Append(transform.DORotate(rotationDestination, 1f, RotateMode.LocalAxisAdd))
				.SetEase(Ease.InExpo)
				.OnComplete(OnButtonConfirmRotateComplete);
		}

		public bool IsPressedOnce()
		{
			return buttonRotationSequence != null && buttonRotationSequence.IsPlaying();
		}

		public bool IsConfirmed()
		{
			return buttonConfirmedSequence != null && buttonConfirmedSequence.IsPlaying();
		}

		private void OnButtonConfirmRotateComplete()
		{
			buttonConfirmedSequence = null;
		}

		private void OnDestroy()
		{
            TryKillSequence();
		}

		private void TryKillSequence()
        {
			if (buttonRotationSequence != null)
            {
                // Only a playing sequence is killed and cleared; a sequence that has finished has
                // already been set to null by its completion callback.
                if (buttonRotationSequence.IsPlaying())
                {
                    buttonRotationSequence.Kill();
                    buttonRotationSequence = null;
                }
            }

			if (buttonConfirmedSequence != null)
            {
                if (buttonConfirmedSequence.IsPlaying())
                {
                    buttonConfirmedSequence.Kill();
                    buttonConfirmedSequence = null;
                }
            }
        }
	}
}
