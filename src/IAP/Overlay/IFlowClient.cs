/*
 * Receives the steps of the overlay start-up flow: UI loaded, module initialized with its A/B
 * group, backend data from the cache or a download or a failed connection, and store setup success
 * or failure.
 */
using DRATEREX.Base;
using DRATEREX.IAP.Base;
using DRATEREX.IAP.Overlay.UI;
using DRATEREX.IAP.Overlay.Data;

namespace DRATEREX.IAP.Overlay
{
	public interface IFlowClient
	{
		IDPBaseProxy DPBaseProxy { get; }

		void DoUILoaded (IAPViews views);

		void DoModuleInitialized (ABTesting currentABTesting = ABTesting.None);

		void DoCachedBackendDataLoaded (IAPBackendData data);

		void DoCannotConnectBackendServer ();

		void DoBackendDataDownloaded(IAPBackendData data);

		void DoIAPBaseSetupSucceeded (IAPBackendData data);

		void DoIAPBaseSetupFailed (DRATEREX.IAP.Base.InitializeIAPBaseError error);
	}
}
