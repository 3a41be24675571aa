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
using static TownTests.IAP.IAPTestKit;

namespace TownTests.IAP
{
    [Collection("Engine")]
    public class StoreScreenTests
    {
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
                ServeCatalogue();
                try
                {
                    new IAPModuleProxy().LoadAndInitializeModule();
                    Assert.True(Tests.Base.BaseTestSupport.RunUntil(() => listener.SetupCompleted), string.Join("\n", world.Log));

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
                    IAPModule.Listener = null;
                    ForgetStartedModule();
                }
            }
        }
    }
}
