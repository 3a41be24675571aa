/*
 * Starts a restore of past purchases on the store and passes the store's result to the OnSucceeded
 * or OnFailed delegates. These are plain public fields, so assigning one replaces any earlier
 * handler, and a result that arrives with none set is dropped.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DRATEREX.IAP.Base {
	public class RestoreAction
	{
		public Action<List<IAPVendorData>> OnSucceeded;
		public Action<RestoreIAPBaseError> OnFailed;
		
		private readonly IStore _selectedStore;
		
		public RestoreAction(IStore selectedStore) 
		{
			_selectedStore = selectedStore;
			
			_selectedStore.OnRestoringFailed += OnRestoringFailed;
			_selectedStore.OnRestoringSucceeded += OnRestoringSucceeded;
		}
		
		public void Restore() {
			_selectedStore.RestorePurchases();
		}
		
		private void OnRestoringFailed(RestoreIAPBaseError restoreError) 
		{
			if (OnFailed != null) {
				OnFailed(restoreError);
			}
		}
		
		private void OnRestoringSucceeded(List<IAPVendorData> boughtItems)
		{
			// The store's list is passed to listeners unchanged.
			IAPBaseLogger.Log("Successfully fetched " + boughtItems.Count + " items.");
			
			if (OnSucceeded != null) {
				OnSucceeded(boughtItems);
			}
		}
	}
}
