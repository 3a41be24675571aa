/*
 * Keeps a hidden Animal inside a holding area until it is released with a jump. When the scene
 * initializes, the first hidden Animal in the area is deactivated and remembered. A hint loop then
 * plays a knock effect and repeats sounds while the camera is near, and the release button is
 * hooked up. Releasing turns off drag and input, and after a delay the animal jumps to
 * jumpOutPoint. Two seconds after landing, input returns and the animal is detached from the area
 * into the scene. While loading, the save-preparing handler moves a visible but unattached animal
 * out the same way.
 */
using System.Collections;
using DG.Tweening;
using ZenvoRix;
using UnityEngine;

namespace DRATEREX.Town.Core {
	public class SecretAnimalHolder : MonoBehaviour, IInitializeable {
		[SerializeField]
		private ActionAreaAttach holdAnimalArea;
		[SerializeField]
		private Transform jumpOutPoint;
		[SerializeField]
		private EffectController knockEffect;
		[SerializeField, Tooltip("This receiver should be out of SecretAnimalHolder GameObject")]
		private DPRaycastReceiver releaseButton;
		private bool showHint;
		private Camera cacheCamera;

		public Animal secretAnimal { get; private set; }

		public void Initialize() {
			if (Application.isPlaying) {
				// Subscriptions happen only in play mode, and Initialize must run before the
				// scene-initialized event fires.
				LocalSceneManager.Instance.OnSceneInitialized += this.OnSceneInitialized;
				LocalSceneManager.Instance.OnScenePreparingSave += this.OnScenePreparingSave;
				this.cacheCamera = null;

			}
		}
		
		private void OnSceneInitialized() {
			// One-shot handler: it unsubscribes itself on first run.
			LocalSceneManager.Instance.OnSceneInitialized -= this.OnSceneInitialized;
			this.CheckAnimal();
			if ( this.secretAnimal != null ) {
				if( this.cacheCamera == null ) {
					// The camera is cached before ShowHint starts, because CameraDistance reads it
					// every half second.
					this.cacheCamera = LocalSceneManager.Instance.CameraController.MainCamera;
				}
				this.StartCoroutine( ShowHint() );
			}
			
			if( releaseButton != null ) {
				if( this.secretAnimal != null ) {
					this.releaseButton.OnTouchAndRelease += this.HandleOnTouch;
				} else {
					// With nothing hidden inside, the release button is hidden.
					this.releaseButton.gameObject.SetActive(false);
				}
			}
		}

		private void OnScenePreparingSave() {
			// Only acts while a town load is in progress, and then unsubscribes after that first
			// time.
			if (TownLoader.IsLoading()) {
				LocalSceneManager.Instance.OnScenePreparingSave -= this.OnScenePreparingSave;
				// An animal that is no longer hidden but still held was released mid-jump. Its
				// tweens are killed and it is placed at the jump-out point.
				if (this.secretAnimal && !this.secretAnimal.IsHidden) {
					this.secretAnimal.transform.DOKill(false);
					this.secretAnimal.Drag.enabled = true;
					this.holdAnimalArea.InterruptAction(this.secretAnimal);
					this.secretAnimal.TryToAttach(null, this.jumpOutPoint.position, true);
				}
			}
		}

		private void OnDestroy() {
			LocalSceneManager.Instance.OnScenePreparingSave -= this.OnScenePreparingSave;
		}

		private void HandleOnTouch(DPRaycastHit touch) {
			// The button is hidden first, so a second tap cannot release again.
			releaseButton.gameObject.SetActive(false);
			ReleaseAnimal(0f);
		}
		
		private void CheckAnimal() {
			foreach (SaveableObject possessed in this.holdAnimalArea.PossessedObjects) {
				Animal animal = possessed as Animal;
				// Only the first hidden animal found is taken.
				if (animal != null && animal.IsHidden) {
					animal.ToggleObject(ObjectState.InActive, true);
					this.secretAnimal = animal;
					break;
				}
			}
		}

		public void ReleaseAnimal(float delay) {
			// After AttachSecretAnimalToScene clears secretAnimal, further calls do nothing.
			if (this.secretAnimal != null) {
				this.secretAnimal.Drag.enabled = false;
				StopHint();
				// Input is switched off only at the end of the frame; AttachSecretAnimalToScene
				// turns it back on.
				StartCoroutine(DelaySetToggleInput());
				
				InvokeHelper.Invoke(() => {
					this.Jump();
				}, delay);
			}
		}

