/*
 * Loads the overlay views asynchronously and delivers them through a promise.
 */
using DRATEREX.IAP.Overlay.UI;
using DRATEREX.IAP.Promises;

namespace DRATEREX.IAP.Overlay.UI
{
	public interface IUILoader
	{
		IPromise<IAPViews> LoadUI ();
	}
}
