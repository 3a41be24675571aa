/*
 * Turns raycast touches on an object into inspector-assigned UnityEvents and also acts as a
 * sorting proxy. Initialize sets up an Own SortedRendererController, optionally sorting it in an
 * area, and at play time subscribes to this object's DPRaycastReceiver or to a list of external
 * ones, only for events that have persistent listeners. HandleOnTouch claims one finger and
 * subscribes to DPInput.OnTouchUp; the drag and quick-release handlers read the finger, start
 * position and time it stores, and HandleOnTouchUp releases the claim. SetActive only gates
 * invoking the events, not this tracking.
 */
using System;
using ZenvoRix;
using UnityEngine;
using UnityEngine.Events;

namespace DRATEREX.Town.Core
{
	/// <summary>
	/// Concrete subclasses let UnityEvents with these arguments be serialized and shown in the
	/// inspector.
	/// </summary>
	[Serializable]
	public class DPRaycastHitEvent : UnityEvent<DPRaycastHit>{}

	[Serializable]
	public class DPTouchEvent : UnityEvent<DPTouch>{}

	public class ObjectTappable : MonoBehaviour, ISortingProxy, IInitializeable, IDPRaycastReceiverSortingProxy
	{
		public enum SortedRendererControllerType
		{
			External,
			Own
		}

		protected enum ObjectTappableSortingMode
		{
			SortingRenderer,
			SortedRendererController
		}

		#region inspector settings
		
		// sorting settings
		[EasyEditor.Inspector(group = "Object Tappable")]
		[SerializeField] protected ObjectTappableSortingMode sortingMode = ObjectTappableSortingMode.SortedRendererController;

		// sorting settings - sorting renderer
		[EasyEditor.Visibility("IsOwnSortingWithSortingRenderer")]
		[SerializeField] protected Renderer sortingRenderer;

		// sorting settings - sorting raycast renderer controller
		[EasyEditor.Message(text = "Only 'OWN' SortedRendererController will be initialized here.")]
		[EasyEditor.Visibility("IsOwnSortingWithSortedRendererController")]
		[SerializeField] protected SortedRendererControllerType sortedRendererControllerType;
		[EasyEditor.Visibility("IsOwnSortingWithSortedRendererController")]
		[SerializeField] protected SortedRendererController sortedRendererController;
		[EasyEditor.Visibility("IsOwnSortedRendererController")]
		[SerializeField] private bool sortInArea;
		[EasyEditor.Visibility("ShouldSortRendererControllerInArea")]
		[SerializeField] protected ActionAreaAttach sortingArea;
		/// <summary>
		/// Added to the order reported by GetOrderInLayer in both sorting modes;
		/// SetSortingLayerValueAndOrder does not use it.
		/// </summary>
		[SerializeField] protected int orderOffset;

		// touch trigger settings
		[SerializeField] protected DPRaycastHitEvent TouchAction;

		// advanced triggers settings
		[SerializeField] private bool advanced;

		// advanced triggers settings - external input receivers
		[EasyEditor.Visibility("advanced", true)]
		[SerializeField] protected bool externalInputReceivers;

		[EasyEditor.Visibility("ShouldShowExternalReceivers")]
		[SerializeField] protected DPRaycastReceiver[] inputReceivers;

		// advanced triggers settings - more triggers
		[EasyEditor.Visibility("advanced", true)]
		[SerializeField] protected DPRaycastHitEvent TouchDragAction;
		[EasyEditor.Visibility("advanced", true)]
		[SerializeField] protected DPRaycastHitEvent TouchAndReleaseAction;
		[EasyEditor.Visibility("advanced", true)]
		[SerializeField] protected DPTouchEvent TouchUpAction;

		// advanced triggers settings - drag trigger distance
		[EasyEditor.Visibility("ShouldShowDragTriggerDistance")]
		[SerializeField] protected float dragEventTriggerDistance = -1f;
		

		#endregion inspector settings

		private Vector2 touchPosition;
		/// <summary>
		/// -1 means no finger is tracked; HandleOnTouch ignores new touches until HandleOnTouchUp
		/// resets it.
		/// </summary>
		private int touchID = -1;
		private float touchTime;
		private bool hasTriggeredDrag = false;
		/// <summary>
		/// Seconds after the touch within which a release still fires TouchAndReleaseAction.
		/// </summary>
		private float releaseTimeLimit = 1f;
		private bool isEnabled = true;

		#region INNER AND CONTROL METHODS

		protected bool IsOwnSortingWithSortingRenderer()
		{
			return (sortingMode == ObjectTappableSortingMode.SortingRenderer);
		}

