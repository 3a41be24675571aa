/*
 * Runs a rotating door that toggles state on each touch. Each toggle plays the matching turn-on or
 * turn-off SVG animators, a legacy clip on the attach area, and a stone gate sound. Touches are
 * ignored while an animation plays. The item in the attach area is sorted 90 below its captured
 * order during turn-on and restored during turn-off. When turn-on finishes with an animal or
 * unwrapped pet cached from the area, the scene door switches scene with it. Outside play mode,
 * Initialize runs the touch handler once and stops the animators.
 */
using UnityEngine;
using UnityEngine.Events;
using ZenvoRix;
using DRATEREX.Town.Core;

namespace DRATEREX.Town.Pets
{
	public class FairytaleRideRotateDoor : SaveableObjectStatic
	{
		[SerializeField]
		private StreetSVGAnimator[] turnOnAnimation;

		[SerializeField]
		private StreetSVGAnimator[] turnOffAnimation;

		[SerializeField]
		private DPRaycastReceiver touchEvent;

		[SerializeField]
		private ActionAreaAttach areaAttach;

		[SerializeField]
		private Animation areaAnimation;

		[SerializeField]
		private FairytaleRideRotateSceneDoor rotateSceneDoor;

		/// <summary>
		/// Starts true, so the first touch flips it to false and plays the turn-off sequence.
		/// </summary>
		private bool isOpen;

		private string areaTurnOnAnimationName = "RotateDoorTurnOn";

		private string areaTurnOffAnimationName = "RotateDoorTurnOff";

		/// <summary>
		/// Sorting order and layer of the item in the attach area, captured at scene initialization
		/// and whenever an item is placed.
		/// </summary>
		private int orderValue;

		private int layerValue;

		/// <summary>
		/// The animal or unwrapped pet now in the area; it is cleared on detach.
		/// </summary>
		private ItemDraggable cacheAnimal;

		private bool isPlayingAnimation;

		public override void Initialize()
		{
			base.Initialize();
			this.cacheAnimal = null;
			this.isOpen = true;
			this.isPlayingAnimation = false;
			if (Application.isPlaying)
			{
				touchEvent.OnTouch += TouchEvent_OnTouch;
				for (int i = 0; i < this.turnOnAnimation.Length; i++)
				{
					this.turnOnAnimation[i].OnComplete.AddListener(new UnityAction<StreetSVGAnimator>(this.OnCompleteTurnOn));
				}
				for (int i = 0; i < this.turnOnAnimation.Length; i++)
				{
					this.turnOnAnimation[i].OnFrameChange.AddListener(new UnityAction<StreetSVGAnimator, int>(this.OnFrameChangeTurnOn));
				}
				for (int i = 0; i < this.turnOffAnimation.Length; i++)
				{
					this.turnOffAnimation[i].OnComplete.AddListener(new UnityAction<StreetSVGAnimator>(this.OnCompleteTurnOff));
				}
				for (int i = 0; i < this.turnOffAnimation.Length; i++)
				{
					this.turnOffAnimation[i].OnFrameChange.AddListener(new UnityAction<StreetSVGAnimator, int>(this.OnFrameChangeTurnOff));
				}
				this.areaAttach.OnItemInPosition += this.AreaAttach_OnItemInPosition;
				this.areaAttach.OnItemDetached += this.AreaAttach_OnItemDetached;
				LocalSceneManager.Instance.OnSceneInitialized += OnSceneInitialized;
			}
			else
			{
				// Outside play mode the handler runs once and flips the door to closed through
				// TrunOff; the animators are then stopped.
				this.TouchEvent_OnTouch(default(DPRaycastHit));
				for (int i = 0; i < this.turnOnAnimation.Length; i++)
				{
					this.turnOnAnimation[i].Stop();
				}
				for (int i = 0; i < this.turnOffAnimation.Length; i++)
				{
					this.turnOffAnimation[i].Stop();
				}
			}
		}

		private void OnDestroy()
		{
			touchEvent.OnTouch -= TouchEvent_OnTouch;
			for (int i = 0; i < this.turnOnAnimation.Length; i++)
			{
				this.turnOnAnimation[i].OnComplete.RemoveListener(new UnityAction<StreetSVGAnimator>(this.OnCompleteTurnOn));
			}
			for (int i = 0; i < this.turnOffAnimation.Length; i++)
			{
				this.turnOffAnimation[i].OnComplete.RemoveListener(new UnityAction<StreetSVGAnimator>(this.OnCompleteTurnOff));
			}
			for (int i = 0; i < this.turnOnAnimation.Length; i++)
			{
				this.turnOnAnimation[i].OnFrameChange.RemoveListener(new UnityAction<StreetSVGAnimator, int>(this.OnFrameChangeTurnOn));
			}
			for (int i = 0; i < this.turnOffAnimation.Length; i++)
			{
				this.turnOffAnimation[i].OnFrameChange.RemoveListener(new UnityAction<StreetSVGAnimator, int>(this.OnFrameChangeTurnOff));
			}
			this.areaAttach.OnItemInPosition -= this.AreaAttach_OnItemInPosition;
			this.areaAttach.OnItemDetached -= this.AreaAttach_OnItemDetached;
		}

