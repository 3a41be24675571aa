// IAP: the rules the store rests on: bundle hiding in ItemNodeTree, merging vendor data into the
// catalogue (DataSynchronizer) and the saved ownership cache (StorageIO, DataUpdater).
using System.Collections.Generic;
using System.IO;
using System.Linq;
using DRATEREX.IAP.Base;
using DRATEREX.IAP.Overlay;
using DRATEREX.IAP.Overlay.Data;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

namespace TownTests.IAP
{
    /// <summary>
    /// These tests share the "Engine" collection with the other engine tests, so they never run in
    /// parallel with them.
    /// </summary>
    [Collection("Engine")]
    public class StoreRulesTests
    {
        /// <summary>
        /// With no bundle ids, BundleIncludedItems is set to null rather than an empty array, so
        /// only bundle items carry a list.
        /// </summary>
        private static BackendItemData Item(string id, string price, bool bought = false, params string[] bundle)
        {
            return new BackendItemData
            {
                ID = id,
                ItemType = "NonConsumable",
                Price = price,
                IsBought = bought,
                BundleIncludedItems = bundle.Length == 0 ? null : bundle
            };
        }

        /// <summary>
        /// Each call points persistentDataPath at a new GUID-named temp folder, so a cache saved by
        /// one test is never read by another. Console logging is switched off.
        /// </summary>
        private static void FreshWorld()
        {
            Engine.Reset();
            Application.persistentDataPath = Path.Combine(Path.GetTempPath(), "town-tests-" + System.Guid.NewGuid().ToString("N"));
            Application.LogToConsole = false;
        }

        [Fact]
        public void BundleIsHiddenWhenItsUnboughtContentsCostLess()
        {
            FreshWorld();
            var items = new[]
            {
                Item("pets", "$3.99"),
                Item("mall", "$3.99", true),
                Item("all", "$5.99", false, "pets", "mall")
            };

            // The tree reads each item's IsBought flag and price. Because mall is bought, it drops
            // out of the sum that is weighed against the bundle.
            var tree = new ItemNodeTree(items);
            tree.Process();

            // Only "pets" ($3.99) is left to buy, cheaper than the $5.99 bundle.
            Assert.Equal(new[] { "all" }, tree.UnavailableItems);
        }

        [Fact]
        public void BundleStaysWhenItsContentsCostMore()
        {
            FreshWorld();
            var items = new[]
            {
                Item("pets", "$3.99"),
                Item("mall", "$3.99"),
                Item("all", "$5.99", false, "pets", "mall")
            };

            // Both contents are unbought: $3.99 + $3.99 = $7.98, more than the $5.99 bundle. So
            // the bundle stays on sale and nothing is listed.
            var tree = new ItemNodeTree(items);
            tree.Process();

            Assert.Empty(tree.UnavailableItems);
        }

        [Fact]
        public void BoughtBundleMarksItsContentsBought()
        {
            FreshWorld();
            var items = new[]
            {
                Item("pets", "$3.99"),
                Item("mall", "$3.99"),
                Item("all", "$5.99", true, "pets", "mall")
            };

            // Process writes back into the BackendItemData objects it was given. The bought bundle
            // sets IsBought on pets and mall in the same array the assert reads.
            new ItemNodeTree(items).Process();

            Assert.True(items.All(i => i.IsBought));
        }

        [Fact]
        public void SynchronizerMergesVendorPriceAndOwnership()
        {
            FreshWorld();
            var backend = new IAPBackendData
            {
                BackendItemDatas = new[] { Item("pets", "$3.99", true), Item("mall", "$3.99") }
            };
            var mall = new IAPVendorData("Mall", "€2,49", ProductType.NonConsumable, "mall");
            mall.SetItemBought(true);
            var vendor = new List<IAPVendorData> { mall };

            // With true, the vendor's price replaces the backend's (mall becomes "€2,49"), and
            // ownership comes from the vendor list alone. Pets keeps its backend price because it
            // has no vendor entry.
            DataSynchronizer.SynchronizeData(true, vendor, backend);

            // An item missing from the vendor list ends up not bought.
            Assert.False(backend.GetItem("pets").IsBought);
            Assert.True(backend.GetItem("mall").IsBought);
            Assert.Equal("€2,49", backend.GetItem("mall").Price);
            Assert.Equal("$3.99", backend.GetItem("pets").Price);
        }

