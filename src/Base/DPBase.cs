using System;
using System.Collections.Generic;
using System.Reflection;
using DRATEREX.Base.Caching;
using DRATEREX.Base.Core;
using DRATEREX.Base.Data;
using DRATEREX.Base.EventAggregator;
using DRATEREX.Base.Language;
using DRATEREX.Base.ModulesDataServicers;
using DRATEREX.Base.TestMode;
using DRATEREX.Deploy.FullSerializer;
using UnityEngine;

namespace DRATEREX.Base
{
    /// <summary>
    /// Entry point of the framework. LaunchUtilitiesAndModules starts the base utilities (thread
    /// dispatcher, test mode, language, cache), loads every module proxy of the project whose
    /// module the runtime data enables, and fetches the backend data, which
    /// DPModulesDataServices hands to the modules section by section.
    /// </summary>
    public class DPBase : MonoBehaviour
    {
        #region Members

        private static DPBase instance;

        /// <summary>
        /// Last on-screen state each module published, by module key.
        /// </summary>
        private static readonly Dictionary<string, bool> modulesOnScreen = new Dictionary<string, bool>();

        private static readonly string baseLogTag = "<color=orange>" + typeof(DPBase).Name + "</color>";

        private DPBaseRuntimeCoreData runtimeCoreData;

        private readonly List<IDPBaseModuleProxy> loadedModules = new List<IDPBaseModuleProxy>();

        /// <summary>
        /// The sections of the last backend answer, kept for a module that announces itself after
        /// it came.
        /// </summary>
        private Dictionary<string, fsData> fetchedSections;

        /// <summary>
        /// The backend section of each module key, as DPModulesDataServices publishes them.
        /// </summary>
        private static readonly Dictionary<string, string> moduleDataKeys = new Dictionary<string, string>
        {
            { DPBaseModuleKeys.DPUpdater, "updaterData" }, { DPBaseModuleKeys.DPCrosspromotion, "crosspromotionData" },
            { DPBaseModuleKeys.DPCrosspromotion3, "crosspromotion3Data" }, { DPBaseModuleKeys.DPIAP, "iapData" },
            { DPBaseModuleKeys.DPWeChat, "wechatData" }
        };

        #endregion

        #region Constructors

        static DPBase()
        {
            DPBaseEventAggregator.GetEvent<OnModuleOnScreenEvent>().Subscribe(HandleOnModuleOnScreen);
        }

        #endregion

        #region Properties

        /// <summary>
        /// Created lazily on first access and kept across scene loads.
        /// </summary>
        public static DPBase Instance
        {
            get
            {
                if (instance == null)
                {
                    var baseContainer = new GameObject(typeof(DPBase).Name);
                    instance = baseContainer.AddComponent<DPBase>();
                    DontDestroyOnLoad(baseContainer);
                }
                return instance;
            }
        }

        /// <summary>
        /// Read from the "DPBaseRuntimeData" resource on first access. Modules may change it (for
        /// example their data fetching arguments) before the backend data is fetched.
        /// </summary>
        public DPBaseRuntimeCoreData RuntimeCoreData
        {
            get
            {
                if (runtimeCoreData == null)
                {
                    runtimeCoreData = new DPBaseData().GetRuntimeCoreData();
                }
                return runtimeCoreData;
            }
        }

        public bool IsLaunched { get; private set; }

        /// <summary>
        /// True while any module shows something on screen, so the game holds back its own input
        /// and popups.
        /// </summary>
        public static bool IsOnScreen
        {
            get
            {
                foreach (var moduleOnScreen in modulesOnScreen)
                {
                    if (moduleOnScreen.Value)
                    {
                        return true;
                    }
                }

                if (instance != null)
                {
                    foreach (var module in instance.loadedModules)
                    {
                        if (module.IsModuleOnScreen())
                        {
                            return true;
                        }
                    }
                }
                return false;
            }
        }

        #endregion

        #region Events

        /// <summary>
        /// Raised when the utilities and the modules are launched. A caller that launches again
        /// after that gets the event again.
        /// </summary>
        public event Action OnUtilitiesAndModulesLaunched;

        #endregion

        #region Public Methods

