using DRATEREX.Analytics;
using DRATEREX.Base;
using DRATEREX.Base.EventAggregator;
using DRATEREX.Base.TestMode;
using System;
using UnityEngine;
using UnityEngine.Events;

namespace DRATEREX.Updater
{
    public class DPUpdater : MonoBehaviour
    {
        private static readonly string DPUpdaterLogTag = $"<color=magenta>{nameof(DPUpdater)}</color>";

        /// <summary>
        /// Triggered when data is processed and is ready to be shown.
        /// </summary>
        public event Action OnAlertPending;

        /// <summary>
        /// Data received from the service server.
        /// </summary>
        private DPUpdaterData data;

        /// <summary>
        /// Returns the initialization state.
        /// If true, Initialize won't run. 
        /// </summary>
        public static bool IsInitialized
        {
            get
            {
                // Initialized means Instance is set; a second component's Initialize returns early
                // and keeps the first.
                return Instance != null;
            }
        }

        /// <summary>
        /// Singleton.
        /// </summary>
        public static DPUpdater Instance { get; private set; }

        /// <summary>
        /// Returns true if an alert is pending, false otherwise.
        /// </summary>
        public bool IsAlertPending { get; private set; }

        /// <summary>
        /// Initializes this instance or does nothing if it is already initialized.
        /// </summary>
        public void Initialize()
        {
            if (IsInitialized)
            {
                LogMessage("Already initialized.");
                return;
            }

            // Reported to the base runtime data before subscribing, so the request carries these
            // values.
            DPBase.Instance.RuntimeCoreData.updaterInformationData.version = "1.0.0_18";
            DPBase.Instance.RuntimeCoreData.updaterInformationData.apiVersion = "1";//API version
            DPBaseEventAggregator.GetEvent<OnUpdaterReceiveDataEvent>().Subscribe(OnDataReceived);

            // Initialization finished here.
            Instance = this;
            LogMessage("Well initialized!");
        }

        #region External Events

        /// <summary>
        /// Starts alert process.
        /// </summary>
        public void ShowAlert()
        {
            if (IsAlertPending)
            {
                // Cleared before showing so each received payload yields at most one alert.
                IsAlertPending = false;
                LogMessage("Showing an alert.");
                DPUpdaterAlertController.ShowAlert(data);
                return;
            }

            LogMessage("There is no alert pending.");
        }

        /// <summary>
        /// Processes tapped button.
        /// </summary>
        /// <param name="alertValue">String representation of int value of Cancel or Okay buttons.</param>
        public void OnAlertClosed(string alertValue)
        {
            DPUpdaterAlertController.OnAlertClosed(alertValue, data);
        }

        #endregion

        #region Callbacks

        // Validates and deserializes JSON data.
        private void OnDataReceived(string jsonData)
        {
            // Blank payloads keep any earlier data and pending flag unchanged.
            if (string.IsNullOrWhiteSpace(jsonData))
            {
                LogMessage("Data is corrupted.");
                return;
            }

            LogMessage("Processing data.");
            data = JsonUtility.FromJson<DPUpdaterData>(jsonData);
            // Validation only logs; the alert is still marked pending with missing fields.
            ValidateData(data);
            
            IsAlertPending = true;
            if (OnAlertPending != null)
            {
                OnAlertPending();
            }
        }

        #endregion

        #region Helper Methods

        // Checks if data members are empty and logs warnings due to these errors.
        private static void ValidateData(DPUpdaterData data)
        {
            if (string.IsNullOrWhiteSpace(data.title))
            {
                LogWarning("Title is not set.");
            }

            if (string.IsNullOrWhiteSpace(data.message))
            {
                LogWarning("Message text is not set.");
            }

            if (string.IsNullOrWhiteSpace(data.buttonOkay))
            {
                LogWarning("Okay button text is not set.");
            }

            if (string.IsNullOrWhiteSpace(data.buttonCancel))
            {
                LogWarning("Cancel button text is not set.");
            }

            if (string.IsNullOrWhiteSpace(data.appStoreUrl))
            {
                LogWarning("App Store URL is missing.");
            }
        }

        /// <summary>
        /// Logs given message with colored log tag.
        /// </summary>
        public static void LogMessage(string message)
        {
            DPLogger.Log(DPUpdaterLogTag, message);
        }

        /// <summary>
        /// Logs given warning with colored log tag.
        /// </summary>
        public static void LogWarning(string message)
        {
            DPLogger.LogWarning(DPUpdaterLogTag, message);
        }

        #endregion
    }
}
