using DRATEREX.Analytics.Core;
using DRATEREX.Analytics.Core.Platforms.FlurrySDK;
using DRATEREX.Analytics.Core.Platforms.LocalyticsSDK;
using DRATEREX.Analytics.Core.Platforms.SensorsDataSDK;
using DRATEREX.Base;
using DRATEREX.Base.Data;
using DRATEREX.Base.EventAggregator;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using UnityEngine;

namespace DRATEREX.Analytics
{
    /// <summary>
    /// Single analytics entry point. It owns one manager per tracking SDK and initializes only the
    /// SDKs the runtime data enables.
    /// </summary>
    public class DPAnalytics : IDPBaseModuleProxy
    {
        #region Members

        /// <summary>
        /// Whether the DRATEREX analytics module has been initialized properly.
        /// </summary>
        private bool _initialized;

        #endregion

        #region Properties

        /// <summary>
        /// A singleton instance of the DPAnalytics module for other classes to access.
        /// </summary>
        public static DPAnalytics Instance { get; private set; } = new DPAnalytics();

        /// <summary>
        /// An instance of the Sensors Data SDK manager.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)] 
        private SensorsDataManager sensorsDataManager = new SensorsDataManager();
        public SensorsDataManager SensorsData
        {
            get { return sensorsDataManager; }
        }

        /// <summary>
        /// An instance of the Localytics SDK manager.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private LocalyticsManager localyticsManager = new LocalyticsManager();
        public LocalyticsManager Localytics
        {
            get { return localyticsManager; }
        }

        /// <summary>
        /// An instance of the Flurry SDK manager.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private FlurryManager flurryManager = new FlurryManager();
        public FlurryManager Flurry
        {
            get { return flurryManager; }
        }

        #endregion
        #region Lifecycle Methods

        public void LoadAndInitializeModule()
        {
            // Setup runs at most once per instance. A repeated call only republishes the
            // module-initialized event below.
            if (!_initialized)
            {
                _initialized = true;
                // Overwrites the eagerly created static instance so that callers reach the
                // instance that was actually initialized.
                Instance = this;
                DPAnalyticsLogger.Log(typeof(DPAnalytics).Name, DPAnalyticsModuleVersion.ModuleInfo());
                InitializeSessionTracker();
                InitializeStandaloneSDKManagers();
                //Wait until all data have been received to fully initialize the SDK managers.
                DPBaseEventAggregator.GetEvent<OnAllDataReceivedEvent>().Subscribe(InitializeSDKManagersWithBackendData);
            }
            // Published on every call, even a repeated one, so the loader always hears that this
            // module is ready.
            DPBaseEventAggregator.GetEvent<OnModuleInitializedEvent>().Publish(GetModuleKey());
        }

        public string GetModuleKey()
        {
            return typeof(DPAnalytics).Name;
        }

        public bool IsModuleOnScreen()
        {
            return false;
        }

        #endregion
        #region Private Methods

        /// <summary>
        /// Initialize the session tracker on Android (and in the editor) for quitting tracking.
        /// </summary>
        private void InitializeSessionTracker()
        {
            // The quit-time session tracker is created only on Android and in the editor. Other
            // platforms get no SessionEnd event from here.
            if (Application.platform == RuntimePlatform.Android || Application.isEditor)
            {
                DPAnalyticsSessionTracker sessionTracker = new GameObject(typeof(DPAnalyticsSessionTracker).Name).AddComponent<DPAnalyticsSessionTracker>();
                sessionTracker.Initialize();
                // On each session interruption, the reported time is sent to Sensors Data as the
                // Duration property of SessionEnd.
                sessionTracker.OnSessionInterrupted += time =>
                {
                    SensorsData.LogEvent("SessionEnd", new Dictionary<string, object>
                    {
                        {"Duration", time}
                    });
                };
            }
        }

        /// <summary>
        /// Initialize the standalone SDK managers on demand. Note that the SDKs are initialized at this moment is because this method 
        /// is called at the earliest stage in a game's lifecycle according to current DRATEREX Base design.
        /// </summary>
        private void InitializeStandaloneSDKManagers()
        {
            // Localytics and Flurry need no backend data, so they start right away if their flags
            // in the runtime core data are set.
            AnalyticsInformationData analyticsInformation = new DPBaseData().GetRuntimeCoreData().analyticsInformationData;
            if (analyticsInformation.localyticsEnabled)
            {
                Localytics.Initialize();
            }
            if (analyticsInformation.flurryEnabled)
            {
                Flurry.Initialize();
            }
        }

        /// <summary>
        /// Initialize the SDK managers with data from backend.
        /// </summary>
        private void InitializeSDKManagersWithBackendData()
        {
            DPBaseCountryCode countryCode = DPBase.Instance.RuntimeCoreData.gameInformationData.countryCode;
            AnalyticsInformationData analyticsInformation = new DPBaseData().GetRuntimeCoreData().analyticsInformationData;
            // Sensors Data starts only when the backend country code is CN and its flag is
            // enabled. Otherwise its manager is never initialized here.
            if (countryCode == DPBaseCountryCode.CN && analyticsInformation.sensorsDataEnabled)
            {
                SensorsData.Initialize();
            }
        }

        #endregion
    }
}
