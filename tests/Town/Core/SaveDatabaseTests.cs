// Tests: the Town's save database at data level: a SaveDatabase written and read back through DataStorage
// and SaveDataManager, the V1 migration of old short "$type" names, HierarchyHelper's removal of a saved
// node (keeping or dropping its children) and UniqueIDGenerator's ids.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using DRATEREX.Town.Core;
using UnityEngine;
using Xunit;

namespace TownTests
{
    /// <summary>Small builders for save records and hierarchy nodes.</summary>
    internal static class SaveKit
    {
        /// <summary>
        /// The House1 scene id is the sum of the Street game's enum value and the House1 scene's
        /// enum value. The tests use it as every record's location and, turned into text, as the
        /// dataId of the scene's root node.
        /// </summary>
        public const int House1 = (int)Games.Street + (int)StreetScenes.House1;

        /// <summary>
        /// Builds the record from a base SaveData that holds the id and default location. It then
        /// sets the current location to that same value, so the item starts where it belongs.
        /// </summary>
        public static ItemSaveData Item(string id, int itemId, int location, Vector3 position)
        {
            ItemSaveData item = new ItemSaveData(new SaveData { UniqueId = id, DefaultLocationId = location });
            item.LocationId = location;
            item.ItemId = itemId;
            item.Position = new PositionData { position = position, rotation = Quaternion.identity };
            return item;
        }

        /// <summary>
        /// Each child is stored as a key whose value is its index in the argument list.
        /// HierarchyRemovalTests read that value as the child's area number: the first child is in
        /// area 0, the second in area 1.
        /// </summary>
        public static HierarchyData Node(string id, params HierarchyData[] children)
        {
            HierarchyData node = new HierarchyData { dataId = id, children = new Dictionary<HierarchyData, int>() };
            for (int i = 0; i < children.Length; i++)
            {
                node.children.Add(children[i], i);
            }
            return node;
        }

        /// <summary>
        /// Makes bare SaveData records keyed by their own ids. A repeated id makes Dictionary.Add
        /// throw an ArgumentException.
        /// </summary>
        public static Dictionary<string, SaveData> Records(params string[] ids)
        {
            Dictionary<string, SaveData> records = new Dictionary<string, SaveData>();
            foreach (string id in ids)
            {
                records.Add(id, new SaveData { UniqueId = id });
            }
            return records;
        }

        /// <summary>
        /// The ids are sorted ordinally, so the assertions don't depend on the order in which the
        /// children dictionary lists its keys.
        /// </summary>
        public static List<string> ChildIds(HierarchyData node)
        {
            List<string> ids = new List<string>();
            foreach (HierarchyData child in node.children.Keys)
            {
                ids.Add(child.dataId);
            }
            ids.Sort(StringComparer.Ordinal);
            return ids;
        }

        /// <summary>House1 of Street holding a ball ("BALL") and a cow ("COW") that wears a hat ("HAT").</summary>
        public static SaveDatabase House1Database()
        {
            SaveDatabase db = new SaveDatabase();
            ItemSaveData ball = Item("BALL", 10102, House1, new Vector3(-4f, -3f, 0f));
            // The cow is an AnimalSaveData wrapping an item record. Its location and animal type
            // are set on the wrapper, which is the object that SaveScene receives.
            AnimalSaveData cow = new AnimalSaveData(Item("COW", 10001, House1, new Vector3(2f, -3f, 0f)));
            cow.LocationId = House1;
            cow.animalType = AnimalType.Cow;
            ItemSaveData hat = Item("HAT", 10110, House1, new Vector3(2f, -1f, 0f));
            // BALL and COW sit directly under the root, and HAT sits under COW. This is the shape
            // AssertHouse1 checks after each round trip.
            HierarchyData root = Node(House1.ToString(), Node("BALL"), Node("COW", Node("HAT")));
            // SaveScene gets the tree and a flat record list. AssertHouse1 expects it to file the
            // records by UniqueId under the scene and to enter the cow in AnimalData under
            // AnimalType.Cow.
            db.SaveScene(root, new List<SaveData> { ball, cow, hat });
            // Night is stored so that the round trip also covers the DayNightData dictionary.
            db.DayNightData[Games.Street] = TimeState.Night;
            return db;
        }
    }

