/*
 * Groups the serialized category button visuals, each tied to one AnimalCategory, and forwards
 * every call to all of them. Initialize hooks each visual's touch receiver to one shared callback
 * that receives the visual's category. MoveIn and MoveOut slide each visual between its show and
 * hide reference positions, switching touch on only once a visual is in place. ChangeCategory
 * marks the visuals matching the given category as selected and the rest as unselected. Initialize
 * must run before the move calls, since the touch collider they toggle is only looked up there.
 */
using System;
using DG.Tweening;
using ZenvoRix;
using UnityEngine;

namespace DRATEREX.Town.Core {
	public class AnimalCategoryButton : MonoBehaviour {
		[SerializeField]
		private CategoryButtonVisual[] visuals;

		public void Initialize(Action<AnimalCategory> touchCallback) {
			// Wiring happens only in play mode, so editor-time calls leave the visuals without a
			// callback or collider.
			if (Application.isPlaying) {
				for (int i = 0; i < this.visuals.Length; i++) {
					this.visuals[i].Initialize(touchCallback);
				}
			}
		}

		public void MoveIn(bool withTween = true) {
			for (int i = 0; i < this.visuals.Length; i++) {
				this.visuals[i].MoveIn(withTween);
			}
		}

		public void MoveOut(bool withTween = true) {
			for (int i = 0; i < this.visuals.Length; i++) {
				this.visuals[i].MoveOut(withTween);
			}
		}

		public void ChangeCategory(AnimalCategory category, bool withTween = true) {
			for (int i = 0; i < this.visuals.Length; i++) {
				// Every visual whose category matches is selected, so several visuals sharing a
				// category all show as selected together.
				this.visuals[i].ToggleVisual(this.visuals[i].Category == category);
			}
		}
	}

	[Serializable]
	public class CategoryButtonVisual {
		/// <summary>
		/// Durations in seconds for the slide tween and the select or deselect scale tween.
		/// </summary>
		private const float MOVE_TIME = 0.3f;
		private const float TOGGLE_VISUAL_TIME = 0.2f;

		[SerializeField]
		private AnimalCategory category;
		[SerializeField]
		private Transform buttonVisual;
		[SerializeField]
		private Transform showReference;
		[SerializeField]
		private Transform hideReference;
		[SerializeField]
		private SVGImporter.SVGRenderer render;
		[SerializeField]
		private SVGImporter.SVGAsset selectedVisual;
		[SerializeField]
		private SVGImporter.SVGAsset unselectedVisual;

		private Action<AnimalCategory> TouchDelegate;
		private Collider2D touchCollider;

		public AnimalCategory Category {
			get { return this.category; }
		}

		public void Initialize(Action<AnimalCategory> touchCallback) {
			this.TouchDelegate = touchCallback;
			DPRaycastReceiver receiver = this.buttonVisual.GetComponentInChildren<DPRaycastReceiver>();
			receiver.OnTouchAndRelease += this.HandleOnTouchAndRelease;
			this.touchCollider = receiver.GetComponent<Collider2D>();
		}

		public void ToggleEnable(bool on) {
			this.touchCollider.enabled = on;
		}

		public void MoveIn(bool withTween = true) {
			if (withTween) {
				// The collider is enabled only in the tween's completion callback, so the button
				// cannot be tapped while it is still sliding in.
				this.buttonVisual.DOLocalMove(this.showReference.localPosition, MOVE_TIME).OnComplete(() => {
					this.ToggleEnable(true);
				});
			} else {
				this.buttonVisual.localPosition = this.showReference.localPosition;
				this.ToggleEnable(true);
			}
		}

		public void MoveOut(bool withTween = true) {
			// Touch is turned off before moving, so taps stop at once even while the slide-out
			// tween is still running.
			this.ToggleEnable(false);
			if (withTween) {
				this.buttonVisual.DOLocalMove(this.hideReference.localPosition, MOVE_TIME);
			} else {
				this.buttonVisual.localPosition = this.hideReference.localPosition;
			}
		}

		public void ToggleVisual(bool selected) {
			// Selected buttons grow to 1.25 times normal size and unselected ones return to 1, and
			// the SVG swaps to match.
			this.buttonVisual.transform.DOScale(Vector3.one * (!selected ? 1f : 1.25f), TOGGLE_VISUAL_TIME);
			this.render.vectorGraphics = !selected ? this.unselectedVisual : this.selectedVisual;
		}

		private void HandleOnTouchAndRelease(DPRaycastHit touch) {
			if (this.TouchDelegate != null) {
				this.TouchDelegate(this.category);
			}
		}
	}
}
