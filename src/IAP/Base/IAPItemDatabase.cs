/*
 * Serializable store of vendor items plus a list of hidden item IDs, stamped with a version from
 * DataUpdater when it is created. Getters hand out copies of the lists, while the update methods
 * replace the lists by reference.
 */
using System;
using System.Collections.Generic;
using JetBrains.Annotations;
using UnityEngine;

namespace DRATEREX.IAP.Base
{
    [Serializable]
    public class IAPItemDatabase
    {
        /// <summary>
        /// Set from DataUpdater.GetLastVersion at construction and serialized along with the lists.
        /// </summary>
        [SerializeField] [UsedImplicitly] private int _version = DataUpdater.GetLastVersion();
        [SerializeField] private List<IAPVendorData> _items = new List<IAPVendorData>();
        [SerializeField] private List<string> _hiddenItemIDs = new List<string>();

        #region Public Methods
        /// <summary>
        /// If an item with the same ID already exists, the new one is ignored and the first is
        /// kept. UpdateIAPVendorDataList does no such check.
        /// </summary>
        public void AddItem(IAPVendorData newItem)
        {
            var item = _items.Find(e => e.ID == newItem.ID);

            if (item != null)
            {
                return;
            }

            _items.Add(newItem);
        }

        public void UpdateIAPVendorDataList(List<IAPVendorData> items)
        {
            _items = items;
        }

        public void UpdateHiddenItemIDsList(List<string> ids)
        {
            _hiddenItemIDs = ids;
        }

        public List<string> GetHiddenItemIDs()
        {
            return new List<string>(_hiddenItemIDs);
        }

        public List<IAPVendorData> GetItems()
        {
            return new List<IAPVendorData>(_items);
        }

        public IAPVendorData GetItemDataFromId(string itemId)
        {
            var itemData = _items.Find(e => e.ID == itemId);
            return itemData;
        }

        /// <summary>
        /// An unknown ID logs an error and returns false.
        /// </summary>
        public bool IsItemPurchased(string itemID)
        {
            var isPurchased = false;
            var itemData = GetItemDataFromId(itemID);

            if (itemData == null)
            {
                IAPBaseLogger.Log("Error: Could not find " + itemID + " in IsItemBought().");
            }
            else
            {
                isPurchased = itemData.IsBought;
            }
            
            return isPurchased;
        }
        #endregion
    }
}
