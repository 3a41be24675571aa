/*
 * A car slot that holds one draggable item and accepts a new one even when occupied. A newcomer
 * displaces the current occupant: an animal is unparented, moved along a curve to a random point
 * on the edge collider, then attached again to a slot of this type. While something sits in the
 * slot, the car's drag colliders, particles, a delayed car sound and a looping squash on the
 * parent run; emptying the slot undoes them. isFallingDown covers the time between trigger and
 * positioning.
 */
using DG.Tweening;
using DRATEREX.Town.Core;
using ZenvoRix;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DRATEREX.Town.Street {
	public class StreetStreet1CarAttachArea : ActionAreaAttachSlot {
		[SerializeField] private bool playShakeAnimation = true;
		[SerializeField] private Transform attachPointChild;
		[SerializeField] private Transform attachPointAdult;
		[SerializeField] private EdgeCollider2D edgeCollider2d;
		[SerializeField] private Collider2D[] dragColliders;
		[SerializeField] private SimpleParticlePlayer particlePlayer;
		[SerializeField] private DPDrag drag;

		private List<Animal> listAnimal;
		private int? soundID;
		private bool isFallingDown;
		private Tweener swapTween;

		protected override void OnDestroy() {
			base.OnDestroy();

			if(listAnimal != null) {
				foreach(Animal animal in listAnimal) {
					animal.transform.DOKill();
				}
			}

			if(transform.parent != null) {
				transform.parent.DOKill();
			}
		}

		public override void Initialize() {
			base.Initialize();

			listAnimal = new List<Animal>();

			SetCarDrag(false);
			if(particlePlayer != null) {
				particlePlayer.Stop();
			}

			// Removing first keeps a single subscription when Initialize runs again.
			LocalSceneManager.Instance.OnScenePreparingSave -= OnScenePrepareSave;
			LocalSceneManager.Instance.OnScenePreparingSave += OnScenePrepareSave;
		}

		/// <summary>
		/// Finishes any running swap with callbacks, so the displaced animal is re-attached before
		/// the scene is saved.
		/// </summary>
		private void OnScenePrepareSave() {
			LocalSceneManager.Instance.OnScenePreparingSave -= OnScenePrepareSave;
			if(swapTween != null) {
				swapTween.Complete(true);
			}
		}

		/// <summary>
		/// Always free, so a second item can trigger the slot and replace the occupant.
		/// </summary>
		public override bool IsSlotTaken() {
			return false;
		}

		public override bool CanItemTriggerArea(ItemDraggable item, bool ignoreActiveStatus = false) {
			// Rejects items while one is still being positioned and animals that are being moved
			// out.
			if(isFallingDown || listAnimal.Contains(item as Animal)) {
				return false;
			}

			return base.CanItemTriggerArea(item, ignoreActiveStatus);
		}

		protected override void OnActionTriggered(ItemDraggable itemDraggable) {
			if(possessedObjects.Count > 0) {
				// Calls the base directly, so this class's teardown of drag, particles, sound and
				// shake is not run during a swap.
				base.OnActionInterrupted(itemDraggable);

				ItemDraggable preObject = possessedObjects[0] as ItemDraggable;
				Animal preAnimal = preObject as Animal;
				preObject.ToggleObject(ObjectState.InActive, true);
				preObject.transform.parent = null;

				if(preAnimal != null) {
					listAnimal.Add(preAnimal);

					preAnimal.AnimalLimpManager.SetPose(AnimalLimpManager.AnimalPose.Normal);
					preAnimal.AnimalLimpManager.RotateToNormal();

					Vector3 point2d = StreetUtils.GetRandomPointFromEdgeCollider2d(edgeCollider2d);
					Vector3 preAnimalPosition = preAnimal.transform.position;

					swapTween = preAnimal.transform.DOPath(StreetUtils.Get3PointPathFrom2Point(preAnimalPosition, point2d, 1f), 0.5f, PathType.CatmullRom)
						.SetEase(Ease.Linear)
						.OnComplete(() => OnSwapAnimalMoveComplete(preAnimal));
				}
			}

			itemDraggable.ToggleObject(ObjectState.InActive, true);
			isFallingDown = true;
			base.OnActionTriggered(itemDraggable);
		}

		/// <summary>
		/// Child animals use the child attach point; adults and non-animal items use the adult one.
		/// </summary>
		protected override void PositionItem(ItemDraggable itemDraggable, bool useTween, Vector2? desiredPosition) {
			Animal animal = itemDraggable as Animal;
			if(animal != null && animal.AnimalVisual.IsChild) {
				slotAttachPoint = attachPointChild;
			} else {
				slotAttachPoint = attachPointAdult;
			}
			base.PositionItem(itemDraggable, useTween, desiredPosition);
		}

		protected override void OnItemPositioned(ItemDraggable itemDraggable) {
			base.OnItemPositioned(itemDraggable);
			isFallingDown = false;
			itemDraggable.ToggleObject(ObjectState.Active, true);
			SetCarDrag(true);

			if(particlePlayer != null) {
				particlePlayer.Play();
			}

			if (playShakeAnimation)
			{
				Invoke("PlaySound", 0.1f);
				// Killing and resetting scale first keeps the endless yoyo from stacking on an
				// earlier one.
				transform.parent.DOKill();
				transform.parent.localScale = Vector3.one;
				transform.parent.DOScale(new Vector3(1.01f, 0.98f), .1f).SetEase(Ease.Linear).SetLoops(-1, LoopType.Yoyo);
			}
		}

        private void PlaySound() {
            // A held sound id means the car sound is already playing, so it is not started twice.
            if(LocalSceneManager.Instance != null && soundID == null) {
                soundID = LocalSceneManager.Instance.SoundPlayer.Play("Car", transform);
            }
        }

        protected override void OnActionInterrupted(ItemDraggable itemDraggable) {
            base.OnActionInterrupted(itemDraggable);

            // Leaves the effects running while the slot still holds an item.
            if(possessedObjects.Count > 0) {
                return;
            }

            SetCarDrag(false);
            if(particlePlayer != null) {
                particlePlayer.Stop();
            }

            TryStopSound();

            isFallingDown = false;

            if (playShakeAnimation)
            {
                transform.parent.DOKill();
                transform.parent.localScale = Vector3.one;
            }
        }
		public void TryStopSound() {
			// Also cancels a sound still waiting on the delayed call.
			CancelInvoke("PlaySound");
			if(soundID != null) {
				LocalSceneManager.Instance.SoundPlayer.Stop((int)soundID, -1);
				soundID = null;
			}
		}

        private void SetCarDrag(bool enableCollider) {
            foreach(Collider2D col in dragColliders) {
                col.enabled = enableCollider;
            }

            // Disabling also ends a drag already in progress.
            if(!enableCollider && drag != null) {
                drag.ForceStopDragging();
            }
        }

        private void OnSwapAnimalMoveComplete(Animal animal) {
            // Frees the animal from this slot before it looks for another slot of this type.
            InterruptAction(animal);

			// force to attach to an area of this type
			animal.TryToAttach(new List<System.Type>()
				{
					typeof(StreetStreet1CarAttachArea),
				}
			);

            listAnimal.Remove(animal);
            animal.ToggleObject(ObjectState.Active, true);
            swapTween = null;
        }
    }
}
