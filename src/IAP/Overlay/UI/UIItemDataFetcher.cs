/*
 * Builds the store's item list for one access point. It keeps the backend items that have a config
 * for that access point and sorts them by that config's Placement. It then recycles the pool,
 * pulls one UI item per entry, fills each one and shows it. It returns the sorted data so the
 * caller's indexes line up with the pooled UI items. Any exception is logged and rethrown as
 * DataFetchingException, and some UI items may already be filled when that happens.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DRATEREX.IAP.Overlay.Data;

namespace DRATEREX.IAP.Overlay.UI
{
    public static class UIItemDataFetcher
    {
        public static List<BackendItemData> FetchData(IAPBackendData iapBackendData, IStoreUI ui, string accessPoint, Action<IUIItem> buy, Action<IUIItem, string> playVideo)
        {
            var itemsData = new List<BackendItemData>();
            
            try
            {
                ui.BackgroundColor = iapBackendData.BackgroundColor;

                itemsData = GetItemsToConsider(iapBackendData.BackendItemDatas, accessPoint);
                SortIAPItemsBasedOnPlacement(itemsData, accessPoint);

                var items = SpawnItemsFromData(itemsData, ui, accessPoint);
                
                // Index i pairs data with a UI item, because SpawnItemsFromData pulls exactly one
                // item per entry, in the same order.
                for (var i = 0; i < itemsData.Count; i++)
                {
                    FetchDataInUIItem(itemsData[i], accessPoint, buy, playVideo, items[i]);
                    items[i].SetBackgroundColorReference(iapBackendData.BackgroundColor);
                    items[i].Show();
                }
            }
            catch (System.Exception e)
            {
                Logger.Log("An error happened when trying to fetch IAP data in one of the ui item. \n" + e.Message + "\n" + e.StackTrace);
                throw new Exceptions.DataFetchingException();
            }

            return itemsData;
        }

        private static List<BackendItemData> GetItemsToConsider(IEnumerable<BackendItemData> itemsData, string accessPointConfig)
        {
            // Items with no config for this access point are dropped. For example, 5 items with 3
            // configured leave 3.
            return (from item in itemsData where item.GetAccessPointConfig(accessPointConfig) != null select item).ToList();
        }

        private static void SortIAPItemsBasedOnPlacement(List<BackendItemData> iapItems, string accessPointId)
        {
            // List.Sort is not stable, so items with equal placement may appear in any order.
            iapItems.Sort((itemA, itemB) => IAPItemsPlacementSortingMethod(itemA, itemB, accessPointId));
        }

        private static List<IUIItem> SpawnItemsFromData(IEnumerable<BackendItemData> itemsData, IStoreUI ui, string accessPoint)
        {
            var uiItems = new List<IUIItem>();

            // Recycling first makes the pool hand out items again starting from its first one.
            ui.StoreItemsPool.RecycleAll();
            var itemsDataArray = itemsData.ToArray();
            for (var i = 0; i < itemsDataArray.Length; i++)
            {
                var item = ui.StoreItemsPool.PullOut();
                uiItems.Add(item);
            }
            return uiItems;
        }

        public static void FetchDataInUIItem(BackendItemData data, string accessPointID, Action<IUIItem> buy, Action<IUIItem, string> playVideo, IUIItem item)
        {
            var accessPointConfig = data.GetAccessPointConfig(accessPointID);
            
            item.ID = data.ID;
            // The lambda captures this UI item, so each buy button passes its own item to the
            // callback.
            item.BuyButton.Click = () => buy(item);
            item.BuyButton.ButtonData = new ButtonData()
            {
                BackgroundColor = accessPointConfig.BuyButtonData.BackgroundColor,
                LabelData = new LabelData()
                {
                    Text = !String.IsNullOrEmpty(data.Price) ? data.Price : "$0.00",
                    TextColor = accessPointConfig.BuyButtonData.LabelData.TextColor
                }
            };
            item.Description.LabelData = accessPointConfig.Description;
            item.Title.LabelData = accessPointConfig.Title;
            item.Image.ImageURL = accessPointConfig.ImagePath;
            item.Sticker.StickerData = accessPointConfig.Sticker;
            // SynchronizeUI recomputes this from IsBought as well.
            item.GreyedOut = data.IsBought;
        }

        #region Sorting methods
        private static int IAPItemsPlacementSortingMethod(BackendItemData itemA, BackendItemData itemB, string accessPoint)
        {
            var itemAData = itemA.GetAccessPointConfig(accessPoint);
            var itemBData = itemB.GetAccessPointConfig(accessPoint);
            
            // Sorts ascending, so placement 1 comes before placement 3.
            return itemAData.Placement.CompareTo(itemBData.Placement);
        }
        #endregion
    }
}
