// J4: the in-app store module started as DPBase starts it, with its catalogue from the backend's
// iapData, the Google Play billing stand-in answering unpaid, and one test-marked paid product.
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using DRATEREX.Base.EventAggregator;
using DRATEREX.IAP;
using DRATEREX.IAP.Base;
using DRATEREX.IAP.Overlay.Unity;
using TownHost;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;
using IAPModule = DRATEREX.IAP.IAP;

namespace TownTests.IAP
{
    [Collection("Engine")]
    public class IAPStoreTests
    {
        private static readonly string Catalogue = "{\"BackendVersion\":1,\"ABTestingID\":\"None\",\"ExclamationPointDisplayed\":false," +
            "\"BackgroundColor\":{\"r\":255,\"g\":255,\"b\":255,\"a\":255},\"BackendItemDatas\":[" +
            Item("town.pets", "$3.99", 2) + "," + Item("town.mall", "$2.99", 1) + "]}";

        private static string Item(string id, string price, int placement)
        {
            return "{\"ID\":\"" + id + "\",\"ItemType\":\"NonConsumable\",\"Price\":\"" + price + "\",\"IsBought\":false," +
                "\"BundleIncludedItems\":[],\"AccessPointConfigs\":[{\"ID\":\"mainscene_cart\",\"Placement\":" + placement +
                ",\"ItemSize\":\"Small\",\"Title\":{\"Text\":\"" + id + "\"},\"Description\":{\"Text\":\"\"}," +
                "\"BuyButtonData\":{\"LabelData\":{\"Text\":\"\"}},\"ImagePath\":\"http://127.0.0.1:9/" + id + ".png\"," +
                "\"VideoPath\":\"\",\"Sticker\":{\"IsEnable\":false,\"LabelData\":{\"Text\":\"\"}}}]}";
        }

        private class Listener : IIAPListener
        {
            public bool SetupCompleted;
            public readonly List<string> Bought = new List<string>();

            public void DoSetupCompleted() { SetupCompleted = true; }
            public void DoToggleStoreUI(bool isOpen) { }
            public void DoItemBought(string id) { Bought.Add(id); }
            public void DoItemsRestored(List<string> ids) { }
        }

        /// <summary>The module keeps its started state in statics; a test starts it afresh.</summary>
        private static void ForgetStartedModule()
        {
            typeof(IAPModule).GetField("_iapInputProcessor", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
            typeof(IAPModuleProxy).GetField("_iapInitialized", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, false);
        }

        private static void ServeCatalogue(string moduleKey)
        {
            if (moduleKey == IAPModule.KeyName)
            {
                DPBaseEventAggregator.GetEvent<OnIAPReceiveDataEvent>().Publish(Catalogue);
            }
        }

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
                DPBaseEventAggregator.GetEvent<OnModuleInitializedEvent>().Subscribe(ServeCatalogue);
                try
                {
                    new IAPModuleProxy().LoadAndInitializeModule();
                    Assert.True(Engine.RunUntil(() => listener.SetupCompleted, 20f), string.Join("\n", world.Log));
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
                    Assert.True(Engine.RunUntil(() => listener.Bought.Contains("town.pets"), 5f));
                    Assert.True(IAPModule.HasPurchasedItem("town.pets"));
                    Assert.True(new StorageIO().Load().IsItemPurchased("town.pets"));
                    Assert.False(new StorageIO().Load().IsItemPurchased("town.mall"));

                    IAPModule.HideStoreUI();
                    Assert.False(store.OnScreen);
                }
                finally
                {
                    DPBaseEventAggregator.GetEvent<OnModuleInitializedEvent>().Unsubscribe(ServeCatalogue);
                }
            }
        }
    }
}
