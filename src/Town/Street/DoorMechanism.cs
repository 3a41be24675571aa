/*
 * Opens and closes a door: plays an animator in the direction of the state, enables or disables
 * linked action areas, swaps open and close sounds, and raises open and close events. The
 * isAnimating flag blocks further toggles until the animator's completion callback clears it.
 * Initial visuals and areas are applied when the scene manager reports the scene initialized.
 */
using DG.Tweening;
using DRATEREX.Town.Core;
using UnityEngine;
using UnityEngine.Events;

namespace DRATEREX.Town.Street {
	public class DoorMechanism : MonoBehaviour, IInitializeable {
		[SerializeField] protected bool isOpen;
		[SerializeField] private ActionArea[] disabledAreasWhenClosed;
		[SerializeField] protected StreetSVGAnimator animation;
		[SerializeField] private string openSound;
		[SerializeField] private string closeSound;
		[SerializeField] private UnityEvent OnDoorOpen;
		[SerializeField] private UnityEvent OnDoorClose;
		[SerializeField] private UnityEvent OnDoorCloseComplete;
		[SerializeField] private bool isHideItemsWhenClosed;

		protected bool isAnimating;
		private int soundID = -1;

		public bool IsAnimating {
			get {
				return isAnimating;
			}
		}

		public bool IsOpen {
			get {
				return isOpen;
			}
		}

		/// <summary>
		/// Only in play mode; the sync to the serialized state waits for the scene-initialized
		/// event.
		/// </summary>
		public virtual void Initialize() {
			if(Application.isPlaying) {
				LocalSceneManager.Instance.OnSceneInitialized += InitializeVisualAndAreas;
			}
		}

		public void InitializeVisualAndAreas() {
			ToggleVisual();
			ToggleAreas();

			// Clears the flag ToggleVisual just set, so the initial sync does not block the first
			// ToggleDoor.
			isAnimating = false;

			if(isHideItemsWhenClosed && !isOpen) {
				foreach(ActionArea area in disabledAreasWhenClosed) {
					area.ToggleArea(ObjectState.InActiveAndHiding, true);
				}
			}
		}

		/// <summary>
		/// Ignored while animating or when already in the requested state, so events and sounds
		/// fire once per real change.
		/// </summary>
		public void ToggleDoor(bool isOpen) {
			if(isAnimating || this.isOpen == isOpen) {
				return;
			}

			this.isOpen = isOpen;

			ToggleVisual();
			ToggleAreas();
			ToggleSound();

			if(this.isOpen) {
				OnDoorOpen.Invoke();
			} else {
				OnDoorClose.Invoke();
			}
		}

		/// <summary>
		/// Forcing drops the pending completion listener and the animating flag so a toggle can
		/// interrupt a running animation.
		/// </summary>
		public void ToggleDoor(bool isOpen, bool forceToggle) {
			if(forceToggle) {
				isAnimating = false;
				if(animation) {
					animation.OnComplete.RemoveListener(OnAnimationComplete);
				}
			}
			ToggleDoor(isOpen);
		}

		public void ToggleDoor() {
			if(isAnimating) return;

			ToggleDoor(!isOpen);
		}

		protected virtual void ToggleVisual() {
			if(animation != null) {
				animation.direction = isOpen;
				animation.Play();

				isAnimating = true;
				animation.OnComplete.AddListener(OnAnimationComplete);
			}
		}

		/// <summary>
		/// After a close animation finishes, raises the close-complete event and, if set, hides the
		/// areas; the listener then removes itself until the next ToggleVisual adds it again.
		/// </summary>
		private void OnAnimationComplete(StreetSVGAnimator streetSVGAnimator) {
			isAnimating = false;

			if(!isOpen) {
				OnDoorCloseComplete.Invoke();
				if(isHideItemsWhenClosed) {
					foreach(ActionArea area in disabledAreasWhenClosed) {
						area.ToggleArea(ObjectState.InActiveAndHiding, true);
					}
				}
			}

			animation.OnComplete.RemoveListener(OnAnimationComplete);
		}

		protected virtual void ToggleAreas() {
			ObjectState state = isOpen ? ObjectState.Active : ObjectState.InActive;
			foreach(ActionArea area in disabledAreasWhenClosed) {
				area.ToggleArea(state, true);
			}
		}

		private void ToggleSound() {
			if(LocalSceneManager.Instance.SoundPlayer != null) {
				LocalSceneManager.Instance.SoundPlayer.Stop(soundID);
				if(isOpen) {
					soundID = LocalSceneManager.Instance.SoundPlayer.Play(openSound, transform);
				} else {
					soundID = LocalSceneManager.Instance.SoundPlayer.Play(closeSound, transform);
				}
			}
		}
	}
}
