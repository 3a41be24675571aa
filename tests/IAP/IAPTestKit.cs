// IAP tests: the backend catalogue DPBase serves them, the game's listener they register, and the module started afresh.
using System.Collections.Generic;
using System.Reflection;
using DRATEREX.Base;
using DRATEREX.IAP;
using DRATEREX.IAP.Overlay.Unity;
using IAPModule = DRATEREX.IAP.IAP;

namespace TownTests.IAP
{
    public static class IAPTestKit
    {
        /// <summary>Two products sold at the main scene's cart, the mall placed before the pets.</summary>
        public static readonly string Catalogue = "{\"BackendVersion\":1,\"ABTestingID\":\"None\",\"ExclamationPointDisplayed\":false," +
            "\"BackgroundColor\":{\"r\":255,\"g\":255,\"b\":255,\"a\":255},\"BackendItemDatas\":[" +
            Item("town.pets", "$3.99", 2) + "," + Item("town.mall", "$2.99", 1) + "]}";

        private static string Item(string id, string price, int placement)
        {
            return "{\"ID\":\"" + id + "\",\"ItemType\":\"NonConsumable\",\"Price\":\"" + price + "\",\"IsBought\":false," +
                "\"BundleIncludedItems\":[],\"AccessPointConfigs\":[{\"ID\":\"mainscene_cart\",\"Placement\":" + placement +
                ",\"ItemSize\":\"Small\",\"Title\":{\"Text\":\"" + id + "\"},\"Description\":{\"Text\":\"\"}," +
                "\"BuyButtonData\":{\"LabelData\":{\"Text\":\"Buy\"}},\"ImagePath\":\"http://127.0.0.1:9/" + id + ".png\"," +
                "\"VideoPath\":\"\",\"Sticker\":{\"IsEnable\":false,\"LabelData\":{\"Text\":\"\"}}}]}";
        }

        /// <summary>The game's side of the store: what the module told it.</summary>
        public class Listener : IIAPListener
        {
            public bool SetupCompleted;
            public readonly List<bool> Toggles = new List<bool>();
            public readonly List<string> Bought = new List<string>();
            public List<string> Restored;

            public void DoSetupCompleted() { SetupCompleted = true; }
            public void DoToggleStoreUI(bool isOpen) { Toggles.Add(isOpen); }
            public void DoItemBought(string id) { Bought.Add(id); }
            public void DoItemsRestored(List<string> ids) { Restored = ids; }
        }

        /// <summary>The module keeps its started state in statics; a test starts it afresh.</summary>
        public static void ForgetStartedModule()
        {
            typeof(IAPModule).GetField("_iapInputProcessor", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
            typeof(IAPModuleProxy).GetField("_iapInitialized", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, false);
        }

        /// <summary>
        /// DPBase takes the catalogue as the backend's answer (its iapData section), as after its fetch; it hands the
        /// section to the module when the module announces itself.
        /// </summary>
        public static void ServeCatalogue(string catalogue = null)
        {
            typeof(DPBase).GetMethod("HandleOnDataFetchComplete", BindingFlags.NonPublic | BindingFlags.Static)
                .Invoke(null, new object[] { "{\"iapData\":" + (catalogue ?? Catalogue) + "}" });
        }
    }
}
