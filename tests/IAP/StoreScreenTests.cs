// J4 on screen: the store overlay's list, buy button, the parents lock's digits and the close button are
// reached by screen points through the overlay's EventSystem, as the host's input lines reach them.
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using DPParentsLock;
using DRATEREX.Base.EventAggregator;
using DRATEREX.IAP;
using DRATEREX.IAP.Overlay.Unity;
using TownHost;
using TownTests.Modules;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Purchasing;
using Xunit;
using IAPModule = DRATEREX.IAP.IAP;

namespace TownTests.IAP
{
    [Collection("Engine")]
    public class StoreScreenTests
    {
        private static readonly string Catalogue = "{\"BackendVersion\":1,\"ABTestingID\":\"None\",\"ExclamationPointDisplayed\":false," +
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

        private class Listener : IIAPListener
        {
            public bool SetupCompleted;
            public readonly List<bool> Toggles = new List<bool>();
            public readonly List<string> Bought = new List<string>();

            public void DoSetupCompleted() { SetupCompleted = true; }
            public void DoToggleStoreUI(bool isOpen) { Toggles.Add(isOpen); }
            public void DoItemBought(string id) { Bought.Add(id); }
            public void DoItemsRestored(List<string> ids) { }
        }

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

        /// <summary>A tap at a screen point, as the host's touch / wait / release lines give it.</summary>
        private static void Tap(Vector2 point)
        {
            Input.SimulateTouch(point);
            Engine.RunFor(0.1f);
            Input.SimulateRelease();
            Engine.RunFor(0.1f);
        }

        [Fact]
        public void StoreListBuyDigitsAndCloseAreReachedByScreenPoints()
        {
            using (World world = new World())
            {
                ForgetStartedModule();
                StandardPurchasingModule.TestReset();
                Listener listener = new Listener();
                IAPModule.Listener = listener;
                DPBaseEventAggregator.GetEvent<OnModuleInitializedEvent>().Subscribe(ServeCatalogue);
                try
                {
                    new IAPModuleProxy().LoadAndInitializeModule();
                    Assert.True(Engine.RunUntil(() => listener.SetupCompleted, 20f), string.Join("\n", world.Log));

                    // Loaded but not shown, the store takes no touches (they go to the game).
                    Assert.Null(EventSystem.current.RaycastTop(IAPOverlayScene.BuyButtonPoint(0)));
                    Assert.Null(EventSystem.current.RaycastTop(IAPOverlayScene.CloseButtonPoint));

                    // The list: the items sit side by side in placement order.
                    IAPModule.ShowStoreUI("mainscene_cart");
                    Engine.Frame();
                    UnityStoreUI store = Object.FindObjectOfType<UnityStoreUI>();
                    Assert.True(store.OnScreen);
                    Assert.Equal(new[] { "town.mall", "town.pets" }, store.StoreItemsPool.InUse().Select(i => i.ID).ToArray());
                    UnityUIItem second = (UnityUIItem)store.StoreItemsPool.InUse().ElementAt(1);
                    GameObject hit = EventSystem.current.RaycastTop(IAPOverlayScene.BuyButtonPoint(1));
                    Assert.NotNull(hit);
                    Assert.True(hit.transform.IsChildOf(((UnityButton)second.BuyButton).transform), hit.name);

                    // A tap on the second buy button opens the parents lock; a wrong answer asks again, the
                    // right one (read from the question) goes to the billing stand-in, which answers unpaid.
                    Tap(IAPOverlayScene.BuyButtonPoint(1));
                    Assert.True(world.Logged("Clicked on Buy Button for item : town.pets"));
                    Assert.True(DPParentsLockManager.IsActiveAndVisible);
                    int[] answer = ParentsLockDriver.ParentsLockAnswer(ParentsLockDriver.FindParentsLock());
                    foreach (int digit in answer)
                    {
                        Tap(IAPOverlayScene.DigitPoint((digit + 1) % 10));
                    }
                    Assert.True(world.Logged("Wrong answer, asking again."));
                    answer = ParentsLockDriver.ParentsLockAnswer(ParentsLockDriver.FindParentsLock());
                    foreach (int digit in answer)
                    {
                        Tap(IAPOverlayScene.DigitPoint(digit));
                    }
                    Assert.True(world.Logged("Right answer."));
                    Assert.True(Engine.RunUntil(() => DPGenericMessagePopUp.IsActiveAndVisible, 5f));
                    Assert.Empty(listener.Bought);
                    Assert.False(IAPModule.HasPurchasedItem("town.pets"));
                    DPGenericMessagePopUp.Close();

                    // The parents lock's close button refuses: nothing reaches the billing stand-in.
                    Engine.RunFor(2f);
                    Tap(IAPOverlayScene.BuyButtonPoint(0));
                    Assert.True(DPParentsLockManager.IsActiveAndVisible);
                    Tap(IAPOverlayScene.ParentsLockCloseButtonPoint);
                    Assert.False(DPParentsLockManager.IsActiveAndVisible);
                    Assert.False(IAPModule.HasPurchasedItem("town.mall"));

                    // The store's close button.
                    Engine.RunFor(2f);
                    Tap(IAPOverlayScene.CloseButtonPoint);
                    Assert.False(store.OnScreen);
                    Assert.Equal(false, listener.Toggles.LastOrDefault());
                }
                finally
                {
                    DPBaseEventAggregator.GetEvent<OnModuleInitializedEvent>().Unsubscribe(ServeCatalogue);
                    IAPModule.Listener = null;
                    ForgetStartedModule();
                }
            }
        }
    }
}
