/*
 * Forwards reset requests to the store and raises the store's ready-to-reset notification again as
 * this object's OnReadyToResetPurchases event.
 */
using System;
using UnityEngine;

namespace DRATEREX.IAP.Base {
	public class ResetPurchasesAction
	{
		public event Action OnReadyToResetPurchases = delegate { };
		
		private readonly IStore _selectedStore;
		
		public ResetPurchasesAction(IStore selectedStore)
		{
			_selectedStore = selectedStore;
			_selectedStore.OnReadyToResetPurchases += SendOnReadyToResetPurchasesEvent;
		}

		public void ResetPurchases() {
			_selectedStore.ResetPurchases();
		}
		
		private void SendOnReadyToResetPurchasesEvent() {
			OnReadyToResetPurchases();
		}
	}
}
