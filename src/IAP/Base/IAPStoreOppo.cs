/*
 * Connects the shared store interface to a Java payment plugin on Android, with results coming
 * back through an OppoIAP component on a new GameObject. Setup keeps the item list, creates that
 * component and subscribes to its events, then calls the Java Initialize method with a JSON
 * config. Init success marks items bought from the local cache before raising OnSetupSucceeded.
 * Purchase sends a Pay call and stores the item in _currentPurchaseItemData, because the
 * component's payment callbacks carry only a message string. Restore and reset are not wired to
 * anything here.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DRATEREX.IAP.Base.Editor;
using DRATEREX.IAP.Base.Oppo;
using UnityEngine;

namespace DRATEREX.IAP.Base
{
	public class IAPStoreOppo : IStore
	{
		#region Macros

		private const string OppoUnityIAPJavaClassName = "com.zenletix.oppo.iap.OppoUnityIAP";
		private const string OppoUnityIAP_Initialize_MethodName = "Initialize";
		private const string OppoUnityIAP_Pay_MethodName = "Pay";
		private const string OppoUnityIAP_Quit_MethodName = "Quit";

		#endregion

		#region Variables

		/// <summary>
		/// Created in InitializeJavaPlugin, so Purchase and the quit handler depend on Setup having
		/// run first.
		/// </summary>
		private AndroidJavaClass _oppoUnityIAPJavaCalss;
		private List<IAPVendorData> _items;
		/// <summary>
		/// Item of the latest Pay call, reported by both payment callbacks; only one purchase at a
		/// time is tracked.
		/// </summary>
		private IAPVendorData _currentPurchaseItemData;

		#endregion

		#region Events

		public event Action   OnSetupSucceeded;
		public event Action<InitializeIAPBaseError>    OnSetupFailed;

		public event Action<IAPVendorData> OnPurchasingSucceeded;
		public event Action<IAPVendorData, IAPBasePurchaseError>   OnPurchasingFailed;

		#endregion

		#region Private

		/// <summary>
		/// The component is initialized before the handlers are attached, so any event it raises
		/// from inside Initialize would reach no handler here.
		/// </summary>
		private void CreateOppoIAPGameObject ()
		{
			GameObject oppoIAP = new GameObject(typeof(OppoIAP).Name);
			var iap = oppoIAP.AddComponent<OppoIAP> ();
			iap.Initialize ();

			iap.OnSDKInitializeSuccess += OppoIAP_OnSDKInitializeSuccess;
			iap.OnSDKInitializeFailed += OppoIAP_OnSDKInitializeFailed;
			iap.OnPaymentSuccess += OppoIAP_OnPaymentSuccess;
			iap.OnPaymentFailed += OppoIAP_OnPaymentFailed;
			iap.OnQuit += OppoIAP_OnQuit;
		}

		private void InitializeJavaPlugin ()
		{
			_oppoUnityIAPJavaCalss = new AndroidJavaClass(OppoUnityIAPJavaClassName);
			// The SDK answers through the component's init events, not through a return value.
			_oppoUnityIAPJavaCalss.CallStatic(OppoUnityIAP_Initialize_MethodName, GetOppoIAPConfigJSON());
		}

		#endregion

		#region IStore Delegates

		/// <summary>
		/// Order matters: the component and its handlers must exist before the Java plugin starts
		/// and begins sending callbacks.
		/// </summary>
		public void Setup (List<IAPVendorData> itemsSold)
		{
			_items = itemsSold;
			CreateOppoIAPGameObject ();
			InitializeJavaPlugin ();
		}

		public List<IAPVendorData> GetProducts ()
		{
			return _items;
		}

		/// <summary>
		/// Reflects the IsBought flags on the Setup list, which are filled from the cache on init
		/// success and not changed by payment callbacks in this class.
		/// </summary>
		public List<IAPVendorData> GetBoughtProducts ()
		{
			List<IAPVendorData> boughtProducts = _items.Where(i => i.IsBought).ToList();
			return boughtProducts;
		}

		public bool CanPurchase (IAPVendorData itemData)
		{
			return !itemData.IsBought;
		}

		public void Purchase (IAPVendorData itemData)
		{
			float price;
			var success = PriceParser.ParsePrice(itemData.ItemPrice, out price);
			if (success) {
				// The plugin takes whole cents and rounds up, so "4.99" becomes 499 and "2.50"
				// becomes 250.
				int priceInCents = Mathf.CeilToInt(price * 100);
				_currentPurchaseItemData = itemData;
				_oppoUnityIAPJavaCalss.CallStatic(OppoUnityIAP_Pay_MethodName,
					GenerateRandomRequestID(),
					itemData.ItemName,
					itemData.ItemName,
					priceInCents);
			} else {
				// A price that cannot be parsed goes through the same failure handler as SDK
				// payment failures, without calling the plugin.
				OppoIAP_OnPaymentFailed("Error parsing price to float " + itemData.ID + " " + itemData.ItemPrice);
			}
		}

		#endregion

		#region OppoIAP GameObject Events

		private void OppoIAP_OnSDKInitializeSuccess (string message)
		{
			Log("OppoIAP InitializeSuccess: " + message);

			// Cache sync runs before the success event, so listeners see restored bought flags.
			SynchronizeWithCacheData();
			OnSetupSucceeded?.Invoke();
		}

		private void OppoIAP_OnSDKInitializeFailed (string message)
		{
			Log("OppoIAP InitializeFailed: " + message);
			OnSetupFailed?.Invoke(InitializeIAPBaseError.Unknown);
		}

		private void OppoIAP_OnPaymentSuccess (string message)
		{
			Log("OppoIAP OnPaymentSuccess: " + message);
			OnPurchasingSucceeded?.Invoke(_currentPurchaseItemData);
		}

		private void OppoIAP_OnPaymentFailed (string message)
		{
			Log("OppoIAP OnPaymentFailed: " + message);
			OnPurchasingFailed?.Invoke(_currentPurchaseItemData, IAPBasePurchaseError.Unknown);
		}

		private void OppoIAP_OnQuit (string message)
		{
			Log("OppoIAP OnExit: " + message);
			_oppoUnityIAPJavaCalss.CallStatic(OppoUnityIAP_Quit_MethodName);
		}

		#endregion

		/// <summary>
		/// Copies bought flags from the on-disk item cache onto _items, matching by ID. Cached
		/// items with no match are ignored, and it only sets flags to true, never clears them.
		/// Nothing happens when there is no cache.
		/// </summary>
		private void SynchronizeWithCacheData ()
		{
			StorageAction storage = new StorageAction(new StorageIO ());
			if (storage.HasCache()) {
				IAPItemDatabase itemDB = storage.LoadFromDisk ();
				var cachedItems = itemDB.GetItems ();
				foreach (var cachedIAPVendorData in cachedItems) {
					if (cachedIAPVendorData.IsBought) {
						var matchingIAPVendorData = _items.FirstOrDefault(item => item.ID == cachedIAPVendorData.ID);
						if (matchingIAPVendorData != null) {
							var matchingInSyncItemIndex = _items.IndexOf(_items.FirstOrDefault(item => item.ID == cachedIAPVendorData.ID));
							if (matchingInSyncItemIndex >= 0) {
								_items[matchingInSyncItemIndex].SetItemBought(true);
							}
						}
					}
				}
			}
		}

		private string GetOppoIAPConfigJSON ()
		{
			DRATEREX.Base.Data.DPBaseData _data = new DRATEREX.Base.Data.DPBaseData ();
			var iapData = _data.GetRuntimeCoreData ().iapInformationData;
			OppoIAPConfig config = new OppoIAPConfig {
				AppKey = iapData.oppoAppKey,
				AppSecret = iapData.oppoAppSecret
			};
			string configJSON = JsonUtility.ToJson(config);
			Log("Using Oppo IAP Config for app key " + config.AppKey);
			return configJSON;
		}

		/// <summary>
		/// The ID is the local time down to ten-thousandths of a second, an underscore, then a
		/// random int from 0 to int.MaxValue minus one.
		/// </summary>
		private static string GenerateRandomRequestID ()
		{
			int randomValue = UnityEngine.Random.Range(0, int.MaxValue);
			string time = DateTime.Now.ToString("yyyy-MM-dd_HH_mm_ss_ffff");
			string randomID = string.Format("{0}_{1}", time, randomValue);
			return randomID;
		}

		private void Log (string message)
		{
			IAPBaseLogger.Log(GetType().Name + ": " + message);
		}

		private void ShowNotImplementedMessage (string funcName)
		{
			Log(funcName + " not implemented for Oppo.");
		}
		/// <summary>
		/// Adding or removing a handler only logs a message and does not store it, so this event
		/// and the next two never reach subscribers.
		/// </summary>
		public event Action<List<IAPVendorData>> OnRestoringSucceeded {
			add {
				ShowNotImplementedMessage("OnRestoringSucceeded");
			}
			remove {
				ShowNotImplementedMessage("OnRestoringSucceeded");
			}
		}
		public event Action<RestoreIAPBaseError> OnRestoringFailed {
			add {
				ShowNotImplementedMessage("OnRestoringFailed");
			}
			remove {
				ShowNotImplementedMessage("OnRestoringFailed");
			}
		}
		public event Action OnReadyToResetPurchases {
			add { ShowNotImplementedMessage("OnReadyToResetPurchases"); }
			remove { ShowNotImplementedMessage("OnReadyToResetPurchases");}
		}
		public void RestorePurchases ()
		{
			
		}

		public void ResetPurchases ()
		{
			
		}
	}
}
