// Tests: J22 locked content, an IAPLockArea keeps its area locked while the product is not bought, a tap on the
// lock opens the store at its access point, and once a test marks the product paid and buys it the area unlocks.
using System;
using System.Collections.Generic;
using System.Reflection;
using DRATEREX.Base.EventAggregator;
using DRATEREX.IAP;
using DRATEREX.IAP.Overlay.Unity;
using DRATEREX.Town.Core;
using TownHost;
using TownHost.Town;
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
        private const string ParkId = "town.street.park";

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

        private static void ServeCatalogue(string moduleKey)
        {
            if (moduleKey == IAPModule.KeyName)
            {
                DPBaseEventAggregator.GetEvent<OnIAPReceiveDataEvent>().Publish(Catalogue);
            }
        }

        /// <summary>The Resources item table: the Street's park sold as one product.</summary>
        private static void RegisterItemDictionary()
        {
            IAPItem park = ScriptableObject.CreateInstance<IAPItem>();
            park.Type = IAPItemType.StreetPark;
            park.ID = ParkId;
            park.IncludedItems = new IAPItemType[0];
            park.LinkedBundles = new List<IAPItemType>();
            IAPItemDictionary dictionary = ScriptableObject.CreateInstance<IAPItemDictionary>();
            dictionary.Set("iapItemGroups", new[] { new IAPItemGroup { GameType = Games.Street, items = new[] { park } } });
            Resources.Register("IAP/IAPItemDictionary", dictionary);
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
                DPBaseEventAggregator.GetEvent<OnModuleInitializedEvent>().Subscribe(ServeCatalogue);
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
                    DPBaseEventAggregator.GetEvent<OnModuleInitializedEvent>().Unsubscribe(ServeCatalogue);
                    IAPModule.Listener = null;
                    ForgetStartedModule();
                }
            }
        }
    }
}
