/*
 * Loads backend data from the cache or the internet through promises; the internet path takes the
 * base proxy and can force a refresh.
 */
using DRATEREX.IAP.Promises;

namespace DRATEREX.IAP.Overlay.Data
{
	public interface IIAPDataLoader
	{
		bool HasDataCached {get;}

		IPromise<BackendDataLoadingResult> LoadFromCache ();

		IPromise SaveToCache (IAPBackendData data);

		IPromise<BackendDataLoadingResult> LoadFromInternet (IDPBaseProxy moduleProxy, bool forceRefresh = false);
	}
}
