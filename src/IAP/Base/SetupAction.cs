/*
 * Picks a store implementation for the platform when constructed and runs its asynchronous setup
 * with the item database's items. Setup attaches listeners and starts the store. The store's
 * callbacks then either mark setup done and raise OnSucceeded with the store, or detach the
 * listeners and raise OnFailed so Setup can run again. Construction throws when no store matches
 * the platform.
 */
using System;
using UnityEngine;

namespace DRATEREX.IAP.Base {
	public class SetupAction
	{
		public event Action<IStore> OnSucceeded = delegate { };
		public event Action<InitializeIAPBaseError> OnFailed = delegate { };

		/// <summary>
		/// Available right after construction, before setup has finished.
		/// </summary>
		public IStore Store { get { return _chosenStore; } }
		
		private readonly IStore _chosenStore;
		/// <summary>
		/// True from a Setup call until the store reports back; _hasSetupStore becomes true only on
		/// success and is never cleared.
		/// </summary>
		private bool _isSettingUp;
		private bool _hasSetupStore;
		
		public SetupAction(Deploy.Platforms.IPlatform platform) {
			_chosenStore = CreateStore(platform);
			if (_chosenStore == null) {
				throw new Exception("No store for platform: " + platform + " was found! IAP System is disabled.");
			}
		}
		
		public void Setup(IAPItemDatabase itemDatabase) {
			// A call made while setup is running or after it succeeded is ignored, so listeners
			// are never attached twice.
			if (_hasSetupStore || _isSettingUp) {
				IAPBaseLogger.Log("Store is already setup or being setup, will not setup again.");
				return;
			}
			
			_isSettingUp = true;
			// Listeners are attached before the store starts, so a callback raised inside the
			// store's own Setup call is still handled.
			SetupListeners();
			SetupStore(itemDatabase);
		}
		
		/// <summary>
		/// The editor check comes first, so the editor always uses the Unity store whatever
		/// platform is passed. Otherwise the first matching platform type wins, and an unlisted
		/// platform gives null.
		/// </summary>
		private static IStore CreateStore(Deploy.Platforms.IPlatform platform) {
			IStore store = null;
			if (Application.isEditor) {
				store = new IAPStoreUnity();
			}
			else if (platform is Deploy.Platforms.IOS) {
				store = new IAPStoreiOS();
			}
			else if (platform is Deploy.Platforms.Amazon) {
				store = new IAPStoreAmazon();
			}
			else if (platform is Deploy.Platforms.Google) {
				store = new IAPStoreGooglePlay();
			}
			else if (platform is Deploy.Platforms.Huawei) {
				store = new IAPStoreHuawei();
			}
			else if (platform is Deploy.Platforms.Oppo) {
				store = new IAPStoreOppo();
			}
			
			return store;
		}
		
		private void SetupListeners() {
			_chosenStore.OnSetupSucceeded += OnSetupSucceeded;
			_chosenStore.OnSetupFailed += OnSetupFailed;
		}
		
		private void SetupStore(IAPItemDatabase itemDatabase) {
			var iapDatabaseItems = itemDatabase.GetItems();
			_chosenStore.Setup(iapDatabaseItems);
		}
		
		private void OnSetupSucceeded()
		{
			IAPBaseLogger.Log("Store setup for " + _chosenStore.GetType() + " was successful!");
			// Listeners stay attached after success.
			_hasSetupStore = true;
			_isSettingUp = false;
			OnSucceeded(_chosenStore);
		}
		
		/// <summary>
		/// _isSettingUp is cleared and listeners detached after a failure, so a later Setup call
		/// on this instance tries again.
		/// </summary>
		private void OnSetupFailed(InitializeIAPBaseError initializeIAPError) {
			IAPBaseLogger.Log("Store setup for " + _chosenStore.GetType() + " was unsuccessful! Error: " + initializeIAPError);
			_chosenStore.OnSetupSucceeded -= OnSetupSucceeded;
			_chosenStore.OnSetupFailed -= OnSetupFailed;
			_isSettingUp = false;
			OnFailed(initializeIAPError);
		}
	}
}