		protected bool IsOwnSortingWithSortedRendererController()
		{
			return sortingMode == ObjectTappableSortingMode.SortedRendererController;
		}

		protected bool ShouldShowExternalReceivers()
		{
			return (advanced && externalInputReceivers);
		}

		protected bool ShouldShowDragTriggerDistance()
		{
			return (TouchDragAction.GetPersistentEventCount() > 0);
		}

		protected bool IsOwnSortedRendererController()
		{
			return (sortingMode == ObjectTappableSortingMode.SortedRendererController && sortedRendererControllerType == SortedRendererControllerType.Own);
		}

		protected bool ShouldSortRendererControllerInArea()
		{
			return (sortingMode == ObjectTappableSortingMode.SortedRendererController && sortInArea);
		}

		protected virtual void OnDestroy()
		{
			// The touch-up handler is removed only if DPInput still has an instance.
			if (DPInput.Instance != null)
			{
				DPInput.Instance.OnTouchUp -= HandleOnTouchUp;
			}
			for (int i = 0; i < inputReceivers.Length; i++)
			{
				UnListenToReceiver(inputReceivers[i]);
			}
			TouchAction = null;
			TouchAndReleaseAction = null;
			TouchDragAction = null;
			TouchUpAction = null;
		}

		#endregion INNER AND CONTROL METHODS

		#region INTERFACE METHODS

		public virtual void Initialize()
		{
			TryInitializeRendererController();
			// Renderer setup also runs outside play mode, but input receivers are subscribed only
			// while playing.
			if(!Application.isPlaying) return;
			ListenToInputReceivers();
		}

		public void SetActive(bool active)
		{
			isEnabled = active;
		}

		private void TryInitializeRendererController()
		{	
			if (sortingMode == ObjectTappableSortingMode.SortedRendererController)
			{
				if (sortedRendererController != null)
				{
					// An External controller is not initialized here; only an Own one is
					// initialized and, if sortInArea and sortingArea are set, sorted in that area.
					if (sortedRendererControllerType == SortedRendererControllerType.Own)
					{
						sortedRendererController.Initialize();
						if (sortInArea && sortingArea != null)
						{
							sortingArea.SortInArea(this, transform.position);
						}
					}
				}
				else Debug.LogError("ObjectTappable: no sortedRendererController assigned on " + gameObject.name, this);
			}
		}
		#endregion INTERFACE METHODS

		#region INPUT TRIGGERS
		
		private void ListenToInputReceivers ()
		{
			if (!externalInputReceivers)
			{
				DPRaycastReceiver receiver = GetComponent<DPRaycastReceiver>();
				if (receiver != null)
				{
					ListenToReceiver(receiver);
				}
				else Debug.Log("ObjectTappable : Missing RaycastReceiver!", this);
			}
			else 
			{
				for (int i = 0; i < inputReceivers.Length; i++) 
				{
					ListenToReceiver(inputReceivers[i]);
				}
			}
		}

		private void ListenToReceiver(DPRaycastReceiver receiver)
		{
			if(receiver != null)
			{
				// GetPersistentEventCount counts only listeners saved in the inspector, so
				// listeners added at runtime with AddListener do not cause a subscription.
				bool shouldListenToTouch = (TouchAction.GetPersistentEventCount() > 0);

				bool shouldListenToTouchAndRelease = (TouchAndReleaseAction.GetPersistentEventCount() > 0);

				bool shouldListenToTouchEnd = (TouchUpAction.GetPersistentEventCount() > 0);

				bool shouldListenToTouchDrag = (TouchDragAction.GetPersistentEventCount() > 0);

				// TOUCH AND RELEASE
				if (shouldListenToTouchAndRelease)
				{
					// Removing before adding keeps a handler from being subscribed twice when
					// Initialize runs more than once.
					receiver.OnTouchAndRelease -= HandleOnTouchAndRelease;
					receiver.OnTouchAndRelease += HandleOnTouchAndRelease;
				}

				// TOUCH DRAG
				if (shouldListenToTouchDrag)
				{
					receiver.OnTouching -= HandleOnTouching;
					receiver.OnTouching += HandleOnTouching;
				}

				// TOUCH
				if (shouldListenToTouch || shouldListenToTouchEnd || shouldListenToTouchAndRelease || shouldListenToTouchDrag)
				{
					receiver.OnTouch -= HandleOnTouch;
					receiver.OnTouch += HandleOnTouch;
				}
			}
		}

		private void UnListenToReceiver(DPRaycastReceiver receiver)
		{
			if(receiver != null)
			{
				receiver.OnTouchAndRelease -= HandleOnTouchAndRelease;
				receiver.OnTouching -= HandleOnTouching;
				receiver.OnTouch -= HandleOnTouch;
			}
		}