    [Collection("Engine")]
    public class SaveDatabaseStorageTests
    {
        /// <summary>
        /// Checks every part of House1Database after a save and load: the three records, the cow's
        /// AnimalData entry, the tree and the day-night state. It also expects Street in
        /// SavedGames, although the builder never adds it there itself.
        /// </summary>
        private static void AssertHouse1(SaveDatabase db)
        {
            Dictionary<string, SaveData> house = db.GetSceneItemData(SaveKit.House1);
            Assert.Equal(3, house.Count);
            // Assert.IsType needs the exact runtime type, so a record read back as a plain
            // SaveData fails here.
            ItemSaveData ball = Assert.IsType<ItemSaveData>(house["BALL"]);
            Assert.Equal(10102, ball.ItemId);
            Assert.Equal(-4f, ball.Position.position.x);
            Assert.Equal(SaveKit.House1, ball.LocationId);
            AnimalSaveData cow = Assert.IsType<AnimalSaveData>(house["COW"]);
            Assert.Equal(AnimalType.Cow, cow.animalType);
            // AnimalData holds one entry per AnimalType, pointing at the record's id and the scene
            // it is in.
            Assert.Equal("COW", db.AnimalData[AnimalType.Cow].UniqueDataID);
            Assert.Equal(SaveKit.House1, db.AnimalData[AnimalType.Cow].CurrentSceneID);

            HierarchyData root = db.GetSceneHierarchyData(SaveKit.House1);
            Assert.Equal(new List<string> { "BALL", "COW" }, SaveKit.ChildIds(root));
            // GetHierarchyFromId searches below the root's direct children, which is the only way
            // to reach COW's own child list.
            Assert.Equal(new List<string> { "HAT" }, SaveKit.ChildIds(HierarchyHelper.GetHierarchyFromId(root, "COW")));
            Assert.Contains("Street", db.SavedGames);
            Assert.Equal(TimeState.Night, db.DayNightData[Games.Street]);
        }

        [Fact]
        public void DatabaseRoundTripsThroughDataStorageWithTypesHierarchyAndAnimals()
        {
            using (World world = new World())
            {
                SaveDatabase db = SaveKit.House1Database();
                string path = Path.Combine(Application.persistentDataPath, "saves", "db.json");
                // The file goes into a saves folder under Unity's persistentDataPath.
                DataStorage.StoreObjectToFile(db, path, true);

                string json = File.ReadAllText(path);
                // Each record is written with a "$type" holding its full namespaced class name.
                // That is what lets the load rebuild ItemSaveData and AnimalSaveData instead of
                // plain SaveData.
                Assert.Contains("\"$type\": \"DRATEREX.Town.Core.AnimalSaveData\"", json);
                Assert.Contains("\"$type\": \"DRATEREX.Town.Core.ItemSaveData\"", json);

                object read;
                // The JSON is passed as the message, so a failed load shows the text that was
                // read.
                Assert.True(DataStorage.LoadObjectFromString(json, typeof(SaveDatabase), out read), json);
                AssertHouse1((SaveDatabase)read);

                // Empty text or text of another shape reads nothing.
                Assert.False(DataStorage.LoadObjectFromString(string.Empty, typeof(SaveDatabase), out read));
                // A JSON array cannot fill a SaveDatabase, and a failed load leaves the out value
                // null.
                Assert.False(DataStorage.LoadObjectFromString("[1, 2]", typeof(SaveDatabase), out read));
                Assert.Null(read);

                DataStorage.DeleteFile(path);
                Assert.False(File.Exists(path));
                // A second delete of a file that no longer exists must not throw, or the test
                // fails.
                DataStorage.DeleteFile(path);
            }
        }

