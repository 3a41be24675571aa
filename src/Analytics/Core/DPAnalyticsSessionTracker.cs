using System;
using UnityEngine;

namespace DRATEREX.Analytics.Core
{
    /// <summary>
    /// Measures the play session and reports its length, in minutes, when the app goes to the
    /// background or quits. Coming back starts a new session.
    /// </summary>
    public class DPAnalyticsSessionTracker : MonoBehaviour
    {
        /// <summary>
        /// Raised with the session length in minutes each time a session ends.
        /// </summary>
        public event Action<float> OnSessionInterrupted;

        private float _sessionStartTime;
        private bool _isSessionRunning;

        public void Initialize()
        {
            // Kept across scene loads so the whole session is measured.
            DontDestroyOnLoad(gameObject);
            StartSession();
        }

        private void OnApplicationPause(bool pause)
        {
            if (pause)
            {
                EndSession();
            }
            else
            {
                StartSession();
            }
        }

        private void OnApplicationQuit()
        {
            EndSession();
        }

        private void StartSession()
        {
            _sessionStartTime = Time.realtimeSinceStartup;
            _isSessionRunning = true;
        }

        private void EndSession()
        {
            // A pause followed by a quit ends the session once only.
            if (!_isSessionRunning)
            {
                return;
            }

            _isSessionRunning = false;
            float minutes = (Time.realtimeSinceStartup - _sessionStartTime) / 60f;
            DPAnalyticsLogger.Log(typeof(DPAnalyticsSessionTracker).Name, string.Format("Session ended after {0:0.00} minutes.", minutes));

            if (OnSessionInterrupted != null)
            {
                OnSessionInterrupted(minutes);
            }
        }
    }
}
