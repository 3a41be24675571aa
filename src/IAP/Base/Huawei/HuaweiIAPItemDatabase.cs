/*
 * Root object for the SDK's item JSON. JsonUtility fills the private list from an "iapItems" key
 * because of SerializeField.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DRATEREX.IAP.Base.Huawei
{
    [Serializable]
    public class HuaweiIAPItemDatabase
    {
        [SerializeField]
        private List<HuaweiIAPItem> iapItems;

        public List<HuaweiIAPItem> IAPItems
        {
            get
            {
                return iapItems;
            }
        }
    }
}