        public void LaunchUtilitiesAndModules()
        {
            if (IsLaunched)
            {
                LogMessage("Utilities and modules are already launched.");
                RaiseOnUtilitiesAndModulesLaunched();
                return;
            }

            LogMessage("Launching utilities.");
            LaunchUtilities();

            LogMessage("Launching modules.");
            LaunchModules();

            IsLaunched = true;
            RaiseOnUtilitiesAndModulesLaunched();

            StartDataFetching(false);
        }

        #endregion

        #region Utilities

        private void LaunchUtilities()
        {
            DPBaseThreadManager.EnsureInstance();

            // The test mode picks the backend tier, so it is read before anything is fetched.
            var testMode = DPBaseTestMode.Instance;
            LogMessage("Test mode: " + testMode.IsEnabled + ", tier: " + testMode.TierType);

            LogMessage("Language: " + DPBaseLanguageManager.Instance.Language);

            DPBaseCacher.Instance.Initialize();

            var dataFetcher = DPBaseDataFetcher.Instance;
            dataFetcher.OnDataFetchComplete -= HandleOnDataFetchComplete;
            dataFetcher.OnDataFetchComplete += HandleOnDataFetchComplete;
            dataFetcher.OnDataFetchFailure -= HandleOnDataFetchFailure;
            dataFetcher.OnDataFetchFailure += HandleOnDataFetchFailure;

            DPBaseEventAggregator.GetEvent<OnDataReFetchRequestedEvent>().Subscribe(HandleOnDataReFetchRequested);
        }

        #endregion

        #region Modules

        private void LaunchModules()
        {
            loadedModules.Clear();

            foreach (var module in FindModuleProxies())
            {
                var moduleKey = module.GetModuleKey();
                if (!IsModuleEnabled(moduleKey))
                {
                    LogMessage("Module " + moduleKey + " is disabled in the runtime data.");
                    continue;
                }

                LogMessage("Loading module " + moduleKey + ".");
                try
                {
                    module.LoadAndInitializeModule();
                    loadedModules.Add(module);
                }
                catch (Exception exception)
                {
                    // One module failing to load leaves the others running.
                    DPLogger.LogError(baseLogTag, "Module " + moduleKey + " failed to load: " + exception);
                }
            }
        }

        /// <summary>
        /// A module listed in the runtime data loads only when enabled there; a module the
        /// runtime data does not list (such as a game proxy) always loads.
        /// </summary>
        private bool IsModuleEnabled(string moduleKey)
        {
            foreach (var moduleInformationData in RuntimeCoreData.GetModuleInformationData())
            {
                if (moduleInformationData.ModuleKey == moduleKey)
                {
                    return moduleInformationData.enabled;
                }
            }
            return true;
        }

        /// <summary>
        /// Every concrete IDPBaseModuleProxy of the project. A proxy with a static Instance of its
        /// own type is taken from there, so the module and its callers share one object; others
        /// are constructed. Ordered as the runtime data lists the modules, unlisted ones last.
        /// </summary>
        private List<IDPBaseModuleProxy> FindModuleProxies()
        {
            var moduleOrder = new List<string>();
            foreach (var moduleInformationData in RuntimeCoreData.GetModuleInformationData())
            {
                moduleOrder.Add(moduleInformationData.ModuleKey);
            }

            var proxies = new List<IDPBaseModuleProxy>();
            foreach (var type in GetProjectTypes())
            {
                if (!typeof(IDPBaseModuleProxy).IsAssignableFrom(type) || type.IsAbstract || type.IsInterface
                    || type.ContainsGenericParameters)
                {
                    continue;
                }

                var proxy = CreateModuleProxy(type);
                if (proxy != null)
                {
                    proxies.Add(proxy);
                }
            }

            proxies.Sort((a, b) =>
            {
                int indexA = moduleOrder.IndexOf(a.GetModuleKey());
                int indexB = moduleOrder.IndexOf(b.GetModuleKey());
                indexA = indexA < 0 ? int.MaxValue : indexA;
                indexB = indexB < 0 ? int.MaxValue : indexB;
                return indexA != indexB ? indexA.CompareTo(indexB) : string.CompareOrdinal(a.GetType().FullName, b.GetType().FullName);
            });
            return proxies;
        }

