/*
 * Plays one particle system and an array of them, either directly when they live in a scene or by
 * instantiating them under particleParent when they do not. Play and PlayRandom start playback,
 * while TogglePlay alternates between stopping and replaying, with isPlaying shared across all
 * three. Setup is lazy on the first call.
 */
using UnityEngine;

namespace DRATEREX.Town.Street {
	public class ParticlePlayer : MonoBehaviour {
		[SerializeField] private ParticleSystem particle;
		[SerializeField] private ParticleSystem[] particles;
		[SerializeField] private Transform particleParent;
        [Tooltip("if particle is a prefab, and didn't have AutoDestroy , you needn't to create new instance every time to play particle")]
        [SerializeField] private bool reuseParticle = false;
		[SerializeField] private bool playWithChildren = true;
		[SerializeField] private bool clearOnStop = true;

		private ParticleSystem particleInstance;
		private ParticleSystem[] particleInstances;
		private bool isTogglePlay;
		private bool isPlaying;
		private bool initialized;

		private void Initialize() {
			if(initialized) {
				return;
			}
			initialized = true;

			if(particleParent == null) {
				particleParent = transform;
			}

			if(particle == null) {
				particle = GetComponent<ParticleSystem>();
			}

			// Sized to the array once, so slots for created instances line up with indices of
			// particles.
			particleInstances = new ParticleSystem[particles != null ? particles.Length : 0];
		}

		public void Play() {
			Initialize();

			isPlaying = true;

			isTogglePlay = false;

			if(particle != null) {
				PlayParticle(particle, -1);
			}

			if(particles != null && particles.Length > 0) {
				for(int i = 0; i < particles.Length; i++) {
					if(particles[i] != null) {
						PlayParticle(particles[i], i);
					}
				}
			}
		}

		public void TogglePlay() {
			Initialize();

			isTogglePlay = true;

			if(particle != null) {
				if(isPlaying) {
					// Stops the created instance when one exists, otherwise the assigned system
					// itself.
					StopParticle(particleInstance != null ? particleInstance : particle);
				} else if(particleInstance != null) {
					PlayParticleInstance(particleInstance);
				} else {
					PlayParticle(particle, -1);
				}
			}

			if(particles != null && particles.Length > 0) {
				for(int i = 0; i < particles.Length; i++) {
					if(particles[i] != null) {
						if(isPlaying) {
							StopParticle(particleInstances[i] != null ? particleInstances[i] : particles[i]);
						} else if(particleInstances[i] != null) {
							PlayParticleInstance(particleInstances[i]);
						} else {
							PlayParticle(particles[i], i);
						}
					}
				}
			}

			isPlaying = !isPlaying;
		}

		public void PlayRandom() {
			Initialize();

			isPlaying = true;
			isTogglePlay = false;

			if(particles != null && particles.Length > 0) {
				// The int overload excludes the maximum, so three entries give index 0, 1 or 2.
				int index = Random.Range(0, particles.Length);
				ParticleSystem p = particles[index];
				if(p != null) {
					PlayParticle(p, index);
				}
			}
		}

		private void StopParticle(ParticleSystem particle) {
			if(clearOnStop) {
				particle.Clear();
			}
			particle.Stop();
		}

		private void PlayParticle(ParticleSystem particle, int index) {
			// A system in a loaded scene has root objects and is played in place; otherwise it is
			// instantiated.
			if(particle.gameObject.scene.rootCount>0) {
				PlayParticleInstance(particle);
			} else {
				ParticleSystem instance = DRATEREX.Town.Core.StreetUtils.InstantiateParticle(particle, particleParent);
                // With reuse, the instance replaces the serialized reference, so later calls find
                // a scene object and play it without instantiating again.
                if (reuseParticle) {
                    // Index -1 stands for the single particle field, any other value for that slot
                    // in particles.
                    if (index < 0) {
                        this.particle = instance;
                    } else {
                        particles[index] = instance;
                    }
                } else if (index < 0) {
                    particleInstance = instance;
                } else {
                    particleInstances[index] = instance;
                }
                PlayParticleInstance(instance);
			}
		}

		private void PlayParticleInstance(ParticleSystem particle) {
			// Toggle replays clear and rewind to time zero so the effect starts fresh rather than
			// resuming.
			if(isTogglePlay) {
				particle.Clear(playWithChildren);
				particle.Simulate(0, true, true);
			}
			particle.Play(playWithChildren);
		}
	}
}
