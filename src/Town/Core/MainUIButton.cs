/*
 * A tappable navigation button that slides between an off-screen point and an on-screen point, and
 * needs two taps to confirm unless oneTap is set. A touch from DPRaycastReceiver, or the Escape
 * key when answerBackButton is set, goes to OnButtonPressed. That method checks that the button is
 * on screen, not already confirming, and not blocked by loading or overlays. A first tap plays the
 * press sound and starts the wobble on the UITransformAnimator. A tap while that wobble still
 * plays gives the confirm sound, an optional spin and OnButtonConfirmed. Initialize must run
 * before Toggle, because it converts the configured points.
 */
using System;
using UnityEngine;
using DG.Tweening;
using ZenvoRix;

namespace DRATEREX.Town.Core
{
	public class MainUIButton : MonoBehaviour, IInitializeable
	{
		// members -------------------------

		public Action OnButtonConfirmed;

		[SerializeField]
		private UITransformAnimator button;

		[SerializeField]
		private UITransformAnimator shadow;

		[SerializeField]
		private SoundPlayer soundPlayer;

		[SerializeField]
		private string soundNamePress;

		[SerializeField]
		private string soundNameConfirm;


		[SerializeField]
		private Camera camera;

		[SerializeField]
		private CheckPositionType moveType;

		/// <summary>
		/// With ViewPoint these start as viewport coordinates, and Initialize turns them into
		/// positions local to the parent; with LocalPosition they are used as they are.
		/// </summary>
		[SerializeField]
		private Vector3 moveInPoint;
		[SerializeField]
        private Vector3 moveOutPoint;

        [SerializeField]
        private bool confirmRotate = true;

		[SerializeField]
        private bool oneTap;

        [SerializeField]
        private bool answerBackButton;

		/// <summary>
		/// The current slide-in tween; it is cleared when it finishes, so TryKillTween only touches
		/// a tween that is still alive.
		/// </summary>
		private DG.Tweening.Tweener moveTween;

		/// <summary>
		/// Set as soon as Toggle runs, so the button accepts taps while its slide-in is still
		/// delayed or moving.
		/// </summary>
		private bool inScreen;


		private enum CheckPositionType {
			ViewPoint,
			LocalPosition
		}

		// methods ---------------------

		public void Initialize()
        {
			// Removing first keeps a single subscription if Initialize is called again.
			GetComponent<DPRaycastReceiver>().OnTouch -= OnButtonPressed;
			GetComponent<DPRaycastReceiver>().OnTouch += OnButtonPressed;

			// The conversion overwrites the configured points in place, so after this call they
			// hold positions local to the parent.
			CalculateTweenPoints();

			transform.localPosition = moveOutPoint;
		}


        private void OnDestroy()
        {
            TryKillTween();
        }

        public void Toggle(bool enabled)
        {
            TryKillTween();

            if (enabled)
            {
                // Slides in over one second after a one second delay, with an overshooting ease.
                moveTween = transform
                                .DOLocalMove(moveInPoint, 1f, false)
                                .SetEase(Ease.OutBack)
                                .SetDelay(1f)
                                .OnComplete(OnTweenComplete);
            }
            else
            {
                // Hiding is instant and has no tween.
                transform.localPosition = moveOutPoint;
            }
            inScreen = enabled;
        }

        private void OnTweenComplete()
        {
            moveTween = null;
        }

        private void TryKillTween()
        {
            if (moveTween != null)
            {
                moveTween.Kill();
            }
        }

		private void CalculateTweenPoints()
        {
			if (moveType == CheckPositionType.ViewPoint)
			{
				moveInPoint = camera.ViewportToWorldPoint(moveInPoint);
				moveInPoint = transform.parent.InverseTransformPoint(moveInPoint);

				moveOutPoint = camera.ViewportToWorldPoint(moveOutPoint);
				moveOutPoint = transform.parent.InverseTransformPoint(moveOutPoint);
			}
		}

		public void Reset()
		{
			button.Reset();
			
			if (shadow != null)
			{
				shadow.Reset();
			}
		}


		public void OnButtonPressed(DPRaycastHit touch)
		{
			if (CanPress())
			{
				// A second tap confirms only while the first tap's rotation is still playing; once
				// it ends, the next tap counts as a first tap again.
				if (oneTap || IsPressedOnce())
				{
					soundPlayer.Play(soundNameConfirm);
                    if (confirmRotate) RotateButtonConfirm();
					ConfirmButton();
				}
				else
				{
					soundPlayer.Play(soundNamePress);
					RotateButton();
				}
			}
		}

		private bool CanPress()
        {
            // Any one of these blocks the press: a confirm spin still running, the button hidden,
            // a scene loading, DPBase.IsOnScreen, or the parents lock being active and visible.
            return !IsConfirmed() &&
                InScreen() &&
                !TownLoader.IsLoading() &&
                !DRATEREX.Base.DPBase.IsOnScreen &&
                !DPParentsLock.DPParentsLockManager.IsActiveAndVisible;
		}

		public bool InScreen()
        {
			return inScreen;
		}

		private void ConfirmButton()
		{
			if (OnButtonConfirmed != null)
				OnButtonConfirmed();
		}

		private void RotateButton()
		{
			button.RotateButton();
			if (shadow != null)
			{
				shadow.RotateButton();
			}
		}

		private void RotateButtonConfirm()
		{
			button.RotateButtonConfirm();
			if (shadow != null)
			{
				shadow.RotateButtonConfirm();
			}
		}

		private bool IsPressedOnce()
		{
			return button.IsPressedOnce();
		}

		private bool IsConfirmed()
		{
			return button.IsConfirmed();
		}

        private void Update()
        {
            if (answerBackButton && Input.GetKeyDown(KeyCode.Escape))
            {
                // Escape passes through the same checks as a touch; OnButtonPressed does not read
                // the empty hit.
                OnButtonPressed(new DPRaycastHit());
            }
        }
	}

}