        private static IEnumerable<Type> GetProjectTypes()
        {
            try
            {
                return typeof(DPBase).Assembly.GetTypes();
            }
            catch (ReflectionTypeLoadException exception)
            {
                var loadedTypes = new List<Type>();
                foreach (var type in exception.Types)
                {
                    if (type != null)
                    {
                        loadedTypes.Add(type);
                    }
                }
                return loadedTypes;
            }
        }

        private static IDPBaseModuleProxy CreateModuleProxy(Type type)
        {
            var instanceProperty = type.GetProperty("Instance", BindingFlags.Public | BindingFlags.Static);
            if (instanceProperty != null && type.IsAssignableFrom(instanceProperty.PropertyType))
            {
                var existing = instanceProperty.GetValue(null, null) as IDPBaseModuleProxy;
                if (existing != null)
                {
                    return existing;
                }
            }

            if (type.GetConstructor(Type.EmptyTypes) == null)
            {
                return null;
            }
            return (IDPBaseModuleProxy)Activator.CreateInstance(type);
        }

        #endregion

        #region Data Fetching

        private void StartDataFetching(bool isForced)
        {
            if (RuntimeCoreData.baseInformationData.killOutgoingTraffic)
            {
                LogMessage("Outgoing traffic is off; the backend data is not fetched.");
                DPBaseEventAggregator.GetEvent<OnDataFetchNotAllowedEvent>().Publish();
                return;
            }

            DPBaseEventAggregator.GetEvent<OnDataFetchStartedEvent>().Publish();
            DPBaseDataFetcher.Instance.FetchData(isForced);
        }

        private static void HandleOnDataFetchComplete(string json)
        {
            // An answer that is not a JSON object counts as a failed fetch.
            fsData parsedData;
            var parseResult = fsJsonParser.Parse(json, out parsedData);
            if (parseResult.Failed || !parsedData.IsDictionary)
            {
                DPLogger.LogError(baseLogTag, "Backend data could not be read: " + parseResult.FormattedMessages);
                DPBaseEventAggregator.GetEvent<OnDataFetchFailureEvent>().Publish();
                return;
            }

            // A module that announces itself from now on (IAP, after reading its cache on a thread)
            // missed this answer and is handed its section.
            Instance.fetchedSections = parsedData.AsDictionary;
            DPBaseEventAggregator.GetEvent<OnModuleInitializedEvent>().Subscribe(HandleOnModuleInitialized);

            try
            {
                DPModulesDataServices.ParseAndSendToModules(json);
            }
            catch (Exception exception)
            {
                // A module that fails on its section is its own error; the fetch itself worked.
                DPLogger.LogError(baseLogTag, "A module failed on the backend data: " + exception);
            }
        }

        private static void HandleOnModuleInitialized(string moduleKey)
        {
            string dataKey;
            fsData section;
            if (moduleDataKeys.TryGetValue(moduleKey, out dataKey)
                && Instance.fetchedSections.TryGetValue(dataKey, out section))
            {
                DPModulesDataServices.ParseAndSendToModules("{\"" + dataKey + "\":" + section + "}");
            }
        }

        private static void HandleOnDataFetchFailure()
        {
            DPBaseEventAggregator.GetEvent<OnDataFetchFailureEvent>().Publish();
        }

        /// <summary>
        /// A module asked for the data again (after a failure). A fetch already running is left
        /// to finish.
        /// </summary>
        private static void HandleOnDataReFetchRequested()
        {
            if (instance != null && instance.IsLaunched && !DPBaseDataFetcher.Instance.IsFetching)
            {
                instance.StartDataFetching(false);
            }
        }

        #endregion

        #region Private Methods

        private static void HandleOnModuleOnScreen(string moduleKey, bool isOnScreen)
        {
            modulesOnScreen[moduleKey] = isOnScreen;
        }

        private void RaiseOnUtilitiesAndModulesLaunched()
        {
            DPBaseEventAggregator.GetEvent<OnUtilitiesAndModulesLaunchedEvent>().Publish();
            if (OnUtilitiesAndModulesLaunched != null)
            {
                OnUtilitiesAndModulesLaunched();
            }
        }

        private static void LogMessage(string message)
        {
            DPLogger.Log(baseLogTag, message);
        }

        #endregion
    }
}
