/*
 * Static entry point of the IAP module. Initialize installs the logger, sets up analytics, creates
 * the IAPInputProcessor and popups, then starts a Flow that loads the UI and backend data. The
 * Show, Hide, Purchase and HasPurchased methods all forward to the input processor, so they need
 * Initialize to have run first. A second Initialize call throws IAPInitializedException. The
 * listener goes through one shared IAPNullableListener, so it can be set before or after
 * Initialize.
 */
using DRATEREX.Base;
using DRATEREX.IAP.Analytics;
using DRATEREX.IAP.Exceptions;
using DRATEREX.IAP.Overlay;
using JetBrains.Annotations;

namespace DRATEREX.IAP
{
	public static class IAP
	{
		public const string IAPModuleKey = "DPIAP";
		public const string KeyName = IAPModuleKey;
		public const int BackendVersion = 1;
		public const string SplashscreenAccessPoint = "Start";
		
		/// <summary>
		/// This single instance is handed to the input processor, so setting Listener later
		/// redirects callbacks without reinitializing.
		/// </summary>
		private static readonly IAPNullableListener IAPNullableListener = new IAPNullableListener();
		private static IAPInputProcessor _iapInputProcessor;
		private static ILogger _logger;
		/// <summary>
		/// Remembers the last ToggleLog value so a logger installed later by Initialize gets the
		/// same on/off state.
		/// </summary>
		private static bool _loggerEnabled;

		[PublicAPI]
		public static IIAPListener Listener
		{
			set { IAPNullableListener.Listener = value; }
		}

		[PublicAPI]
		public static void ShowStarterUI()
		{
			_iapInputProcessor.ShowStarterUI();
		}

		[PublicAPI]
		public static void HideStarterUI()
		{
			_iapInputProcessor.HideStarterUI();
		}

		[PublicAPI]
		public static void ShowStoreUI(string accessPoint)
		{
			_iapInputProcessor.ShowStoreUI(accessPoint, false);
		}

		[PublicAPI]
		public static void HideStoreUI()
		{
			_iapInputProcessor.HideStoreUI();
		}

		[PublicAPI]
		public static void PurchaseItem(string itemID)
		{
			_iapInputProcessor.PurchaseItemOutsideOfUI(itemID);
		}

		[PublicAPI]
		public static bool HasPurchasedItem(string itemID)
		{
			return _iapInputProcessor.HasPurchasedItem(itemID);
		}

		[PublicAPI]
		public static void ToggleLog(bool enabled)
		{
			_loggerEnabled = enabled;
			// Before Initialize this toggles the fallback InternalLogger.
			Logger.Toggle(enabled);
		}

		public static void Initialize(IDPBaseProxy dpBaseProxy, IIAPBaseConnector iapBaseConnector, IPlatformProvider platformProvider)
		{
			// The processor being non-null doubles as the already-initialized flag.
			if (_iapInputProcessor == null)
			{
				DPBase.Instance.RuntimeCoreData.iapInformationData.version = "4.3.3_22";
				InitializeLogger(platformProvider.Logger);
				Logger.Log("Initialize IAP");
				
				IAPAnalytics.Initialize(platformProvider.AnalyticEventLogger);

				_iapInputProcessor = new IAPInputProcessor(platformProvider, iapBaseConnector, IAPNullableListener,
					dpBaseProxy);
				Popup.SetUp(platformProvider.PopupDisplayer, platformProvider.Translator);

				// The input processor is passed as the Flow's client, so it receives each stage
				// callback of the loading sequence.
				Flow flow = new Flow(platformProvider, iapBaseConnector, _iapInputProcessor);
				flow.Start();
			}
			else
			{
				Logger.Log("IAP already Initialized");
				throw new IAPInitializedException();
			}
		}

		private static void InitializeLogger(ILogger logger)
		{
			Logger = logger;
			Logger.Toggle(_loggerEnabled);
		}

		public static ILogger Logger
		{
			get
			{
				// Created lazily, so logging works even before Initialize supplies the platform
				// logger.
				if (_logger == null)
				{
					_logger = new InternalLogger();
				}

				return _logger;
			}
			private set { _logger = value; }
		}
	}
}
