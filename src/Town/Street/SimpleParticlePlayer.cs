/*
 * Plays and stops a ParticleSystem that is either an object already in a scene or a prefab that
 * gets instantiated on demand. Initialize is idempotent, and Play and Stop both call it first. It
 * fills in a missing parent and particle from this GameObject and hooks a sorting-controller event
 * and the scene-initialized event. After each play, the instance's renderers copy a base
 * renderer's sorting layer plus an offset, and this copy runs again whenever the sorting
 * controller updates. Unless reuseParticle is set, a prefab instance is forgotten after it is
 * played, so each Play creates a fresh copy.
 */
using System.Collections;
using System.Collections.Generic;
using DRATEREX.Town.Core;
using UnityEngine;

namespace DRATEREX.Town.Street
{
	public class SimpleParticlePlayer : MonoBehaviour, IInitializeable
	{
		[SerializeField]
		private ParticleSystem particle;
		
		[SerializeField]
		private Transform particleParent;

		[Tooltip ("if particle is a prefab, and didn't have AutoDestroy , you needn't to create new instance every time to play particle")]
		[SerializeField]
		private bool reuseParticle;
		
		[SerializeField]
		private bool playWithChildren = true;
		
		[SerializeField]
		private Renderer baseLayerRenderer;
		
		[SerializeField]
		private int layerOffset;
		
		[SerializeField]
		private SortedRendererController sortedRendererController;
		
		[SerializeField]
		private bool playWhenInitialized;
		
		[SerializeField]
		private bool resetScaleByParent;
		
		[SerializeField]
		private bool clearOnStop = true;
		
		[SerializeField]
		private bool useParticleParent = true;

		/// <summary>
		/// Set by PlayParticle and cleared by Stop or StopParticle. Toggle uses it to pick its
		/// branch.
		/// </summary>
		private bool isPlaying;
		/// <summary>
		/// The object that Stop and sorting updates act on. It stays null between plays for
		/// non-reused prefab instances.
		/// </summary>
		private ParticleSystem particleInstance;

		private bool initialized;
		
		private IEnumerator delayStopParticleIEnumerator;

		public void Initialize ()
		{
			if (initialized) {
				return;
			}

			initialized = true;
			
			if (sortedRendererController != null) {
				sortedRendererController.OnControllerUpdated += OnSortRendererControllerUpdated;
			}

			if (particleParent == null) {
				particleParent = transform;
			}

			if (particle == null) {
				particle = GetComponent<ParticleSystem> ();
			}

			LocalSceneManager.Instance.OnSceneInitialized += OnSceneInitialized;
		}

		/// <summary>
		/// Auto-play happens only in play mode and only once the scene reports that it is
		/// initialized.
		/// </summary>
		private void OnSceneInitialized ()
		{
			if (Application.isPlaying && playWhenInitialized) {
				Play ();
			}
		}

		public void Toggle ()
		{
			if (isPlaying) {
				Stop ();
			} else {
				Play ();
			}
		}

		public void Play ()
		{
			Initialize ();

			if (particle != null) {
				PlayParticle (particle);
			}
		}

		public void Stop ()
		{
			Initialize ();

			// If no instance is kept, there is nothing to stop, so only the flag is cleared.
			if (particleInstance != null) {
				StopParticle (particleInstance);
			} else {
				isPlaying = false;
			}
		}

		/// <summary>
		/// Returns early on an inactive or disabled component. The previous pending handle is
		/// passed to StopIEnumerator before a new one is stored, so repeated calls keep a single
		/// handle.
		/// </summary>
		public void DelayStop (float delayTime)
		{
			if (!isActiveAndEnabled) {
				return;
			}
			
			this.StopIEnumerator(delayStopParticleIEnumerator);
			delayStopParticleIEnumerator = this.Invoke(Stop, delayTime);
		}

		/// <summary>
		/// Every child ParticleSystemRenderer gets the base layer. For example, a base order of 5
		/// with layerOffset 2 gives order 7.
		/// </summary>
		private void OnSortRendererControllerUpdated ()
		{
			if (baseLayerRenderer != null && particleInstance != null) {
				ParticleSystemRenderer[] renderers = particleInstance.GetComponentsInChildren<ParticleSystemRenderer> ();
				
				foreach (ParticleSystemRenderer renderer in renderers) {
					renderer.sortingLayerID = baseLayerRenderer.sortingLayerID;
					renderer.sortingOrder = baseLayerRenderer.sortingOrder + layerOffset;
				}
			}
		}

		private void StopParticle (ParticleSystem particleToStop)
		{
			isPlaying = false;
			
			// Clear removes particles that are already alive, so the effect disappears at once
			// instead of fading out.
			if (clearOnStop) {
				particleToStop.Clear ();
			}
			
			particleToStop.Stop ();
		}

		private void PlayParticle (ParticleSystem particleToPlay)
		{
			isPlaying = true;
			
			// An object with a non-empty scene name lives in a loaded scene and is played
			// directly. Otherwise it is treated as a prefab asset and instantiated under
			// particleParent.
			if (!string.IsNullOrEmpty (particleToPlay.gameObject.scene.name)) {
				particleInstance = particleToPlay;
				particleInstance.Play (playWithChildren);
			} else {
				if (particleInstance == null) {
					particleInstance = StreetUtils.InstantiateParticle (particleToPlay, particleParent);
					// The local scale is captured before detaching. Setting parent to null keeps
					// the world scale, which would change the local scale, so it is written back
					// afterward.
					Vector3 particleTempScale = particleInstance.transform.localScale;

					if (!useParticleParent) {
						particleInstance.transform.parent = null;
						particleInstance.transform.localScale = particleTempScale;
					} else {
						if (particleParent != null && resetScaleByParent) {
							particleInstance.transform.localScale = particleParent.localScale;
						}
					}
				}

				particleInstance.Play (playWithChildren);
			}
			
			OnSortRendererControllerUpdated ();
			
			// Dropping the reference means Stop cannot reach this instance later. Only a scene
			// object or a reused instance stays stoppable.
			if (particleInstance != particleToPlay && !reuseParticle) {
				particleInstance = null;
			}
		}
	}
}