        [Fact]
        public void SynchronizerKeepsBackendPricesAndListsHiddenBundles()
        {
            FreshWorld();
            var backend = new IAPBackendData
            {
                BackendItemDatas = new[] { Item("pets", "$3.99"), Item("mall", "$3.99"), Item("all", "$5.99", false, "pets", "mall") }
            };
            var pets = new IAPVendorData("Pets", "$1.00", ProductType.NonConsumable, "pets");
            pets.SetItemBought(true);

            // With false, backend prices stay even where the vendor says $1.00. Pets bought
            // through the vendor leaves only mall at $3.99 against the $5.99 bundle, so "all" ends
            // up in the static UnavailableItemsList.
            DataSynchronizer.SynchronizeData(false, new List<IAPVendorData> { pets }, backend);

            Assert.Equal("$3.99", backend.GetItem("pets").Price);
            Assert.Equal(new[] { "all" }, DataSynchronizer.UnavailableItemsList);
        }

        [Fact]
        public void IntegrityCheckRequiresAnImageForEveryAccessPoint()
        {
            FreshWorld();
            var item = Item("pets", "$3.99");
            // An access point with an empty ImagePath fails the check, and the error text names
            // the item's id.
            item.AccessPointConfigs = new[] { new AccessPointConfig { ID = "Start", ImagePath = "" } };
            var data = new IAPBackendData { BackendItemDatas = new[] { item } };

            Assert.False(DataSynchronizer.CheckDataIntegrity(data, out string errors));
            Assert.Contains("pets", errors);
        }

        [Fact]
        public void OwnershipCacheIsSavedEncryptedAndReadBack()
        {
            FreshWorld();
            var database = new IAPItemDatabase();
            var item = new IAPVendorData("Pets", "$3.99", ProductType.NonConsumable, "pets");
            item.SetItemBought(true);
            database.AddItem(item);
            database.UpdateHiddenItemIDsList(new List<string> { "all" });

            new StorageIO().Save(database);

            // A new StorageAction over a fresh StorageIO finds the cache written above and reads
            // it back, with the purchase flag and hidden ids included.
            var storage = new StorageAction(new StorageIO());
            Assert.True(storage.HasCache());
            var loaded = storage.LoadFromDisk();
            Assert.True(loaded.IsItemPurchased("pets"));
            Assert.Equal(new[] { "all" }, loaded.GetHiddenItemIDs());
            // The stored text is not the plain JSON.
            Assert.DoesNotContain("pets", PlayerPrefs.GetString("DPIAP." + StorageIO.ItemDatabaseKey));
        }

        [Fact]
        public void DataUpdaterStampsUnversionedCacheWithTheLatestVersion()
        {
            FreshWorld();
            var accessor = StorageIO.CreateDataAccessor();
            // The JSON written here holds items and hidden ids but no version, so the parser
            // refuses it until DataUpdater has run.
            accessor.SaveData("{\"_items\":[{\"_itemName\":\"Pets\",\"_itemPrice\":\"$3.99\",\"_typeOfProduct\":\"NonConsumable\",\"_id\":\"pets\",\"_isBought\":true,\"_receipt\":\"\"}],\"_hiddenItemIDs\":[]}");
            Assert.False(new IAPItemDatabaseParser(accessor).CanParseCurrentFile());

            // UpdateData rewrites the stored cache so the parser accepts it. The cache is stamped
            // with version 1 and keeps the bought flag of pets.
            DataUpdater.UpdateData();

            Assert.True(new IAPItemDatabaseParser(accessor).CanParseCurrentFile());
            Assert.Equal(1, DataUpdater.GetLastVersion());
            Assert.True(new StorageIO().Load().IsItemPurchased("pets"));
        }
    }
}
