/*
 * Connects the game to the IAP layer by acting as its listener. On first use, the lazily created
 * singleton reads the build's IAP flag, registers itself with IAP.IAP, and replays items the
 * player already owns through the same path as new purchases. Each bought type, including each
 * item inside a bought bundle, is recorded once and announced through OnItemPurchased.
 * OnAllItemsPurchased is raised the first time every non-bundle item counts as bought. Opening the
 * store disables the main camera and game input, and closing it restores both. Calls into IAP.IAP
 * happen only while IAPEnabled is true, which also requires the base to be launched.
 */
using DRATEREX.IAP;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DRATEREX.Town.Core
{
	public class IAPManager : IIAPListener
	{
		#region IIAPListener implementation

		public void DoSetupCompleted()
		{
			// Applies the button visibility that ToggleStoreButton stored before setup finished.
			ToggleStoreButton(isShowIAPButton);
		}

		public void DoToggleStoreUI(bool isOpen)
		{
			if (isOpen)
			{
				// The camera is captured when the store opens so that closing re-enables the same
				// one; the null check on close covers a close that arrives without a prior open.
				mainCamera = Camera.main;
				mainCamera.enabled = false;
				TownGameSettings.ToggleInput(false);
			}
			else
			{
				if (mainCamera != null) { mainCamera.enabled = true; }
				TownGameSettings.ToggleInput(true);
			}
            
			// The event fires before isIAPWindowToggled is updated, so handlers that read
			// IsIAPWindowToggled still see the previous state.
			if (OnStoreToggled != null) { OnStoreToggled(isOpen); }
			isIAPWindowToggled = isOpen;
		}

		public void DoItemBought(string ID)
		{
			List<IAPItemType> itemList = new List<IAPItemType>();

			IAPItem item;
			if (IAPItemDictionary.TryGetIAPItem(ID, out item))
			{
				itemList.Add(item.Type);
				// A bundle expands into its included types. For example, a bundle of two items
				// produces a list of three types, and each one is processed.
				if (item.IsBunlde) { itemList.AddRange(item.IncludedItems); }

				int max = itemList.Count;
				for (int i = 0; i < max; i++)
				{ ProcessItemBought(itemList[i]); }

				// Checking the flag first means the event fires only once: after
				// AreAllItemsPurchased returns true, it caches that value and the condition fails
				// on later calls.
				if (!allItemsPurchased && AreAllItemsPurchased() && OnAllItemsPurchased != null)
				{ OnAllItemsPurchased(); }
			}
		}

		public void DoItemsRestored(List<string> ids)
		{
			// Restored ids are only logged here; owned items reach the game through LoadPurchases
			// instead.
			string log = "IIAPListener Items Restored:" + "\n";
			ids.ForEach(a =>
			{
				log += a + "\n";
			});
			UnityEngine.Debug.Log(log);
		}
		#endregion

		public void ToggleStoreButton(bool enabled)
		{
			// The value is stored even while IAP is disabled, so DoSetupCompleted can apply it
			// later.
			isShowIAPButton = enabled;
			if (IAPEnabled)
			{
				if (enabled) { IAP.IAP.ShowStarterUI(); }
				else { IAP.IAP.HideStarterUI(); }
			}
		}

		public void ShowStore(string accessPoint)
		{
			if (IAPEnabled)
			{ IAP.IAP.ShowStoreUI(accessPoint); }
		}

		public void HideStore()
		{
			if (IAPEnabled)
			{ IAP.IAP.HideStoreUI(); }
		}

		public System.Action OnIAPPageLoaded;
		public System.Action<IAPItemType> OnItemPurchased;
		public System.Action OnAllItemsPurchased;
		public System.Action<bool> OnStoreToggled;

		private Dictionary<IAPItemType, bool> iapStatus;
		private Camera mainCamera;
		private bool isIAPWindowToggled = false;
		private bool shopLoading = false;
		private bool allItemsPurchased = false;
		private bool iapEnabled = false;
		private bool isShowIAPButton = false;

		public bool IsIAPWindowToggled { get { return isIAPWindowToggled; } }
		/// <summary>
		/// Requires both the build's IAP flag and a launched base.
		/// </summary>
		public bool IAPEnabled { get { return iapEnabled && TownGameSettings.DPBaseLaunched; } }

		/// <summary>
		/// Get rid of all purchase data
		/// </summary>
		public static void Reset()
		{
			// Replaying purchases raises OnItemPurchased again for each owned type;
			// allItemsPurchased is left as it was.
			Instance.iapStatus = new Dictionary<IAPItemType, bool>();
			Instance.LoadPurchases();
		}

		public static IAPManager Instance
		{
			get
			{
				if (_instance == null)
				{
					_instance = new IAPManager();
					// Initialize runs inside the first access and subscribes before replaying
					// purchases, so IAP callbacks and the replay both reach this instance.
					_instance.Initialize();
				}
				return _instance;
			}
		}

		static IAPManager _instance = null;
		public static bool IsShopLoading()
		{
			return Instance.iapEnabled && Instance.shopLoading;
		}

		void Initialize()
		{
			iapEnabled = Deploy.Runtime.BuildChecker.GetData().IAPEnabled;
			iapStatus = new Dictionary<IAPItemType, bool>();

			IAP.IAP.Listener = this;

			// Removing the handler before adding it keeps a single subscription even if Initialize
			// runs more than once.
			TownLoader.OnLoadingAnimationInComplete -= HideStore;
			TownLoader.OnLoadingAnimationInComplete += HideStore;

			LoadPurchases();
		}

		void LoadPurchases()
		{
			if (!IAPEnabled) { return; }

			IAPItem[] items;
			if (IAPItemDictionary.TryGetIAPItems(LinkerGameGlobalManager.GameName, out items))
			{
				for (int i = 0; i < items.Length; i++)
				{
					// An owned item goes through DoItemBought as if it were just bought, so
					// OnItemPurchased fires for whatever handlers are attached at that moment.
					if (IsItemBought(items[i].Type))
					{ DoItemBought(items[i].ID); }
				}
			}
			else
			{ UnityEngine.Debug.LogError("IAPManager: can get IAPItemType table of game " + LinkerGameGlobalManager.GameName); }
		}

		void ProcessItemBought(IAPItemType type)
		{
			// The key check means repeated purchases, restores or overlapping bundles announce
			// each type only once.
			if (!iapStatus.ContainsKey(type))
			{
				iapStatus.Add(type, true);
				IAPItem item;
				if (IAPItemDictionary.TryGetIAPItem(type, out item) && OnItemPurchased != null)
				{ OnItemPurchased(item.Type); }
			}
		}

		public bool IsItemBought(IAPItemType type)
		{
			// The default is true, so when IAP is disabled or the type has no table entry, the
			// item counts as owned.
			bool isBought = true;

			IAPItem item;
			if (IAPEnabled && IAPItemDictionary.TryGetIAPItem(type, out item))
			{
				isBought = IAP.IAP.HasPurchasedItem(item.ID);

				// An item also counts as owned when any bundle linked to it has been bought, even
				// if the single item was not.
				if (item.LinkedBundles != null && item.LinkedBundles.Count > 0)
				{
					IAPItem bundleItem;
					foreach (var bundleType in item.LinkedBundles)
					{
						if (IAPItemDictionary.TryGetIAPItem(bundleType, out bundleItem))
						{
							if (IAP.IAP.HasPurchasedItem(bundleItem.ID))
							{
								isBought = true;
								break;
							}
						}
					}
				}
			}
			return isBought;
		}

		public bool AreAllItemsPurchased()
		{
			if (!allItemsPurchased)
			{
				// Bundles are skipped because their contents are checked individually, and the
				// first unowned item ends the scan.
				if (iapEnabled)
				{
					bool result = true;

					IAPItem[] items;
					if (IAPItemDictionary.TryGetIAPItems(LinkerGameGlobalManager.GameName, out items))
					{
						for (int i = 0; i < items.Length; i++)
						{
							if (!items[i].IsBunlde && !IsItemBought(items[i].Type))
							{
								result = false;
								break;
							}
						}
					}

					// If the game's item table cannot be found, result stays true. Only true is
					// cached; a false result is recomputed on the next call.
					allItemsPurchased = result;
				}
				else { allItemsPurchased = true; }
			}

			return allItemsPurchased;
		}
	}
}
