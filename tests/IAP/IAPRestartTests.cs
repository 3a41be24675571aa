// J4: what the in-app store keeps across a restart of the game: a product a test marked paid and bought,
// restore on iOS, and reset purchases in Google test mode (the flag, Application.Quit, and the next start).
using System.Collections.Generic;
using System.Reflection;
using Backend;
using DRATEREX.Base.TestMode;
using DRATEREX.IAP;
using DRATEREX.IAP.Base;
using DRATEREX.IAP.Overlay.Unity;
using TownHost;
using TownHost.Town;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.SceneManagement;
using Xunit;
using IAPModule = DRATEREX.IAP.IAP;
using static TownTests.IAP.IAPTestKit;

namespace TownTests.IAP
{
    [Collection("Engine")]
    public class IAPRestartTests
    {
        /// <summary>The build's runtime settings with another Platform (IOS, Google...).</summary>
        private static void UsePlatform(string platform)
        {
            Resources.Register("DPRuntimeSettings", new TextAsset("{\"VCSVersion\":\"1\",\"Platform\":\"" + platform +
                "\",\"IAPEnabled\":\"true\",\"OverlayMode\":\"0\",\"IsOBBEnabled\":\"false\",\"GoogleLVLKey\":\"\"}"));
        }

        /// <summary>
        /// Starts the module as DPBase starts it, on a game that starts afresh (the module's statics forgotten)
        /// with the data folder and the billing store's memory as they are, and waits for its setup.
        /// </summary>
        private static Listener StartModule(World world)
        {
            Listener listener = Launch();
            Assert.True(Tests.Base.BaseTestSupport.RunUntil(() => listener.SetupCompleted), string.Join("\n", world.Log));
            return listener;
        }

        private static Listener Launch()
        {
            ForgetStartedModule();
            IAPOverlayScene.Register();
            Listener listener = new Listener();
            IAPModule.Listener = listener;
            ServeCatalogue();
            new IAPModuleProxy().LoadAndInitializeModule();
            return listener;
        }

        /// <summary>The game quits and starts again: the world emptied, the process state forgotten, the disk kept.</summary>
        private static void Restart()
        {
            Engine.Reset();
            typeof(World).GetMethod("ForgetProcessState", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, null);
            Scenes.RegisterAll();
        }

        private static void BuyPaid(Listener listener, string id)
        {
            StandardPurchasingModule.TestMarkPaid(id);
            IAPModule.PurchaseItem(id);
            Assert.True(Tests.Base.BaseTestSupport.RunUntil(() => listener.Bought.Contains(id)));
        }

        /// <summary>
        /// A second start from the start scene in the same data folder: the module reads its catalogue from the cache and
        /// announces itself after DPBase has published the backend's answer, and DPBase hands it its section, so the
        /// store sets up and a purchase reaches the billing stand-in (unpaid: the error popup), not "StoreNotSetup".
        /// </summary>
        [Fact]
        public void SecondStartWithACachedCatalogueSetsUpTheStore()
        {
            BackendServer.Start();
            using (World world = new World())
            {
                StandardPurchasingModule.TestReset();
                for (int run = 0; run < 2; run++)
                {
                    Restart();
                    ForgetStartedModule();
                    world.Log.Clear();
                    SceneManager.LoadScene(TownScenes.Start);
                    Assert.True(Tests.Base.BaseTestSupport.RunUntil(() => world.Logged("IAPInputProcessor IAPBaseSetupSucceeded")), string.Join("\n", world.Log));
                }
                Assert.True(world.Logged("Load backend iap data from cache"));

                IAPModule.PurchaseItem(TownPrefabs.SupermarketId);
                Assert.True(Tests.Base.BaseTestSupport.RunUntil(() => DPGenericMessagePopUp.IsActiveAndVisible));
                Assert.True(world.Logged("Purchase failed with error : PaymentDeclined"));
                Assert.False(world.Logged("StoreNotSetup"));
            }
        }

