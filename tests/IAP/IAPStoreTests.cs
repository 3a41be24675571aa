// J4: the in-app store module started as DPBase starts it, with its catalogue from the backend's
// iapData, the Google Play billing stand-in answering unpaid, and one test-marked paid product.
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using DRATEREX.IAP;
using DRATEREX.IAP.Base;
using DRATEREX.IAP.Overlay.Unity;
using TownHost;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;
using IAPModule = DRATEREX.IAP.IAP;
using static TownTests.IAP.IAPTestKit;

namespace TownTests.IAP
{
    [Collection("Engine")]
    public class IAPStoreTests
    {
        [Fact]
        public void StoreListsCatalogueRefusesUnpaidPurchaseAndKeepsPaidOne()
        {
            using (World world = new World())
            {
                ForgetStartedModule();
                StandardPurchasingModule.TestReset();
                IAPOverlayScene.Register();
                var listener = new Listener();
                IAPModule.Listener = listener;
                ServeCatalogue();
                new IAPModuleProxy().LoadAndInitializeModule();
                // Wall-clock waits: the module reads and writes its cache and purchases on pool threads.
                Assert.True(Tests.Base.BaseTestSupport.RunUntil(() => listener.SetupCompleted), string.Join("\n", world.Log));
                Assert.False(IAPModule.HasPurchasedItem("town.pets"));

                // The store opens at the access point with the tiles sorted by placement.
                IAPModule.ShowStoreUI("mainscene_cart");
                UnityStoreUI store = Object.FindObjectOfType<UnityStoreUI>();
                Assert.True(store.OnScreen);
                Assert.Equal(new[] { "town.mall", "town.pets" }, store.StoreItemsPool.InUse().Select(i => i.ID).ToArray());

                // The billing stand-in answers unpaid: the error popup shows, nothing is owned.
                IAPModule.PurchaseItem("town.pets");
                Assert.True(Engine.RunUntil(() => DPGenericMessagePopUp.IsActiveAndVisible, 5f));
                Assert.Empty(listener.Bought);
                Assert.False(IAPModule.HasPurchasedItem("town.pets"));
                DPGenericMessagePopUp.Close();

                // Only the test's own call marks the product paid.
                StandardPurchasingModule.TestMarkPaid("town.pets");
                IAPModule.PurchaseItem("town.pets");
                Assert.True(Tests.Base.BaseTestSupport.RunUntil(() => listener.Bought.Contains("town.pets")));
                Assert.True(IAPModule.HasPurchasedItem("town.pets"));
                Assert.True(new StorageIO().Load().IsItemPurchased("town.pets"));
                Assert.False(new StorageIO().Load().IsItemPurchased("town.mall"));

                IAPModule.HideStoreUI();
                Assert.False(store.OnScreen);
            }
        }
    }
}