        [Fact]
        public void AnimalSavedInAnotherSceneUnderAnotherIdLeavesItsOldSceneAndKeepsItsId()
        {
            using (World world = new World())
            {
                SaveDatabase db = SaveKit.House1Database();
                // House2 is built the same way as House1, from the Street game value plus the
                // scene's enum value.
                int house2 = (int)Games.Street + (int)StreetScenes.House2;
                AnimalSaveData cow = new AnimalSaveData(SaveKit.Item("COW2", 10001, house2, Vector3.zero));
                cow.LocationId = house2;
                cow.animalType = AnimalType.Cow;
                // Only House2 is saved, with a second cow record under the new id COW2.
                db.SaveScene(SaveKit.Node(house2.ToString(), SaveKit.Node("COW2")), new List<SaveData> { cow });

                // Because AnimalData keeps one cow, saving it in House2 takes COW out of House1's
                // tree and House1's records.
                Assert.Equal(new List<string> { "BALL" }, SaveKit.ChildIds(db.GetSceneHierarchyData(SaveKit.House1)));
                Assert.False(db.GetSceneItemData(SaveKit.House1).ContainsKey("COW"));
                // In House2 the record is keyed by the cow's old id COW, not by COW2, and it is
                // the very object that was passed in.
                Assert.Same(cow, db.GetSceneItemData(house2)["COW"]);
                Assert.Equal(house2, db.AnimalData[AnimalType.Cow].CurrentSceneID);
            }
        }

        [Fact]
        public void SaveDataManagerStampsTheSignatureWritesTheSharedFileAndReloadsIt()
        {
            using (TownStartWorld town = new TownStartWorld())
            {
                SaveDatabase db = SaveKit.House1Database();
                // Saving stamps db's signature before writing: data version 2, and version 8 for
                // the Street game.
                SaveDataManager.SaveData(db);

                Assert.True(File.Exists(TownStartWorld.SaveFile));
                Assert.Equal(2, db.signature.dataVersionNo);
                Assert.Equal(8, db.signature.gameDataVersionDictionary[Games.Street]);
                Assert.True(SaveDataManager.IsFinishSaveData());
                // Without an argument LoadData returns the instance it already holds, not a fresh
                // read.
                Assert.Same(db, SaveDataManager.LoadData());

                // With true, LoadData reads the file again and builds a new SaveDatabase, which
                // must pass the same House1 checks.
                SaveDatabase reloaded = SaveDataManager.LoadData(true);
                Assert.NotSame(db, reloaded);
                AssertHouse1(reloaded);
                int version;
                Assert.True(reloaded.signature.TryGetGameDataVersion(Games.Street, out version));
                Assert.Equal(8, version);

                // Deleting the save removes the shared file at TownStartWorld.SaveFile.
                SaveDataManager.DeleteSaveData();
                Assert.False(File.Exists(TownStartWorld.SaveFile));
            }
        }
    }

    [Collection("Engine")]
    public class SaveDataMigrationTests
    {
        /// <summary>A version 0 save: no version tag and the classes' short names.</summary>
        private const string V0Save = @"{
  ""ItemData"": {
    ""10100"": {
      ""BALL"": {
        ""$type"": ""ItemSaveData"",
        ""ItemId"": 10102,
        ""UniqueId"": ""BALL"",
        ""LocationId"": 10100,
        ""DefaultLocationId"": 10100
      },
      ""BOOK"": {
        ""$type"": ""BookSavaData"",
        ""ItemId"": 10120,
        ""UniqueId"": ""BOOK"",
        ""LocationId"": 10100,
        ""DefaultLocationId"": 10100
      },
      ""SOFA"": {
        ""$type"": ""StreetHouse1Sofa+StreetHouse1SofaSaveData"",
        ""UniqueId"": ""SOFA"",
        ""LocationId"": 10100,
        ""DefaultLocationId"": 10100
      }
    }
  },
  ""SavedGames"": [ ""Street"" ]
}";