        /// <summary>
        /// Amazon's store keeps the purchase and validates no receipt: the product stays owned after a fresh start,
        /// from the saved item database at once and from the store once it answers.
        /// </summary>
        [Fact]
        public void PaidProductIsKeptAfterTheModuleRestarts()
        {
            using (World world = new World())
            {
                StandardPurchasingModule.TestReset();
                UsePlatform("Amazon");
                Listener listener = StartModule(world);
                BuyPaid(listener, "town.pets");
                Assert.True(IAPModule.HasPurchasedItem("town.pets"));

                Restart();
                UsePlatform("Amazon");
                listener = StartModule(world);
                Assert.True(IAPModule.HasPurchasedItem("town.pets"));
                Assert.False(IAPModule.HasPurchasedItem("town.mall"));
                Assert.True(new StorageIO().Load().IsItemPurchased("town.pets"));
            }
        }

        /// <summary>
        /// On Google Play a fresh start reads the saved item database (owned), but once the store answers, ownership
        /// follows the store's receipts, and the receipt validator (no keys in this build) refuses every one.
        /// </summary>
        [Fact]
        public void OnGooglePlayTheSavedPurchaseLastsUntilTheStoreReceiptIsRefused()
        {
            using (World world = new World())
            {
                StandardPurchasingModule.TestReset();
                Listener listener = StartModule(world);
                BuyPaid(listener, "town.pets");

                Restart();
                listener = Launch();
                Assert.True(IAPModule.HasPurchasedItem("town.pets"));

                Assert.True(Tests.Base.BaseTestSupport.RunUntil(() => listener.SetupCompleted));
                Assert.True(world.Logged("Invalid receipt"));
                Assert.False(IAPModule.HasPurchasedItem("town.pets"));
            }
        }

        [Fact]
        public void RestoreOnIOSGivesBackOnlyThePaidProduct()
        {
            using (World world = new World())
            {
                StandardPurchasingModule.TestReset();
                Application.platform = RuntimePlatform.IPhonePlayer;
                UsePlatform("IOS");
                Listener listener = StartModule(world);
                IAPModule.ShowStoreUI("mainscene_cart");
                UnityStoreUI store = Object.FindObjectOfType<UnityStoreUI>();
                UnityButton restore = (UnityButton)store.RestoreButton;
                Assert.True(restore.gameObject.activeSelf);

                // Nothing paid: the store restores nothing.
                restore.Button_Click();
                Assert.True(Tests.Base.BaseTestSupport.RunUntil(() => listener.Restored != null));
                Assert.Empty(listener.Restored);

                // Paid and bought, then the game starts again: restore gives the product back.
                BuyPaid(listener, "town.pets");
                Restart();
                Application.platform = RuntimePlatform.IPhonePlayer;
                UsePlatform("IOS");
                listener = StartModule(world);
                IAPModule.ShowStoreUI("mainscene_cart");
                ((UnityButton)Object.FindObjectOfType<UnityStoreUI>().RestoreButton).Button_Click();
                Assert.True(Tests.Base.BaseTestSupport.RunUntil(() => listener.Restored != null));
                Assert.Equal(new[] { "town.pets" }, listener.Restored.ToArray());
            }
        }

        [Fact]
        public void ResetPurchasesInGoogleTestModeQuitsAndClearsOnTheNextStart()
        {
            using (World world = new World())
            {
                StandardPurchasingModule.TestReset();
                DPBaseTestMode.Instance.SetIsEnabled(true);
                Listener listener = StartModule(world);
                BuyPaid(listener, "town.pets");
                IAPModule.ShowStoreUI("mainscene_cart");
                UnityButton reset = (UnityButton)Object.FindObjectOfType<UnityStoreUI>().ResetPurchasesButton;
                Assert.True(reset.gameObject.activeSelf);

                // The button warns first; closing the popup sets the flag and quits.
                reset.Button_Click();
                Assert.True(DPGenericMessagePopUp.IsActiveAndVisible);
                Assert.False(Engine.QuitRequested);
                DPGenericMessagePopUp.Close();
                Assert.True(Engine.QuitRequested);
                Assert.Equal(1, PlayerPrefs.GetInt("ResetPurchases", 0));

                // The next start clears the store's transaction log (products registered as Consumable),
                // then registers them again as they are.
                Restart();
                listener = StartModule(world);
                Assert.True(world.Logged("Will Reset purchases."), string.Join("\n", world.Log));
                Assert.True(world.Logged("Reset purchases complete."));
                Assert.Equal(0, PlayerPrefs.GetInt("ResetPurchases", 0));
                Assert.False(IAPModule.HasPurchasedItem("town.pets"));
            }
        }
    }
}
