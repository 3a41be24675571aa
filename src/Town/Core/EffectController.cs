/*
 * Owns one particle effect instantiated from an EffectData prefab, parents it under an attach
 * point, and plays, tints or stops its particle systems. The instance is created on demand by
 * Play, the Effect property or CreatEffectInstance, and replaced by UpdateEffect. The sorting of
 * every particle system and its sub-emitters follows either a SortedRendererController, re-applied
 * whenever it reports an update, or a plain Renderer, plus an offset. A play requested while the
 * object is inactive waits for OnEnable, and delayed plays go through InvokeHelper, with only the
 * latest one kept.
 */
using System.Collections;
using UnityEngine;

namespace DRATEREX.Town.Core
{
    public class EffectController : MonoBehaviour
    {
        ///<summary>
        ///The FX prefab that this controller manages.
        ///</summary>
        [SerializeField]
        public EffectData fxPrefab;

        ///<summary>
        ///The transform to which the prefab instance will be attached.
        ///</summary>
        [SerializeField]
        private Transform attachFXpoint;

        ///<summary>
        ///Indicates whether or not the FX is played automatically on start.
        ///</summary>
        [SerializeField]
        private bool playOnAwake;

        /// <summary>
        /// RendererController takes the top layer and order reported by sortingRenderer; Renderer
        /// copies them from the renderer field.
        /// </summary>
        public enum EffectSortingMode
        {
            RendererController,
            Renderer
        }

        [SerializeField]
        private EffectSortingMode sortingMode;
        [SerializeField]
        private SortedRendererController sortingRenderer;
        [SerializeField]
        private Renderer renderer;

        [SerializeField]
        private int sortingOrderOffset;

        ///<summary>
        ///The FX Data of the prefab that this controller manages.
        ///</summary>
        private FX fx;

        ///<summary>
        ///The instance FX  that this controller manages.
        ///</summary>
        protected GameObject newEffectInstance;

        ///<summary>
        ///The pending delayed play of the effect.
        ///</summary>
        private IEnumerator currentInvoke;

        [SerializeField]
        private bool isResetRotation = true;

        [SerializeField]
        private bool isResetScale = true;

        /// <summary>
        /// Set by PlayEffect while the object is inactive; OnEnable clears it and plays once.
        /// </summary>
        private bool playEffectWhenEnabled;

        private void OnEnable()
        {
            if(playEffectWhenEnabled)
            {
                playEffectWhenEnabled = false;
                PlayEffect();
            }
        }

        void Start()
        {

            if (playOnAwake)
            {
                Play();
            }

            if (sortingRenderer != null)
            {
                // Passing the same controller removes and re-adds the handler, so this does not
                // subscribe twice when CreatEffectInstance already did.
                SetSortingRendererController(sortingRenderer);
            }
        }

        /// <summary>
        /// Get the FX Data Container
        /// </summary>
        public FX Effect
        {
            get {
                // Reading Effect builds the instance on demand; the result stays null when no
                // prefab is set.
                if (newEffectInstance == null && fxPrefab != null)
                {
                    CreatEffectInstance();
                }

                return fx;
            }
        }

        public void SetSortingRendererController(SortedRendererController controller)
        {
            if(sortingRenderer != null)
            {
                // Unsubscribing from the previous controller first keeps exactly one registration,
                // also when the same controller is passed again.
                sortingRenderer.OnControllerUpdated -= OnRenderControllerUpdated;
            }

            sortingRenderer = controller;
            // The new controller is used without a null check, so it must not be null.
            sortingRenderer.OnControllerUpdated += OnRenderControllerUpdated;
        }

        private void OnRenderControllerUpdated()
        {
            UpdateRenderOrder();
        }

