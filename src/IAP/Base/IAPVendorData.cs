/*
 * Serializable record of one store product: name, price, product type, ID, bought flag and
 * receipt. The product type is stored as the string form of ProductType. The int constructor casts
 * to ProductType before converting. GetProductType parses the string back and falls back to
 * Consumable. SetItemBought changes the flag only for NonConsumable items.
 */
using System;
using UnityEngine;
using UnityEngine.Purchasing;

namespace DRATEREX.IAP.Base
{
    [Serializable]
    public class IAPVendorData
    {
        [SerializeField] private string _itemName;
        [SerializeField] private string _itemPrice;
        [SerializeField] private string _typeOfProduct;
        [SerializeField] private string _id;
        [SerializeField] private bool _isBought;
        [SerializeField] private string _receipt;

        public IAPVendorData(string itemName, string itemPrice, ProductType productType, string id)
        {
            _itemName = itemName;
            _itemPrice = itemPrice;
            _typeOfProduct = productType.ToString();
            _id = id;
        }

        /// <summary>
        /// An int with no named ProductType member is stored as its digits, e.g. 7 gives "7".
        /// Enum.Parse accepts numeric strings, so GetProductType then returns (ProductType)7 rather
        /// than Consumable.
        /// </summary>
        public IAPVendorData(string itemName, string itemPrice, int productTypeId, string id)
        {
            _itemName = itemName;
            _itemPrice = itemPrice;
            _typeOfProduct = ((ProductType)productTypeId).ToString();
            _id = id;
        }

        #region Getters
        public string ItemName
        {
            get { return _itemName; }
        }

        public string ItemPrice
        {
            get { return _itemPrice; }
        }

        public string TypeOfProduct
        {
            get { return _typeOfProduct; }
        }

        public string ID
        {
            get { return _id;  }
        }

        public bool IsBought
        {
            get { return _isBought; }
        }

        public string Receipt
        {
            get { return _receipt; }
        }
        #endregion

        #region Setters
        /// <summary>
        /// For any type other than NonConsumable, both true and false are ignored and the flag
        /// keeps its previous value.
        /// </summary>
        public void SetItemBought(bool bought)
        {
            var type = GetProductType();

            if (type == ProductType.NonConsumable)
            {
                _isBought = bought;
            }
        }

        public void SetReceipt(string receipt)
        {
            _receipt = receipt;
        }
        #endregion

        /// <summary>
        /// A null or unrecognised type string makes Enum.Parse throw. The exception is swallowed
        /// and Consumable is returned, e.g. "Bogus" yields Consumable.
        /// </summary>
        public ProductType GetProductType()
        {
            var productType = ProductType.Consumable;

            try
            {
                productType = (ProductType) Enum.Parse(typeof (ProductType), _typeOfProduct);
            }
            catch (Exception)
            {
                // ignored
            }

            return productType;
        }
    }
}
