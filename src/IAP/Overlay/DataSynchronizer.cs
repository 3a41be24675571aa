/*
 * Merges vendor-side item data into backend item data and recomputes which bundles are
 * unavailable. SynchronizeData resets each item's bought flag and copies the bought state, plus
 * the price when asked, from vendor entries with the same ID. It then builds an ItemNodeTree that
 * spreads bundle purchases to their contents and collects unavailable IDs into a shared static
 * list.
 */
using System.Collections.Generic;
using DRATEREX.IAP.Base;
using DRATEREX.IAP.Overlay.Data;

namespace DRATEREX.IAP.Overlay
{
	public static class DataSynchronizer
	{
		/// <summary>
		/// Replaced rather than cleared on each sync, so a caller holding the old list keeps the
		/// old contents.
		/// </summary>
		private static List<string> unavailableItemsList = new List<string>();

		public static List<string> UnavailableItemsList
		{
			get { return unavailableItemsList; }
		}

		public static void SynchronizeDataWithCachedPrice(List<IAPVendorData> vendorDatas, IAPBackendData backendData)
		{
			IAP.Logger.Log("<color=yellow>Synchronize data from IAP Base with cached data.</color>");
			SynchronizeData(true, vendorDatas, backendData);
		}

		public static void SynchronizeData(bool useCachedPrice, List<IAPVendorData> vendorDatas, IAPBackendData backendData)
		{
			// Null vendor data leaves the backend data and the unavailable list unchanged.
			if (vendorDatas == null)
			{
				// Cannot synchronize data with empty vendor datas
				return;
			}

			foreach (var itemData in backendData.BackendItemDatas)
			{
				// Reset first, so an item with no matching vendor entry ends up counted as not
				// bought.
				itemData.IsBought = false;

				foreach (var vendorData in vendorDatas)
				{
					// If several vendor entries share an ID, the last one's values win.
					if (vendorData.ID == itemData.ID)
					{
						if (useCachedPrice)
						{
							itemData.Price = vendorData.ItemPrice;
						}

						itemData.IsBought = vendorData.IsBought;
					}
				}
			}

			ItemNodeTree tree = new ItemNodeTree(backendData.BackendItemDatas);
			tree.Process();
			unavailableItemsList = tree.UnavailableItems;
		}

		public static IAPVendorData[] ConvertBackendDataToVendorData(IAPBackendData backendData)
		{
			var backendItemDatas = backendData.BackendItemDatas;
			IAPVendorData[] vendorDatas = new IAPVendorData[backendItemDatas.Length];

			for (int index = 0; index < backendItemDatas.Length; index++)
			{
				var itemData = backendItemDatas[index];
				// The vendor title is the first access point's title text, or the item ID when the
				// item has no configs.
				var text = itemData.AccessPointConfigs.Length > 0 ? itemData.AccessPointConfigs[0].Title.Text : itemData.ID;
				var vendorData = new IAPVendorData(text, itemData.Price, (int) itemData.GetItemType(), itemData.ID);
				vendorDatas[index] = vendorData;
			}

			return vendorDatas;
		}

		public static bool CheckDataIntegrity(IAPBackendData data, out string errors)
		{
			errors = string.Empty;
			var isDataValid = true;
			
			foreach (var backendItemData in data.BackendItemDatas)
			{
				foreach (var accessPointConfig in backendItemData.AccessPointConfigs)
				{
					if (string.IsNullOrEmpty(accessPointConfig.ImagePath))
					{
						errors += $"Image of {backendItemData.ID} is missing in access point {accessPointConfig.ID}";
						isDataValid = false;
						// Only the first missing image per item is reported, and the messages are
						// joined directly with no separator.
						break;
					}
				}
			}

			return isDataValid;
		}
	}
}
