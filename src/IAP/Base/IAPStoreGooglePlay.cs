/*
 * Runs Unity IAP against Google Play with receipt checks and a two-pass purchase reset.
 * ResetPurchases stores a PlayerPrefs flag. The next builder configuration reads and clears that
 * flag, wipes the transaction log and registers every initial product as consumable. When that
 * pass initializes, OnInitialized rebuilds the normal builder and initializes again, so only the
 * second pass reaches the base handler.
 */
using System.Collections.Generic;
using DPParentsLock;
using DRATEREX.IAP.Analytics;
using DRATEREX.Deploy.Runtime;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.Purchasing.Security;

namespace DRATEREX.IAP.Base
{
    public class IAPStoreGooglePlay: IAPStoreUnity
    {
        private const string ResetPurchasesKey = "ResetPurchases";
        /// <summary>
        /// True only between a ConfigureBuilder that found the stored flag and the first
        /// OnInitialized that follows it.
        /// </summary>
        private bool resetPurchases;
        
        public override void Setup(List<IAPVendorData> itemsSold)
        {
            _validator = new CrossPlatformValidator(GooglePlayTangle.Data(), AppleTangle.Data(), Application.identifier);
            base.Setup(itemsSold);
        }

        protected override void SetPurchasingModule()
        {
            _purchasingModule = StandardPurchasingModule.Instance(AppStore.GooglePlay);
        }

        protected override void ConfigureBuilder()
        {
            CheckIfBuilderProductsShouldReset();
            
            ConfigureBuilderForGoogle();

            if(resetPurchases)
            {
                IAPBaseLogger.Log(GetType().Name + " Will Reset purchases.");
                // The stored flag is cleared before the reset runs, so a later start does not
                // repeat it.
                PlayerPrefs.SetInt(ResetPurchasesKey, 0);
                UnityPurchasing.ClearTransactionLog();

                for(int i = 0; i < _initialVendorDatas.Count; i++)
                {
                    IAPVendorData item = _initialVendorDatas[i];
                    // For this pass every product is registered as consumable, whatever its real
                    // type.
                    _builder.AddProduct(item.ID, ProductType.Consumable);
                }
            }
            else
            {
                AddItemsToBuilder();
            }

            
        }

        void CheckIfBuilderProductsShouldReset()
        {
            // A missing key reads as 0, so no reset happens unless ResetPurchases stored 1.
            resetPurchases = PlayerPrefs.GetInt(ResetPurchasesKey, 0) == 1 ? true : false;
        }

        void ConfigureBuilderForGoogle()
        {
            string public64bKey = GetPublicLVLKey();
            // The public key comes from the build data, and both the reset pass and the normal
            // pass set it.
            _builder.Configure<IGooglePlayConfiguration>().SetPublicKey(public64bKey);
        }

        public override void OnInitialized(IStoreController controller, IExtensionProvider extensions)
        {
            if(resetPurchases)
            {   
                IAPBaseLogger.Log(GetType().Name + " Reset purchases complete.");
                resetPurchases = false;

                // A fresh builder keeps the consumable registrations of the reset pass from
                // carrying over. Initialize then calls back into this method with the flag already
                // false.
                _builder = ConfigurationBuilder.Instance(_purchasingModule);
                ConfigureBuilderForGoogle();
                AddItemsToBuilder();
                UnityPurchasing.Initialize(this, _builder);
            }
            else
            {
                base.OnInitialized(controller, extensions);
            }
        }

        protected override bool ValidateReceipt(string productID, string receipt)
        {
            bool hasID = false;

            try
            {
                // Validate parses the receipt, and the result is true only if one of its entries
                // has the requested product ID. An IAPSecurityException is logged and yields
                // false.
                var result = _validator.Validate(receipt);
                foreach (IPurchaseReceipt productReceipt in result)
                {
                    if (productReceipt.productID == productID)
                    {
                        IAPBaseLogger.Log("ValidateReceipt found ID for: " + productReceipt.productID);
                        hasID = true;
                        break;
                    }
                }
            }
            catch (IAPSecurityException reason)
            {
                IAPBaseLogger.Log("Invalid receipt: " + reason);
            }

            return hasID;
        }

        public override void ResetPurchases()
        {
            // The flag is stored before the base call, so it is set when the builder is next
            // configured.
            PlayerPrefs.SetInt(ResetPurchasesKey, 1);
            base.ResetPurchases();
        }

        static string GetPublicLVLKey()
        {
            var buildData = BuildChecker.GetData();
            return buildData.GoogleLVLKey;
        }

    }
}