		protected DPRaycastReceiver[] GetInputReceivers()
		{
			if (externalInputReceivers)
			{
				return inputReceivers;
			}
			else return new DPRaycastReceiver[1]{ GetComponent<DPRaycastReceiver>() };
		}
		#endregion INPUT TRIGGERS

		#region INPUT HANDLING

		private void HandleOnTouching(DPRaycastHit touch)
		{

			if (TouchDragAction.GetPersistentEventCount() == 0) return;
				
			// Drag fires at most once per touch, only for the tracked finger and once it has moved
			// farther than dragEventTriggerDistance from the start: with a limit of 4, start (0,0)
			// and current (3,4) give a distance of 5 and fire.
			if (dragEventTriggerDistance >= 0)
			{
				if (touch.touch.fingerId == touchID)
				{
					if (!hasTriggeredDrag)
					{
						// detect drag event
						if (Vector3.Distance(touch.touch.touchPosition, touchPosition) > dragEventTriggerDistance)
						{
							// The flag is set even while disabled, so re-enabling during the same
							// touch does not fire the drag for it.
							hasTriggeredDrag = true;
							if (isEnabled)
							{
								TouchDragAction.Invoke(touch);
							}
						}
					}
				}
			}
		}

		private void HandleOnTouch(DPRaycastHit touch)
		{
			
			// Only one finger is tracked; touches from other fingers are ignored until the tracked
			// one lifts.
			if (touchID != -1) return;

			// The global touch-up subscription lasts only while a finger is tracked and is removed
			// in HandleOnTouchUp.
			DPInput.Instance.OnTouchUp += HandleOnTouchUp;
			touchID = touch.touch.fingerId;
			hasTriggeredDrag = false;
			touchPosition = touch.touch.touchPosition;
			touchTime = Time.time;

			if (isEnabled)
			{
				TouchAction.Invoke(touch);
			}
		}

		private void HandleOnTouchAndRelease(DPRaycastHit touch)
		{
			// Compares against the time of the last accepted touch: with the 1 second limit, a
			// release 0.6 s after touching fires, one at 1.2 s does not.
			if(Time.time - touchTime > releaseTimeLimit) return;
			if (isEnabled)
			{
				TouchAndReleaseAction.Invoke(touch);
			}
		}

		private void HandleOnTouchUp(DPTouch touch)
		{
			// Touch-ups of other fingers are ignored; the tracked finger ends the claim so a new
			// touch can be accepted.
			if (touchID != touch.fingerId) return;
			
			DPInput.Instance.OnTouchUp -= HandleOnTouchUp;
			hasTriggeredDrag = false;
			touchID = -1;
			if (isEnabled)
			{
				TouchUpAction.Invoke(touch);
			}
		}

		#endregion INPUT HANDLING

		#region IDPRaycastReceiverSortingProxy

		public virtual void SetSortingLayerValueAndOrder(int sortingLayerValue, int sortingOrder)
		{
			// In SortingRenderer mode, sorting writes are ignored and the renderer keeps its own
			// values.
			if (sortingMode == ObjectTappableSortingMode.SortedRendererController) {
				sortedRendererController.SetSortingLayerAndRelativeSortingOrder (sortingLayerValue, sortingOrder);
			}
		}

		public virtual int GetSortingLayerValue()
		{
			int sortingLayerValue = 0;
			// Renderer mode converts the renderer's layer ID to a layer value; controller mode
			// reads the controller's top layer rather than its bottom.
			switch (sortingMode) {
			case ObjectTappableSortingMode.SortingRenderer:
				sortingLayerValue = SortingLayer.GetLayerValueFromID(sortingRenderer.sortingLayerID);
				break;
			case ObjectTappableSortingMode.SortedRendererController:
				sortingLayerValue = sortedRendererController.GetTopSortingLayerValue();
				break;
			}
			return sortingLayerValue;
		}

		public virtual int GetOrderInLayer()
		{
			int orderInLayer = 0;
			switch (sortingMode) {
			case ObjectTappableSortingMode.SortingRenderer:
				// For example, a renderer order of 10 with orderOffset 2 reports 12.
				orderInLayer = sortingRenderer.sortingOrder + orderOffset;
				break;
			case ObjectTappableSortingMode.SortedRendererController:
				orderInLayer = sortedRendererController.GetTopOrderInLayer() + orderOffset;
				break;
			}
			return orderInLayer;
		}
		#endregion IDPRaycastReceiverSortingProxy
	}
}
