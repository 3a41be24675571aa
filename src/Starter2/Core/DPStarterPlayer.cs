using System;
using System.Collections;
using UnityEngine;

namespace DRATEREX.Starter2.Core
{
    /// <summary>
    /// Plays the splash intro and tells when it is over.
    /// </summary>
    public class DPStarterPlayer : MonoBehaviour, IDPStarterInitializable
    {
        /// <summary>
        /// Raised once the intro has played to its end.
        /// </summary>
        public event Action OnComplete;

        // Length of the intro in seconds.
        [SerializeField] private float duration = 2.5f;

        // The intro's particle effect, built when playing starts.
        [SerializeField] private ParticleSystem introEffect;

        // The intro's jingle.
        [SerializeField] private AudioSource jingle;

        public void Initialize()
        {
            if (introEffect != null)
            {
                introEffect.Stop();
            }
        }

        public void Play()
        {
            StartCoroutine(PlayRoutine());
        }

        private IEnumerator PlayRoutine()
        {
            if (introEffect != null)
            {
                introEffect.Play();
            }
            if (jingle != null)
            {
                jingle.Play();
            }

            yield return new WaitForSeconds(duration);

            DPStarterLogHelper.Log("Intro complete.");
            OnComplete?.Invoke();
        }
    }
}
