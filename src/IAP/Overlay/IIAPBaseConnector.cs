/*
 * Connects the overlay to the store by item ID strings: setup from backend data through a promise,
 * purchases that return an error code, restores and purchase results reported by events, and
 * tracking of hidden items.
 */
using System.Collections.Generic;
using DRATEREX.IAP.Base;
using DRATEREX.IAP.Overlay.Data;
using DRATEREX.IAP.Promises;

namespace DRATEREX.IAP.Overlay
{
	public interface IIAPBaseConnector
	{
		event System.Action<List<string>> OnRestoreSucceeded;

		event System.Action OnRestoreFailed;

		event System.Action<string> OnPurchaseSucceed;

		event System.Action<string, IAPBasePurchaseError> OnPurchaseFailed;

		bool IsSetup { get; }

		List<IAPVendorData> GetMostUpdatedItemData ();

		List<string> GetHiddenItemIDs ();

		void SaveUpdatedHiddenItems (List<string> updatedHiddenItems);

		Promise<List<IAPVendorData>> Setup (IAPBackendData iapData);

		IAPBasePurchaseError PurchaseItem (string itemID);

		void Restore ();

		void ResetPurchases ();

		bool HasPurchasedItem (string itemID);

		bool CurrentPlatformUsesBackendPrices ();
	}
}
