/*
 * Defines the store contract: Setup with the items on sale, then purchase, restore and reset calls
 * that return void, with outcomes carried by events, plus error codes for setup and restore
 * failures.
 */
using System;
using System.Collections.Generic;
using DRATEREX.Base;

namespace DRATEREX.IAP.Base
{
	public enum RestoreIAPBaseError
	{
		Unknown = 0,
		NotImplemented //the data returned just doesn't implement the required restoration
	}

	/// <summary>
	/// None is 0, so a default-valued error reads as no error.
	/// </summary>
	public enum InitializeIAPBaseError
	{
		None = 0,
		Unknown = 1,
		NoInternet = 2,
		IAPDisabledOnDevice = 3,
		NoIAPItems = 4,
		AppUnknown = 5, //a typo in id or the app is not from AppStore
	}

	public interface IStore
	{
		event Action OnSetupSucceeded;

		event Action<List<IAPVendorData>> OnRestoringSucceeded;

		event Action OnReadyToResetPurchases;


		event Action<RestoreIAPBaseError> OnRestoringFailed;

		event Action<InitializeIAPBaseError> OnSetupFailed;

		event Action<IAPVendorData> OnPurchasingSucceeded;

		/// <summary>
		/// The failure event pairs the item with an IAPBasePurchaseError, so listeners can tell,
		/// for example, a user cancel from a declined payment.
		/// </summary>
		event Action<IAPVendorData, IAPBasePurchaseError> OnPurchasingFailed;

		void Setup (List<IAPVendorData> itemsSold);

		List<IAPVendorData> GetProducts();

		List<IAPVendorData> GetBoughtProducts();

		bool CanPurchase (IAPVendorData itemData);

		void Purchase (IAPVendorData itemData);

		void RestorePurchases ();

		void ResetPurchases();

	}
}
