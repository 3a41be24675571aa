/*
 * Drives the module start-up through promises. It loads the UI, then uses cached backend data when
 * the cache is usable, and reports module initialized on every path. It then downloads fresh
 * backend data, validates and syncs it, saves it to the cache, and sets up the store platform with
 * it. Both the download and the store setup retry every four seconds through the scheduler, with
 * no limit. _iapBackendData carries the downloaded data from LoadInternetData to SetupStore and to
 * its retries.
 */
using System;
using DRATEREX.IAP.Overlay.Data;
using DRATEREX.IAP.Overlay.UI;
using DRATEREX.IAP.Promises;

namespace DRATEREX.IAP.Overlay
{
	public class Flow
	{
		private readonly IUILoader _uiLoader;
		private readonly IIAPDataLoader _dataLoader;
		private readonly IIAPBaseConnector _iapBaseConnector;
		private readonly IScheduler _scheduler;

		private readonly IFlowClient _client;

		/// <summary>
		/// Delay in seconds used by both retry loops.
		/// </summary>
		private const float CheckInternetInterval = 4f;
		/// <summary>
		/// Set only after a successful download, before SetupStore first runs; SetupStore retries
		/// reuse it without downloading again.
		/// </summary>
		private IAPBackendData _iapBackendData;

		public Flow(IPlatformProvider platformProvider, IIAPBaseConnector baseConnector, IFlowClient client)
		{
			_uiLoader = platformProvider.UILoader;
			_dataLoader = platformProvider.IAPDataLoader;
			_scheduler = platformProvider.Scheduler;
			_iapBaseConnector = baseConnector;

			_client = client;
		}

		public void Start()
		{
			IAP.Logger.Log("Loading IAP Scene");
			_uiLoader.LoadUI()
				.Then((ui) => { _client.DoUILoaded(ui); })
				.Then((_) =>
				{
					// Every branch below calls DoModuleInitialized before starting the download,
					// using cached A/B data only when the cache loaded cleanly.
					if (_dataLoader.HasDataCached)
					{
						IAP.Logger.Log("Load backend iap data from cache");
						_dataLoader.LoadFromCache()
							.Then((backendData) =>
							{
								// Any LoadingError other than these two still lets the cached data
								// be used.
								if (backendData.LoadingError != LoadingError.CacheError && backendData.LoadingError != LoadingError.DifferentCacheVersion)
								{
									IAP.Logger.Log(
										"<color=yellow>Synchronize data from IAP Base with cached data.</color>");
									// Vendor prices replace backend prices only when the platform
									// does not use backend prices; for example, when
									// CurrentPlatformUsesBackendPrices is true only the bought
									// flags are synced.
									DataSynchronizer.SynchronizeData(!_iapBaseConnector.CurrentPlatformUsesBackendPrices(),
										_iapBaseConnector.GetMostUpdatedItemData(), backendData.BackendData);
									_client.DoCachedBackendDataLoaded(backendData.BackendData);
									_client.DoModuleInitialized(backendData.BackendData.GetABTestingType());
									LoadInternetData();
								}
								else
								{
									_client.DoModuleInitialized(ABTesting.None);
									LoadInternetData();
								}
							})
							.Catch((e) =>
							{
								IAP.Logger.Log("An exception happened while loading from cache : \n" + e.Message + "\n" + e.StackTrace);
								_client.DoModuleInitialized(ABTesting.None);
								LoadInternetData();
							});
					}
					else
					{
						IAP.Logger.Log("Backend data not cached on the device.");
						_client.DoModuleInitialized(ABTesting.None);
						LoadInternetData();
					}
				})
				.Catch((e) => { IAP.Logger.Log("An error happened while running IAP flow : \n" + e.Message + "\n" + e.StackTrace); });
		}

		private void LoadInternetData(bool forceRefresh = false)
		{
			IAP.Logger.Log("Download backend iap data from internet");
			// forceRefresh is true only on retries scheduled by DoLoadingBackendDataFailed.
			_dataLoader.LoadFromInternet(_client.DPBaseProxy, forceRefresh)
				.Then((backendData) =>
				{
					// Only CannotConnect is treated as a connection failure; other results go on
					// to validation.
					if (backendData.LoadingError == LoadingError.CannotConnect)
					{
						DoLoadingBackendDataFailed(new Exception("Connection probably timed out."));
					}
					else
					{
						IAP.Logger.Log("Succeed to connect to the server.");

						if (!DataSynchronizer.CheckDataIntegrity(backendData.BackendData, out string errors))
						{
							// A single access point without an ImagePath rejects the whole
							// download.
							throw new Exception("Data is not valid : " + errors);
						}

						IAP.Logger.Log("<color=orange>Synchronize data from IAP Base with backend data.</color>");
						DataSynchronizer.SynchronizeData(!_iapBaseConnector.CurrentPlatformUsesBackendPrices(),
							_iapBaseConnector.GetMostUpdatedItemData(), backendData.BackendData);
						_client.DoBackendDataDownloaded(backendData.BackendData);

						_iapBackendData = backendData.BackendData;
						// Stamped before caching so the saved copy carries the current backend
						// version.
						_iapBackendData.BackendVersion = IAP.BackendVersion;
						// Store setup starts only after the cache save resolves.
						_dataLoader.SaveToCache(_iapBackendData).Then(SetupStore);
					}
				})
				.Catch(DoLoadingBackendDataFailed);
		}

		private void SetupStore()
		{
			IAP.Logger.Log("Setup IAP Base.");
			IAP.Logger.Log("<color=cyan>Will Try to synchronize data from IAP Base during setup with updated Vendor Data.</color>");
			// Setup yields vendor data, which is synced back into the same backend object before
			// the client hears of success.
			_iapBaseConnector.Setup(_iapBackendData)
				.Then((vendorData) =>
				{
					DataSynchronizer.SynchronizeData(!_iapBaseConnector.CurrentPlatformUsesBackendPrices(),
						vendorData, _iapBackendData);
				})
				.Then((vendorData) => { _client.DoIAPBaseSetupSucceeded(_iapBackendData); })
				.Then((_) => { return _iapBackendData.BackendVersion = IAP.BackendVersion; })
				.Then((_) => { return _dataLoader.SaveToCache(_iapBackendData); })
				.Catch((exception) =>
				{
					// Only a SetupFailedException carries an error type; any other exception is
					// reported as Unknown. Setup then retries every 4 seconds with no limit.
					IAP.Logger.Log("Setup of IAP Base failed. Will retry in " + CheckInternetInterval + "s : \n" + exception.Message + "\n" + exception.StackTrace);
					var errorType = exception is SetupFailedException setupFailed ? setupFailed.Error : Base.InitializeIAPBaseError.Unknown;
					_client.DoIAPBaseSetupFailed(errorType);
					// A retry reruns only the store setup with the last downloaded data, not the
					// download.
					_scheduler.WaitSeconds(CheckInternetInterval, SetupStore);
				});
		}

		private void DoLoadingBackendDataFailed(Exception e)
		{
			IAP.Logger.Log("An error happened while running IAP flow to load internet data. Will retry in " +
			               CheckInternetInterval + "s : \n" + e.Message + "\n" + e.StackTrace);

			// The client is told about every failed attempt, then the download is retried with
			// forceRefresh.
			_client.DoCannotConnectBackendServer();
			_scheduler.WaitSeconds(CheckInternetInterval, () => { LoadInternetData(true); });
		}
	}
}
