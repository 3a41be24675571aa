/*
 * Calls from the IAP module to the base layer: report initialization and the A/B group, check
 * whether the screen is busy, and fetch data through a promise.
 */
using DRATEREX.IAP.Promises;

namespace DRATEREX.IAP
{
	public interface IDPBaseProxy
	{
		void DoModuleInitialized ();

		void SetBackendVersionRequested ();

		void SetABTesting (DRATEREX.IAP.Overlay.Data.ABTesting abTesting);

		bool IsScreenBusy ();

		void SetModuleOnScreen (bool onScreen);

		IPromise<string> GetFetchedData ();
	}
}
