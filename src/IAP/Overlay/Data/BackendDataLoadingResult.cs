/*
 * Immutable pair returned by the data loaders; Flow checks LoadingError before using BackendData.
 */
namespace DRATEREX.IAP.Overlay.Data
{
	public class BackendDataLoadingResult
	{
		public readonly IAPBackendData BackendData;
		public readonly LoadingError LoadingError;

		public BackendDataLoadingResult(IAPBackendData backendData, LoadingError loadingError)
		{
			BackendData = backendData;
			LoadingError = loadingError;
		}
	}
}
