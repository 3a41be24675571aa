// Tests: J22 locked content, an IAPLockArea keeps its area locked while the product is not bought, a tap on the
// lock opens the store at its access point, and once a test marks the product paid and buys it the area unlocks;
// and the host's Street1 entered from the start scene with the module set up from the backend stand-in: its
// locks stay locked, open the store by screen points, and a purchase through the parents lock ends unpaid.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Backend;
using DPParentsLock;
using DRATEREX.IAP;
using DRATEREX.IAP.Overlay.Unity;
using DRATEREX.Town.Core;
using TownHost;
using TownHost.Town;
using TownTests.Modules;
using UnityEditor.Events;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;
using ZenvoRix;
using IAPModule = DRATEREX.IAP.IAP;

namespace TownTests
{
    [Collection("Engine")]
    public class LockedContentTests
    {
        private const string ParkId = TownPrefabs.ParkId;

        private static readonly string Catalogue = "{\"BackendVersion\":1,\"ABTestingID\":\"None\",\"ExclamationPointDisplayed\":false," +
            "\"BackgroundColor\":{\"r\":255,\"g\":255,\"b\":255,\"a\":255},\"BackendItemDatas\":[" +
            "{\"ID\":\"" + ParkId + "\",\"ItemType\":\"NonConsumable\",\"Price\":\"$1.99\",\"IsBought\":false," +
            "\"BundleIncludedItems\":[],\"AccessPointConfigs\":[{\"ID\":\"Start\",\"Placement\":1," +
            "\"ItemSize\":\"Small\",\"Title\":{\"Text\":\"Park\"},\"Description\":{\"Text\":\"\"}," +
            "\"BuyButtonData\":{\"LabelData\":{\"Text\":\"\"}},\"ImagePath\":\"http://127.0.0.1:9/park.png\"," +
            "\"VideoPath\":\"\",\"Sticker\":{\"IsEnable\":false,\"LabelData\":{\"Text\":\"\"}}}]}]}";

        private class SetupListener : IIAPListener
        {
            public bool SetupCompleted;
            public void DoSetupCompleted() { SetupCompleted = true; }
            public void DoToggleStoreUI(bool isOpen) { }
            public void DoItemBought(string id) { }
            public void DoItemsRestored(List<string> ids) { }
        }

