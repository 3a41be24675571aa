/*
 * Describes one product as the Huawei SDK reports it in JSON. The store takes Price, IsPurchased
 * and Receipt from it. PrintItemInfo builds a log line and adds the receipt on a new line only
 * when the item is purchased.
 */
using System;
using UnityEngine;

namespace DRATEREX.IAP.Base.Huawei
{
    [Serializable]
    public class HuaweiIAPItem
    {
        
        public string ID;
        public string Title;
        public string Description;
        public string Price;

        public bool IsPurchased;
        public string Receipt;

        public string PrintItemInfo()
        {
            string output = "ID : " + ID +
                            " Price : " + Price +
                            " IsPurchased : " + IsPurchased +
                            " Title : " + Title + 
                            " Description : " + Description;

            if(IsPurchased)
            {
                output += "\nReceipt : " + Receipt;
            }

            return output;
        }
    }
}