        [Fact]
        public void ParserV1NamespacesShortTypeNamesSoTheOldSaveLoadsTyped()
        {
            using (World world = new World())
            {
                object read;
                // Loaded unchanged, the version 0 text fails, so SaveDataParserV1.Parse has to run
                // first.
                Assert.False(DataStorage.LoadObjectFromString(V0Save, typeof(SaveDatabase), out read));

                // Parse returns rewritten JSON text. It doesn't load anything.
                string migrated = new SaveDataParserV1().Parse(V0Save);
                Assert.Contains("\"$type\": \"DRATEREX.Town.Core.ItemSaveData\"", migrated);
                // The old name BookSavaData maps to BookSaveData in DRATEREX.Town.Core.
                Assert.Contains("\"$type\": \"DRATEREX.Town.Core.BookSaveData\"", migrated);
                // The nested name StreetHouse1Sofa+StreetHouse1SofaSaveData maps to a top-level
                // type in DRATEREX.Town.Street.
                Assert.Contains("\"$type\": \"DRATEREX.Town.Street.StreetHouse1SofaSaveData\"", migrated);

                Assert.True(DataStorage.LoadObjectFromString(migrated, typeof(SaveDatabase), out read), migrated);
                Dictionary<string, SaveData> house = ((SaveDatabase)read).GetSceneItemData(SaveKit.House1);
                Assert.Equal(10102, Assert.IsType<ItemSaveData>(house["BALL"]).ItemId);
                Assert.Equal(10120, Assert.IsType<BookSaveData>(house["BOOK"]).ItemId);
                // The SOFA record carries no ItemId, so only its type is checked.
                Assert.IsType<DRATEREX.Town.Street.StreetHouse1SofaSaveData>(house["SOFA"]);

                // A migrated (namespaced) save goes through the parser unchanged.
                Assert.Equal(migrated, new SaveDataParserV1().Parse(migrated));
            }
        }
    }

    [Collection("Engine")]
    public class HierarchyRemovalTests
    {
        // The scene root holds A (in area 0) and E (area 1); A holds B and C; B holds D.
        private static HierarchyData Tree()
        {
            // Area values follow each child's position: A is 0 and E is 1 under the root, B is 0
            // and C is 1 under A, and D is 0 under B.
            return SaveKit.Node("10100", SaveKit.Node("A", SaveKit.Node("B", SaveKit.Node("D")), SaveKit.Node("C")), SaveKit.Node("E"));
        }

        [Fact]
        public void RemovingWithoutChildrenLiftsTheChildrenToTheParentInAreaZero()
        {
            using (World world = new World())
            {
                Dictionary<string, SaveData> records = SaveKit.Records("A", "B", "C", "D", "E");
                // With false, only A goes: its children B and C move up to the root.
                HierarchyData root = HierarchyHelper.RemoveItemFromHierarchy(Tree(), "A", ref records, false);

                Assert.Equal(new List<string> { "B", "C", "E" }, SaveKit.ChildIds(root));
                Assert.Null(HierarchyHelper.GetHierarchyFromId(root, "A"));
                // C was in area 1 under A but is in area 0 at the root, while E keeps area 1.
                Assert.Equal(0, root.children[HierarchyHelper.GetHierarchyFromId(root, "C")]);
                Assert.Equal(1, root.children[HierarchyHelper.GetHierarchyFromId(root, "E")]);
                Assert.NotNull(HierarchyHelper.GetHierarchyFromId(root, "D"));
                // Only A's record is dropped. D's record stays because D still hangs under B.
                Assert.Equal(new List<string> { "B", "C", "D", "E" }, Sorted(records.Keys));
            }
        }

        [Fact]
        public void RemovingWithChildrenDropsTheSubtreeAndItsRecords()
        {
            using (World world = new World())
            {
                Dictionary<string, SaveData> records = SaveKit.Records("A", "B", "C", "D", "E");
                // With true, A's whole subtree goes, and the records of A, B, C and D are all
                // removed.
                HierarchyData root = HierarchyHelper.RemoveItemFromHierarchy(Tree(), "A", ref records, true);

                Assert.Equal(new List<string> { "E" }, SaveKit.ChildIds(root));
                Assert.Equal(new List<string> { "E" }, Sorted(records.Keys));
            }
        }

        [Fact]
        public void ANestedNodeIsFoundInDepthAndUnknownIdsChangeNothing()
        {
            using (World world = new World())
            {
                Dictionary<string, SaveData> records = SaveKit.Records("A", "B", "C", "D", "E");
                // B sits two levels down, so removal has to search in depth. D's record goes with
                // it.
                HierarchyData root = HierarchyHelper.RemoveItemFromHierarchy(Tree(), "B", ref records, true);

                HierarchyData a = HierarchyHelper.GetHierarchyFromId(root, "A");
                Assert.Equal(new List<string> { "C" }, SaveKit.ChildIds(a));
                // A keeps area 0 at the root after losing a child.
                Assert.Equal(0, root.children[a]);
                Assert.Equal(new List<string> { "A", "C", "E" }, Sorted(records.Keys));

                // An id that isn't in the tree leaves both the tree and the three remaining
                // records (A, C, E) as they were.
                root = HierarchyHelper.RemoveItemFromHierarchy(root, "NOPE", ref records, true);
                Assert.Equal(new List<string> { "A", "E" }, SaveKit.ChildIds(root));
                Assert.Equal(3, records.Count);
                // A null tree gives back null.
                Assert.Null(HierarchyHelper.RemoveItemFromHierarchy(null, "A", ref records, true));
            }
        }

        private static List<string> Sorted(IEnumerable<string> ids)
        {
            List<string> list = new List<string>(ids);
            list.Sort(StringComparer.Ordinal);
            return list;
        }
    }

    [Collection("Engine")]
    public class UniqueIdTests : IDisposable
    {
        /// <summary>
        /// These flags reach the generator's private static fields.
        /// </summary>
        private const BindingFlags Statics = BindingFlags.Static | BindingFlags.NonPublic;
        private readonly World world = new World();

        /// <summary>The generator keeps its reserved ids for the process; a later test starts it afresh from the save.</summary>
        public void Dispose()
        {
            // The reflected field names must match the generator's fields. Otherwise GetField
            // returns null and SetValue throws a NullReferenceException.
            typeof(UniqueIDGenerator).GetField("initialized", Statics).SetValue(null, false);
            typeof(UniqueIDGenerator).GetField("usedIds", Statics).SetValue(null, new List<string>());
            // Reseeding from the tick count stops later code from inheriting the fixed 1234 seed
            // used below.
            UnityEngine.Random.InitState(Environment.TickCount);
            world.Dispose();
        }

        private static string Prefix(string id)
        {
            // Drops the last eight characters, leaving the game number. A ten-character id keeps
            // its first two characters.
            return id.Substring(0, id.Length - 8);
        }

        [Fact]
        public void IdsAreEightCapitalsOrDigitsAfterTheGameNumberAndNeverRepeat()
        {
            UniqueIDGenerator.Initialize(new SaveDatabase());
            // GenerateID gives only the eight random characters, with no game number in front.
            Assert.Matches("^[A-Z0-9]{8}$", UniqueIDGenerator.GenerateID());

            HashSet<string> ids = new HashSet<string>();
            string prefix = null;
            // Across 500 draws no id may repeat, since HashSet.Add returns false for a repeat, and
            // all ids must share one prefix.
            for (int i = 0; i < 500; i++)
            {
                string id = UniqueIDGenerator.GenerateUniqueID();
                Assert.Matches("^[0-9]+[A-Z0-9]{8}$", id);
                Assert.True(ids.Add(id), "repeated id " + id);
                prefix = prefix ?? Prefix(id);
                Assert.Equal(prefix, Prefix(id));
            }
            // The prefix, read as an int, has to be a defined Games value.
            Assert.True(Enum.IsDefined(typeof(Games), int.Parse(prefix)), "prefix " + prefix);
        }

        [Fact]
        public void AnIdAlreadyInTheSaveIsSkipped()
        {
            UniqueIDGenerator.Initialize(new SaveDatabase());
            int game = int.Parse(Prefix(UniqueIDGenerator.GenerateUniqueID()));

            // Seed 1234 makes the next two draws repeatable, and their results become first and
            // second.
            UnityEngine.Random.InitState(1234);
            string first = game + UniqueIDGenerator.GenerateID();
            string second = game + UniqueIDGenerator.GenerateID();

            // The save holds an item under the id the next draw would give.
            SaveDatabase db = new SaveDatabase();
            int scene = game + 100;
            // The save is expected to put first in the generator's used ids through Initialize.
            db.AddSceneData(scene, new Dictionary<string, SaveData> { { first, SaveKit.Item(first, game + 102, scene, Vector3.zero) } });
            UniqueIDGenerator.Initialize(db);

            UnityEngine.Random.InitState(1234);
            // With the same seed, the first draw hits first, which is in use, so the generator
            // draws again and returns second.
            Assert.Equal(second, UniqueIDGenerator.GenerateUniqueID());

            // Without that item the same draw hands out the first id.
            UniqueIDGenerator.Initialize(new SaveDatabase());
            UnityEngine.Random.InitState(1234);
            // An empty save reserves nothing, so the same seed gives first.
            Assert.Equal(first, UniqueIDGenerator.GenerateUniqueID());
        }
    }
}