		private void OnSceneInitialized()
		{
			LocalSceneManager.Instance.OnSceneInitialized -= OnSceneInitialized;
			if (this.areaAttach.PossessedObjects.Count > 0)
			{
				this.orderValue = this.areaAttach.PossessedObjects[0].GetOrderInLayer();
				this.layerValue = this.areaAttach.PossessedObjects[0].GetSortingLayerValue();
			}
			// The area starts hidden and its held item is sorted 90 below the captured order, so
			// an order of 100 becomes 10.
			this.areaAttach.gameObject.SetActive(false);
			ChangeAreaItemOrder(this.orderValue - 70 - 20);
		}

		private void AreaAttach_OnItemInPosition(ActionAreaAttach area, ItemDraggable item)
		{
			this.orderValue = item.GetOrderInLayer();
			this.layerValue = item.GetSortingLayerValue();
			// Animal is checked first; a pet counts only when it is not wrapped.
			this.cacheAnimal = item as Animal;
			if(this.cacheAnimal == null && !item.IsWrapped())
			{
				this.cacheAnimal = item as Mall.ItemPet;
			}
		}

		private void AreaAttach_OnItemDetached(ActionAreaAttach area, ItemDraggable item)
		{
			this.cacheAnimal = null;
		}

		public void TouchEvent_OnTouch(DPRaycastHit touch)
		{
			if(this.isPlayingAnimation)
			{
				return;
			}
			// The area is shown while either animation runs; turn-on completion hides it again.
			this.areaAttach.gameObject.SetActive(true);
			this.isOpen = !this.isOpen;
			if(this.isOpen)
			{
				TrunOn();
			}
			else
			{
				TrunOff();
			}
			// Cleared by the turn-on or turn-off completion handler.
			this.isPlayingAnimation = true;
		}

		private void OnCompleteTurnOn(StreetSVGAnimator animator)
		{
			this.areaAttach.gameObject.SetActive(false);
			this.isPlayingAnimation = false;
			// The scene switches only after turn-on completes with an item cached.
			if(this.cacheAnimal)
			{
				this.rotateSceneDoor.SwitchScene(this.cacheAnimal);
			}
		}

		private void OnCompleteTurnOff(StreetSVGAnimator animator)
		{
			// Reactivates the area that TrunOff made inactive.
			this.areaAttach.ToggleArea(ObjectState.Active, true);
			this.isPlayingAnimation = false;
		}

		private void OnFrameChangeTurnOn(StreetSVGAnimator animator, int index)
		{
			// At frame 6 of turn-on the item drops to 90 below its captured order.
			if(index == 6)
			{
				ChangeAreaItemOrder(this.orderValue - 70 - 20);
			}
		}

		private void OnFrameChangeTurnOff(StreetSVGAnimator animator, int index)
		{
			// At frame 7 of turn-off the item returns to its captured order.
			if(index == 7)
			{
				ChangeAreaItemOrder(this.orderValue);
			}
		}

		private void TrunOn()
		{
			for (int i = 0; i < this.turnOffAnimation.Length; i++)
			{
				this.turnOffAnimation[i].SvgRender.enabled = false;
			}
			for (int i = 0; i < this.turnOnAnimation.Length; i++)
			{
				this.turnOnAnimation[i].SvgRender.enabled = true;
				this.turnOnAnimation[i].Restart();
			}
			this.areaAttach.ToggleArea(ObjectState.InActive, true);
			this.areaAnimation.Play(areaTurnOnAnimationName);
			// The sound is guarded in the same way as in TrunOff, which Initialize reaches outside
			// play mode.
			if (Application.isPlaying)
			{
				LocalSceneManager.Instance.SoundPlayer.Play("General_Gate_Stone_Open", this.transform);
			}
		}

		private void TrunOff()
		{
			for (int i = 0; i < this.turnOnAnimation.Length; i++)
			{
				this.turnOnAnimation[i].SvgRender.enabled = false;
			}
			for (int i = 0; i < this.turnOffAnimation.Length; i++)
			{
				this.turnOffAnimation[i].SvgRender.enabled = true;
				this.turnOffAnimation[i].Restart();
			}
			this.areaAttach.ToggleArea(ObjectState.InActive, true);
			this.areaAnimation.Play(areaTurnOffAnimationName);
			if (Application.isPlaying)
			{
				LocalSceneManager.Instance.SoundPlayer.Play("General_Gate_Stone_Close", this.transform);
			}
		}

		private void ChangeAreaItemOrder(int changeOrderValue)
		{
			// Does nothing when the area is empty; only the first held item is reordered.
			if(this.areaAttach.PossessedObjects.Count > 0)
			{
				this.areaAttach.PossessedObjects[0].SetSortingLayerValueAndOrder(this.layerValue, changeOrderValue);
			}
		}
	}
}