		private IEnumerator DelaySetToggleInput() {
			yield return new WaitForEndOfFrame();
			TownGameSettings.ToggleInput(false);
		}
		
		private void Jump() {
			// Clearing IsHidden here is what lets OnScenePreparingSave recognise a released but
			// unattached animal.
			this.secretAnimal.IsHidden = false;
			FocusOnObjectHelper.Focus(this.secretAnimal);


			this.secretAnimal.AnimalLimpManager.SetPose(AnimalLimpManager.AnimalPose.Normal, -1f);
			this.secretAnimal.AnimalVisual.SetFace( AnimalFaceType.Happy, 1f );
			this.secretAnimal.PlaySecretAnimalEffect();
			
			// Unparenting lets the animal leave the holder's transform before the tweens run.
			this.secretAnimal.transform.parent = null;
			this.secretAnimal.transform.DORotate(Vector3.zero, 0.5f);
			// The animal arcs to the jump-out point over 0.6 seconds, while the parallel tweens
			// straighten its rotation and grow it to 1.3 times size.
			this.secretAnimal.transform.DOJump(this.jumpOutPoint.position, 5f, 0, 0.6f).OnComplete(this.OnJumpOver);
			this.secretAnimal.transform.DOScale(Vector3.one * 1.3f, 0.3f);
		}

		private void OnJumpOver() {
			LocalSceneManager.Instance.SoundPlayer.Play("General_Monster_Unlock", this.transform);
			
			// The animal stays focused and at enlarged size for 2 seconds before being handed to
			// the scene.
			InvokeHelper.Invoke(() => {
				this.AttachSecretAnimalToScene();
			}, 2f);
		}

		private void AttachSecretAnimalToScene() {
			FocusOnObjectHelper.CancelFocus();
			TownGameSettings.ToggleInput(true);
			this.secretAnimal.Drag.enabled = true;
			this.secretAnimal.Drag.ForceStopDragging();

			this.secretAnimal.transform.DOScale(Vector3.one, 0.3f);
			this.holdAnimalArea.InterruptAction(this.secretAnimal);
			this.secretAnimal.TryToAttach(null);
			// Clearing the reference ends this holder's control of the animal.
			this.secretAnimal = null;
		}

		private IEnumerator ShowHint() {
			this.showHint = true;
			yield return new WaitForSeconds(2f);
			// StopHint called during the initial 2-second wait cancels the hint before any effect
			// plays.
			if (!this.showHint) {
				yield break;
			}
			knockEffect.Stop();
			knockEffect.Play(0f);

			bool cameraCloseBy = false;
			float countdown = 0f;
			float checkDistanceCountdown = 0f;
			// The sound countdown runs only while the camera is close. The camera becomes close
			// under 15 units and far beyond 30, so it does not flicker near one threshold. When it
			// comes close, the countdown is zeroed, so the sound plays on the next frame and then
			// every 7 to 12 seconds. The distance is rechecked after 5 seconds instead of 0.5.
			while( this.showHint ) {
				if( countdown < 0) {
					PlayHintSound();
					countdown = Random.Range( 7f, 12f );
				}

				if( checkDistanceCountdown < 0) {
					checkDistanceCountdown = 0.5f;
					if( !cameraCloseBy && CameraDistance() < 15 ) {
						countdown = 0;
						checkDistanceCountdown = 5;
						cameraCloseBy = true;
					} else if( cameraCloseBy && CameraDistance() > 30 ) {
						cameraCloseBy = false;
					}
				}
				checkDistanceCountdown -= Time.deltaTime;
				if( cameraCloseBy ) {
					countdown -= Time.deltaTime;
				}
				yield return null;
			}
		}

		private void StopHint() {
			knockEffect.Stop();
			this.showHint = false;
		}

		private float CameraDistance() {
			// Uses Vector2, so the camera's z distance is ignored.
			return Vector2.Distance( transform.position, this.cacheCamera.transform.position );
		}

		private void PlayHintSound() {
			// Both sounds are stopped before replaying, so repeated hints restart them instead of
			// overlapping.
			LocalSceneManager.Instance.SoundPlayer.Stop("General_Monster_Knock");
			LocalSceneManager.Instance.SoundPlayer.Stop("General_Monster_Hiding");
			LocalSceneManager.Instance.SoundPlayer.Play("General_Monster_Knock", this.transform);
			LocalSceneManager.Instance.SoundPlayer.Play("General_Monster_Hiding", this.transform);
		}
	}
}
