/*
 * Runs one store purchase at a time against an item database. Purchase checks the item and the
 * store, then starts the store purchase. The store's success or failure callback later marks the
 * database item bought with its receipt and raises OnSucceeded, or raises OnFailed. A
 * duplicate-transaction failure is reported as a success for the item being bought.
 */
using UnityEngine;
using System;

namespace DRATEREX.IAP.Base {
	public class PurchaseAction
	{
		public event Action<IAPVendorData> OnSucceeded = delegate { };
		public event Action<IAPVendorData, IAPBasePurchaseError> OnFailed = delegate { };
		
		private readonly IStore _selectedStore;
		private readonly IAPItemDatabase _itemDatabase;
		/// <summary>
		/// Blocks a second purchase while one is still outstanding; the editor skips this check.
		/// </summary>
		private bool _isPurchasingProduct;
		/// <summary>
		/// Kept so that a duplicate-transaction failure can be mapped back to the requested item.
		/// </summary>
		private string _itemBeingBought;

		public PurchaseAction(IStore selectedStore, IAPItemDatabase itemDatabase) 
		{
			_selectedStore = selectedStore;
			_itemDatabase = itemDatabase;
	
			_selectedStore.OnPurchasingSucceeded += OnPurchaseSucceeded;
			_selectedStore.OnPurchasingFailed += OnPurchasingFailed;
		}
		
		/// <summary>
		/// Checks run in order: unknown ID, purchase still outstanding, item already owned, store
		/// refusing the item. The first failing check returns its error without touching the store.
		/// None means the store purchase was started, not that it succeeded; the outcome arrives
		/// through the events.
		/// </summary>
		public IAPBasePurchaseError Purchase(string itemID) {
			var itemDataFromId = _itemDatabase.GetItemDataFromId(itemID);
			
			if (itemDataFromId == null) {
				IAPBaseLogger.Log("Could not find an item data with the following item ID: " + itemID + ". Aborting.");
				return IAPBasePurchaseError.ItemUnavailable;
			}
			
			if (_isPurchasingProduct && !Application.isEditor) {
				IAPBaseLogger.Log("You are already processing a purchase. Aborting this purchase.");
				return IAPBasePurchaseError.ExistingPurchasePending;
			}
			
			if (_itemDatabase.IsItemPurchased(itemDataFromId.ID)) {
				IAPBaseLogger.Log("You have already bought this item. Aborting this purchase.");
				return IAPBasePurchaseError.DuplicateTransaction;
			}
			
			if (!_selectedStore.CanPurchase(itemDataFromId)) {
				IAPBaseLogger.Log("You cannot purchase " + itemDataFromId.ItemName + " from the store. Aborting this purchase.");
				return IAPBasePurchaseError.IAPUnavailable;
			}
			
			_isPurchasingProduct = true;
			_itemBeingBought = itemID;
			_selectedStore.Purchase(itemDataFromId);
			return IAPBasePurchaseError.None;
		}
		
		private void OnPurchaseSucceeded(IAPVendorData itemData)
		{
			IAPBaseLogger.Log("Purchase succeeded for " + itemData.ID);

			// The database entry, not the store's object, is updated and passed to listeners; only
			// the receipt is copied from the store's data.
			var itemDataFromDatabase = GetItemFromDatabase(itemData.ID);
			if (itemDataFromDatabase == null) {
				return;
			}
			
			itemDataFromDatabase.SetItemBought(true);
			itemDataFromDatabase.SetReceipt(itemData.Receipt);
			
			IAPBaseLogger.Log( itemDataFromDatabase.ItemName + " has been purchased");
			
			_isPurchasingProduct = false;
			OnSucceeded(itemDataFromDatabase);
		}
		
		private void OnPurchasingFailed(IAPVendorData itemData, IAPBasePurchaseError purchaseError) {
			IAPBaseLogger.Log("Purchasing failed for " + _selectedStore.GetType() + ". Error: " + purchaseError);
			
			// For example, if the store reports DuplicateTransaction for an item the user already
			// owns, the requested item is looked up and sent through the success path, which marks
			// it bought. If the item is no longer in the database, the normal failure path runs.
			if (purchaseError == IAPBasePurchaseError.DuplicateTransaction) {
				IAPBaseLogger.Log("This is a duplicate transaction, we will convert purchasing failure into a purchasing success");
				var attemptedBuyItem = GetItemFromDatabase(_itemBeingBought);
				if (attemptedBuyItem != null) {
					OnPurchaseSucceeded(attemptedBuyItem);
					return;
				}
			}
			
			_isPurchasingProduct = false;
			OnFailed(itemData, purchaseError);
		}

		private IAPVendorData GetItemFromDatabase(string id) {
			var itemData = _itemDatabase.GetItemDataFromId(id);
			if (itemData == null) {
				IAPBaseLogger.Log( "Item does not exist. It may have been removed from the backend.");
			}
			
			return itemData;
		}
	}
}