        private static void ForgetStartedModule()
        {
            typeof(IAPModule).GetField("_iapInputProcessor", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
            typeof(IAPModuleProxy).GetField("_iapInitialized", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, false);
        }

        /// <summary>The Resources item table: the host's Street items (the park among them).</summary>
        private static void RegisterItemDictionary()
        {
            Resources.Register("IAP/IAPItemDictionary", TownPrefabs.BuildIAPItemDictionary());
        }

        /// <summary>A tap at a screen point, as the host's touch / wait 0.1 / release lines give it.</summary>
        private static void Tap(Vector2 point, float after = 0.5f)
        {
            Input.SimulateTouch(point);
            Engine.RunFor(0.1f);
            Input.SimulateRelease();
            Engine.RunFor(after);
        }

        [Fact]
        public void Street1LocksStayLockedOpenTheStoreAndAPurchaseEndsUnpaid()
        {
            ForgetStartedModule();
            StandardPurchasingModule.TestReset();
            BackendServer.Start();
            using (TownStartWorld town = new TownStartWorld())
            {
                try
                {
                    // From the start scene the framework sets the module up with the backend's catalogue.
                    TownStartWorld.PlayFromStart();
                    Assert.True(TownStartWorld.InScene(TownScenes.MainArea));
                    Assert.True(Engine.RunUntil(() => town.World.Logged("IAPInputProcessor IAPBaseSetupSucceeded"), 20f), string.Join("\n", town.World.Log));
                    Assert.False(town.World.Logged("can get IAPItemType table"));
                    Assert.True(IAPManager.Instance.IAPEnabled);

                    // Not bought: both locks keep their button and take touches, the park bench takes no items.
                    IAPLock parkLock = GameObject.Find("ParkLock").GetComponent<IAPLock>();
                    IAPLock doorLock = GameObject.Find("DoorLock").GetComponent<IAPLock>();
                    Assert.False(IAPManager.Instance.IsItemBought(IAPItemType.StreetPark));
                    Assert.False(IAPManager.Instance.IsItemBought(IAPItemType.StreetSchool));
                    Assert.True(parkLock.GetComponent<BoxCollider2D>().enabled);
                    Assert.True(doorLock.GetComponent<BoxCollider2D>().enabled);
                    Assert.Equal(ObjectState.InActive, GameObject.Find("ParkBench").GetComponent<ActionAreaAttach>().CurrentState);

                    // Pan to the floor's right end, where the locks are; a tap on the park lock opens the store.
                    Engine.RunFor(3f);
                    TownTestKit.DragScreen(new Vector2(1700f, 600f), new Vector2(200f, 600f), 0f);
                    TownTestKit.DragScreen(new Vector2(1700f, 600f), new Vector2(200f, 600f), 0f);
                    Vector2 parkPoint = TownEditor.ScreenPoint(Camera.main, CorePurposes.BenchLockPosition);
                    Assert.Equal(1380f, parkPoint.x, 0);
                    Assert.Equal(864f, parkPoint.y, 0);
                    Tap(parkPoint);
                    UnityStoreUI store = UnityEngine.Object.FindObjectOfType<UnityStoreUI>();
                    Assert.True(store.OnScreen);
                    Assert.True(town.World.Logged("Store opened at access point Start"));
                    Assert.True(IAPManager.Instance.IsIAPWindowToggled);
                    // The catalogue's items at the Start access point, in placement order: the street bundle, the supermarket,
                    // the park (this lock's own item) and the school.
                    Assert.Equal(new[] { TownPrefabs.Bundle01Id, TownPrefabs.SupermarketId, TownPrefabs.ParkId, TownPrefabs.SchoolId }, store.StoreItemsPool.InUse()
                        .Where(i => ((UnityUIItem)i).gameObject.activeSelf).Select(i => i.ID).ToArray());

                    // Buy the supermarket: the parents lock, answered right, hands on to the billing stand-in,
                    // which answers unpaid.
                    Tap(IAPOverlayScene.BuyButtonPoint(1));
                    Assert.True(town.World.Logged("Clicked on Buy Button for item : " + TownPrefabs.SupermarketId));
                    Assert.True(DPParentsLockManager.IsActiveAndVisible);
                    foreach (int digit in ParentsLockDriver.ParentsLockAnswer(ParentsLockDriver.FindParentsLock()))
                    {
                        Tap(IAPOverlayScene.DigitPoint(digit), 0.2f);
                    }
                    Assert.True(Engine.RunUntil(() => DPGenericMessagePopUp.IsActiveAndVisible, 5f));
                    Assert.True(town.World.Logged("Purchase failed with error : PaymentDeclined"));
                    Assert.False(IAPModule.HasPurchasedItem(TownPrefabs.SupermarketId));
                    Assert.False(IAPManager.Instance.IsItemBought(IAPItemType.StreetSupermarket));
                    DPGenericMessagePopUp.Close();

                    // The store's close button; the game takes touches again and the locks stay locked.
                    Engine.RunFor(2f);
                    Tap(IAPOverlayScene.CloseButtonPoint);
                    Assert.False(store.OnScreen);
                    Assert.False(IAPManager.Instance.IsIAPWindowToggled);
                    Assert.True(parkLock.GetComponent<BoxCollider2D>().enabled);

                    // The door lock opens the store too.
                    Tap(TownEditor.ScreenPoint(Camera.main, CorePurposes.DoorLockPosition));
                    Assert.True(store.OnScreen);
                    Assert.Contains(TownPrefabs.SchoolId, store.StoreItemsPool.InUse()
                        .Where(i => ((UnityUIItem)i).gameObject.activeSelf).Select(i => i.ID));
                    Tap(IAPOverlayScene.CloseButtonPoint);
                    Assert.False(store.OnScreen);
                }
                finally
                {
                    IAPModule.Listener = null;
                    ForgetStartedModule();
                }
            }
        }

        [Fact]
        public void LockedAreaOpensTheStoreOnTapAndUnlocksWhenBought()
        {
            using (CoreWorld world = new CoreWorld())
            {
                ForgetStartedModule();
                StandardPurchasingModule.TestReset();
                RegisterItemDictionary();
                SetupListener setup = new SetupListener();
                IAPModule.Listener = setup;
                TownTests.IAP.IAPTestKit.ServeCatalogue(Catalogue);
                try
                {
                    new IAPModuleProxy().LoadAndInitializeModule();
                    Assert.True(Engine.RunUntil(() => setup.SetupCompleted, 20f), string.Join("\n", world.World.Log));
                    TownGameSettings.DPBaseLaunched = true;
                    Assert.True(IAPManager.Instance.IAPEnabled);

                    // The park: a scene object with an area to put things on, behind a lock.
                    ActionAreaAttach parkArea = world.MakeArea<ActionAreaAttach>("ParkBench", new Vector2(4f, -2f), new Vector2(2f, 2f));
                    IAPLockArea parkLock = null;
                    GameObject button = null;
                    Engine.Build(() =>
                    {
                        SaveableObjectStatic parkObject = CorePurposes.Owner(null, "Park", "park-1", parkArea);
                        parkObject.Initialize();
                        // The lock's tap is wired to its button handler in the inspector.
                        parkLock = CorePurposes.Lock<IAPLockArea>(null, "ParkLock", new Vector3(-3f, 2f, 0f), IAPItemType.StreetPark, parkObject);
                        button = ((Transform)parkLock.Get("buttonTweenTransform")).gameObject;
                    });
                    parkLock.Initialize();
                    world.Scene.OnSceneInitialized();
                    Engine.Frame();

                    // Locked: the park takes no items, the lock's button shows and takes touches.
                    Assert.False(IAPManager.Instance.IsItemBought(IAPItemType.StreetPark));
                    Assert.Equal(ObjectState.InActive, parkArea.CurrentState);
                    Assert.True(button.activeSelf);
                    ItemDraggable ball = world.MakeItem<ItemDraggable>("Ball", new Vector2(-5f, -2f));
                    world.Drag(new Vector2(-5f, -2f), new Vector2(4f, -2f));
                    Assert.DoesNotContain(ball, parkArea.PossessedObjects);

                    // A tap on the lock opens the store at the lock's access point.
                    world.Tap(new Vector2(-3f, 2f));
                    UnityStoreUI store = null;
                    Assert.True(Engine.RunUntil(() => (store = UnityEngine.Object.FindObjectOfType<UnityStoreUI>()) != null && store.OnScreen, 5f));
                    Assert.Contains(ParkId, System.Linq.Enumerable.Select(store.StoreItemsPool.InUse(), i => i.ID));
                    Assert.True(IAPManager.Instance.IsIAPWindowToggled);

                    // Only the test's own call marks the product paid; bought, the store closes and the lock opens.
                    StandardPurchasingModule.TestMarkPaid(ParkId);
                    IAPModule.PurchaseItem(ParkId);
                    Assert.True(Engine.RunUntil(() => IAPManager.Instance.IsItemBought(IAPItemType.StreetPark), 5f));
                    IAPModule.HideStoreUI();
                    Engine.RunFor(2f);
                    Assert.False(IAPManager.Instance.IsIAPWindowToggled);
                    Assert.Equal(ObjectState.Active, parkArea.CurrentState);
                    Assert.False(button.activeSelf);
                    Assert.False(parkLock.GetComponent<BoxCollider2D>().enabled);

                    world.Drag(ball.transform.position, new Vector2(4f, -2f));
                    Assert.Contains(ball, parkArea.PossessedObjects);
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