        private void UpdateRenderOrder()
        {
            // Skipped until an instance exists and, in controller mode, until a controller is
            // assigned.
            if (fx == null || (sortingMode == EffectSortingMode.RendererController && sortingRenderer == null))
            {
                return;
            }

            foreach (ParticleSystem particle in fx.particles)
            {
                var particleRenderer = particle.GetComponent<ParticleSystemRenderer>();

                if (sortingMode == EffectSortingMode.RendererController)
                {
                    // The controller's top layer value is used as an index into
                    // SortingLayer.layers to obtain the layer id.
                    particleRenderer.sortingLayerID = SortingLayer.layers[sortingRenderer.GetTopSortingLayerValue()].id;
                    // For example, a top order of 5 with an offset of 2 gives a sortingOrder of 7.
                    particleRenderer.sortingOrder = sortingRenderer.GetTopOrderInLayer() + sortingOrderOffset;
                }
                else
                {
                    particleRenderer.sortingLayerID = renderer.sortingLayerID;
                    particleRenderer.sortingOrder = renderer.sortingOrder + sortingOrderOffset;
                }

                // Sub-emitter systems get the same layer and order, so they sort together with
                // their parent system.
                int subEmittersCount = particle.subEmitters.subEmittersCount;
                for (int i = 0; i < subEmittersCount; i++)
                {
                    var subParticle = particle.subEmitters.GetSubEmitterSystem(i);

                    if (subParticle != null)
                    {
                        var subParticleRenderer = subParticle.GetComponent<ParticleSystemRenderer>();

                        if (sortingMode == EffectSortingMode.RendererController)
                        {
                            subParticleRenderer.sortingLayerID = SortingLayer.layers[sortingRenderer.GetTopSortingLayerValue()].id;
                            subParticleRenderer.sortingOrder = sortingRenderer.GetTopOrderInLayer() + sortingOrderOffset;
                        }
                        else
                        {
                            subParticleRenderer.sortingLayerID = renderer.sortingLayerID;
                            subParticleRenderer.sortingOrder = renderer.sortingOrder + sortingOrderOffset;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// The old instance is destroyed first because CreatEffectInstance builds only when none
        /// exists.
        /// </summary>
        public void UpdateEffect(EffectData _effect)
        {
            if (newEffectInstance != null)
            {
                Destroy(newEffectInstance);
                newEffectInstance = null;
            }

            fxPrefab = _effect;

            CreatEffectInstance();
        }


        /// <summary>
        /// We create a new copy of the Fx
        /// and attach it under the attach point
        /// </summary>
        public void CreatEffectInstance()
        {
            if (newEffectInstance == null && fxPrefab != null)
            {
                newEffectInstance = Instantiate(fxPrefab.gameObject);
                // Setting parent keeps the world rotation, so the prefab's local rotation is
                // captured first and restored below when the rotation is not reset.
                Quaternion originalLocalRotation = newEffectInstance.transform.localRotation; 
                newEffectInstance.transform.parent = attachFXpoint;
                newEffectInstance.transform.localPosition = Vector3.zero;

                if (isResetRotation)    
                {
                    newEffectInstance.transform.localRotation = Quaternion.identity;
                }
                else
                {
                    newEffectInstance.transform.localRotation = originalLocalRotation;
                }

                if (isResetScale)
                {
                    newEffectInstance.transform.localScale = Vector3.one;
                }

                // fx refers to the instance's data, so later play, stop and tint act on the copy.
                fx = newEffectInstance.GetComponent<EffectData>().GetFxData;

                UpdateRenderOrder();

                // Re-registers with the same controller, which is harmless thanks to the
                // remove-then-add in SetSortingRendererController.
                if (sortingRenderer != null)
                {
                    SetSortingRendererController(sortingRenderer);
                }
            }
        }

            /// <summary>
            /// Play the particle system
            /// </summary>
            /// <param name="delay">delay</param>
        public void Play(float delay = 0)
        {
            if (newEffectInstance == null)
            {
                CreatEffectInstance();
            }

            // A delay of exactly 0 plays at once; any other value cancels the pending delayed play
            // and schedules a new one, so only the latest request stands.
            if (delay == 0)
            {
                PlayEffect();     
            }
            else
            {
                InvokeHelper.CancelInvoke(currentInvoke);
                currentInvoke = InvokeHelper.Invoke(PlayEffect, delay);       
            }
        }

        public void Play(Color tintColor, float delay = 0)
        {
            Play(delay);

            // With a delay, the tint is applied before the particles start.
            SetColor(tintColor);
        }

        public void SetColor(Color c)
        {
            // Each read of Effect may create the instance if it is missing.
            for (int i = 0; i < Effect.particles.Length; i++ )
            {
                ParticleSystem curParticleSystem = Effect.particles[i];
                var psMain = curParticleSystem.main;
                psMain.startColor = c;
            }
        }

        /// <summary>
        /// Check whether the particle system is playing its effect
        /// </summary>
        public bool isPlaying()
        {
            // Reports the state of the first particle system only.
            return fx == null ? false : fx.particles[0].isPlaying;
        }

        /// <summary>
        /// Stop the particle
        /// </summary>
        public virtual void Stop()
        {
            InvokeHelper.CancelInvoke(currentInvoke);
            // Cancelling first also stops a delayed play that has not fired yet.
            currentInvoke = null;

            if (fx == null)
            {
                return;
            }

            for (int i = 0; i < fx.particles.Length; i++)
            {
                ParticleSystem curParticleSystem = fx.particles[i];
                curParticleSystem.Stop();
            }

            // Also discards a play that was waiting for OnEnable.
            playEffectWhenEnabled = false;
        }

        /// <summary>
        /// Play this particle
        /// </summary>
        protected virtual void PlayEffect()
        {
            // While inactive, the request is recorded and replayed by OnEnable instead of being
            // lost.
            if (gameObject.activeInHierarchy)
            {
                for (int i = 0; i < fx.particles.Length; i++)
                {
                    ParticleSystem curParticleSystem = fx.particles[i];
                    curParticleSystem.Play();
                }
            }
            else
            {
                playEffectWhenEnabled = true;
            }
        }
    }

    /// <summary>
    /// Serializable so the particles array can be filled in the inspector on EffectData.
    /// </summary>
    [System.Serializable]
    public class FX
    {
        public ParticleSystem[] particles;
    }
}
