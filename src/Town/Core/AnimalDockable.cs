/*
 * Makes a docked animal respond to touches. A press forwards touch start, move and release to the
 * AnimalDock and scales the animal up, and the animal's automatic drag start stays off meanwhile.
 * Initialize must be called first; unless the animal is hidden, it subscribes to the drag's start
 * event and to the first raycast receiver's touch. The DPInput move and release handlers are
 * attached only for the length of one press, which is tracked by fingerID. When a real drag starts
 * the component destroys itself, and OnDestroy unsubscribes, resets the pose to Normal and
 * restores automatic drag start.
 */
using UnityEngine;
using ZenvoRix;
using DG.Tweening;

namespace DRATEREX.Town.Core
{
	public class AnimalDockable : MonoBehaviour
	{
		#region Local Variables
		private Animal animal;
		private AnimalDock animalDock;
		private Vector2 touchPosition;
		private Sequence scaleSequence;
		/// <summary>
		/// -1 means no finger is currently pressing; OnTouch only accepts a new press in that
		/// state.
		/// </summary>
		private int fingerID = -1;
		private bool isTouch = false;
		private float dragLeaveDistance;
		private bool isDestroy = false;
		#endregion

		#region Public Functions
		public void Initialize(AnimalDock _animalDock)
		{
			this.animalDock = _animalDock;

			// The leave distance scales with screen height, so on a 1700-pixel-tall screen it is
			// 100 pixels.
			dragLeaveDistance = Screen.height / 17.0f;
			animal = GetComponent<Animal>();
			if(!animal.IsHidden)
			{
				animal.Drag.Settings.autoStartStop = false;
				animal.Drag.OnDragStart += OnDragStart;
				animal.Drag.Settings.raycastReceivers[0].OnTouch += OnTouch;
			}
			isDestroy = false;
		}
		#endregion

		#region MonoBehaviour Functions
		void OnDestroy()
		{
			if (scaleSequence != null)
				scaleSequence.Kill ();
			// Mirrors the hidden check in Initialize; removing a DPInput handler that was never
			// added is a no-op for C# events.
			if(!animal.IsHidden)
			{
				animal.Drag.Settings.raycastReceivers [0].OnTouch -= OnTouch;
				DPInput.Instance.OnTouching -= OnTouching;
				DPInput.Instance.OnTouchUp -= OnTouchUp;
				animal.Drag.OnDragStart -= OnDragStart;
				animal.AnimalLimpManager.SetPose(AnimalLimpManager.AnimalPose.Normal);
				animal.Drag.Settings.autoStartStop = true;
			}
		}
		#endregion

		#region Input Functions
		private void OnDragStart(DPDrag drag)
		{
			if(!isDestroy)
			{
				// Destroy takes effect at the end of the frame, so the flag stops a second
				// drag-start event from calling it again in between.
				isDestroy = true;
				Destroy(this);
			}
		}
		private void OnTouch (DPRaycastHit touch)
		{
			if (!isTouch && fingerID == -1) {
				animal.Drag.Settings.autoStartStop = false;
				isTouch = true;
				isDestroy = false;

				fingerID = touch.touch.fingerId;
				touchPosition = touch.touch.touchPosition;
				DPInput.Instance.OnTouching += OnTouching;
				DPInput.Instance.OnTouchUp += OnTouchUp;

				animalDock.OnTouch(touch);

				scaleSequence = ItemTweener.ScaleUpItemDraggable(animal);
			}
		}

		void OnTouching (DPTouch touch)
		{
			if (isTouch && touch.fingerId == fingerID) {
				animalDock.OnTouching(touch);
				// Moving the finger upward past dragLeaveDistance ends the dock interaction and
				// hands control back to the animal's normal drag by re-enabling autoStartStop.
				if (touch.touchPosition.y - touchPosition.y > dragLeaveDistance) {

					animalDock.OnTouchUp (touch);
					animal.Drag.Settings.autoStartStop = true;
				}
			}
		}

		void OnTouchUp (DPTouch touch)
		{
			if (isTouch && touch.fingerId == fingerID) {

				OnTouchFinished ();
				animalDock.OnTouchUp (touch);
			}
		}

		/// <summary>
		/// Ends the current press: clears the finger state, detaches the move and release handlers
		/// and starts the scale-down tween.
		/// </summary>
		public void OnTouchFinished ()
		{
			isTouch = false;
			fingerID = -1;

			DPInput.Instance.OnTouching -= OnTouching;
			DPInput.Instance.OnTouchUp -= OnTouchUp;
			scaleSequence = ItemTweener.ScaleDownItemDraggable (animal);
		}
		#endregion
	}
}
