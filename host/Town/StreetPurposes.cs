// Host: the Street's item purposes in two more Street areas, "ChineseNewYear" (lantern, dumplings, lucky bag,
// phone, alarm clock) and "School" (exam paper and pen, globe, car with tyres, prison lock and key, wanted
// poster). The items are prefabs under GameItems/Street/<Scene>/<Item>, placed by the Street's default save
// data; the builders here are the ones the Street tests use (tests/Town/Street).
using System;
using System.Collections.Generic;
using DRATEREX.Town.Core;
using DRATEREX.Town.Street;
using SVGImporter;
using UnityEngine;
using UnityEngine.SceneManagement;
using ZenvoRix;

namespace TownHost.Town
{
    public static class StreetPurposes
    {
        public static readonly string Festival = StreetScenes.ChineseNewYear.ToString();
        public static readonly string School = StreetScenes.School.ToString();

        /// <summary>Art of the purposes (blank placeholders), shared by the prefabs and the tests.</summary>
        public static readonly SVGAsset LanternDark = SVGAsset.CreatePlaceholder("LanternDark");
        public static readonly SVGAsset LanternLit = SVGAsset.CreatePlaceholder("LanternLit");
        public static readonly SVGAsset WrapperArt = SVGAsset.CreatePlaceholder("DumplingWrapper");
        public static readonly SVGAsset StuffingArt = SVGAsset.CreatePlaceholder("DumplingStuffing");
        public static readonly SVGAsset DumplingArt = SVGAsset.CreatePlaceholder("Dumpling");
        public static readonly SVGAsset PaperBlank = SVGAsset.CreatePlaceholder("PaperBlank");
        public static readonly SVGAsset[] PaperWritten = { SVGAsset.CreatePlaceholder("PaperA"), SVGAsset.CreatePlaceholder("PaperB") };
        public static readonly SVGAsset LockClosed = SVGAsset.CreatePlaceholder("LockClosed");
        public static readonly SVGAsset LockOpen = SVGAsset.CreatePlaceholder("LockOpen");
        public static readonly SVGAsset[] GlobeFrames = { SVGAsset.CreatePlaceholder("Globe0"), SVGAsset.CreatePlaceholder("Globe1"), SVGAsset.CreatePlaceholder("Globe2") };

        /// <summary>The scene sounds the purposes play through the area's sound player.</summary>
        public static readonly string[] SceneSoundNames = { "SFX_Prison_Lock_Falls", "SFX_Prison_Lock_Attach", "VendingMachine", "Goldfish", "PizzaBoxOpen", "PizzaBoxClose" };

        /// <summary>
        /// The two rows items stand in (world y). The floor area spans -5..-1, but the lowest fifth
        /// of the view (y below -3, the dock's band) sorts into a layer (Range_04) the project
        /// does not have, below everything: items stand above it.
        /// </summary>
        public const float UpperRow = -1.5f;
        public const float LowerRow = -2.7f;

        /// <summary>
        /// Where each item stands in its area by default (world). All stand within x -4.5..4.5: a
        /// dragged item held beyond viewport 0.2..0.8 (x beyond about 5.3) pans the camera.
        /// </summary>
        public static readonly Dictionary<StreetScenes, Dictionary<int, Vector2>> Layout = new Dictionary<StreetScenes, Dictionary<int, Vector2>>
        {
            {
                StreetScenes.ChineseNewYear, new Dictionary<int, Vector2>
                {
                    { Id(StreetScenes.ChineseNewYear, (int)ChineseNewYearItems.DumplingWrapper), new Vector2(-4.5f, UpperRow) },
                    { Id(StreetScenes.ChineseNewYear, (int)ChineseNewYearItems.DumplingStuffing), new Vector2(-3f, UpperRow) },
                    { Id(StreetScenes.ChineseNewYear, (int)ChineseNewYearItems.Lantern), new Vector2(-1.5f, UpperRow) },
                    { Id(StreetScenes.ChineseNewYear, (int)ChineseNewYearItems.LuckyBag), new Vector2(0.5f, UpperRow) },
                    { Id(StreetScenes.ChineseNewYear, (int)ChineseNewYearItems.RedPacket), new Vector2(2.5f, UpperRow) },
                    { Id(StreetScenes.House1, (int)House1Items.Phone), new Vector2(4f, UpperRow) },
                    { Id(StreetScenes.House1, (int)House1Items.AlarmClock), new Vector2(-4.5f, LowerRow) },
                    { Id(StreetScenes.ChineseNewYear, (int)ChineseNewYearItems.Sparkler), new Vector2(-3f, LowerRow) },
                    { Id(StreetScenes.ChineseNewYear, (int)ChineseNewYearItems.Fireworks), new Vector2(-1.5f, LowerRow) },
                    { Id(StreetScenes.ChineseNewYear, (int)ChineseNewYearItems.FirecrackersLantern), new Vector2(3f, LowerRow) },
                }
            },
            {
                StreetScenes.School, new Dictionary<int, Vector2>
                {
                    { Id(StreetScenes.School, (int)SchoolItems.ExamPaper), new Vector2(-4.5f, UpperRow) },
                    { Id(StreetScenes.School, (int)SchoolItems.AutoPencil), new Vector2(-3f, UpperRow) },
                    { Id(StreetScenes.School, (int)SchoolItems.SchoolWorldGlobe), new Vector2(-1.5f, UpperRow) },
                    { Id(StreetScenes.PoliceStation, (int)PoliceStationItems.PrisonLock), new Vector2(0f, UpperRow) },
                    { Id(StreetScenes.PoliceStation, (int)PoliceStationItems.PrisonKey), new Vector2(1.5f, UpperRow) },
                    { Id(StreetScenes.PoliceStation, (int)PoliceStationItems.Wanted), new Vector2(-4.5f, LowerRow) },
                    { Id(StreetScenes.PoliceStation, (int)PoliceStationItems.GoldBar), new Vector2(-3f, LowerRow) },
                    { Id(StreetScenes.PoliceStation, (int)PoliceStationItems.MoneyBag), new Vector2(-1.5f, LowerRow) },
                    { Id(StreetScenes.PoliceStation, (int)PoliceStationItems.DiamondRing), new Vector2(0f, LowerRow) },
                    { Id(StreetScenes.ChineseNewYear, (int)ChineseNewYearItems.DumplingStuffingBowl), new Vector2(1.5f, LowerRow) },
                    { Id(StreetScenes.ChineseNewYear, (int)ChineseNewYearItems.DumplingStuffing), new Vector2(3f, LowerRow) },
                    { Id(StreetScenes.ChineseNewYear, (int)ChineseNewYearItems.DumplingPlate), new Vector2(4.5f, LowerRow) },
                }
            },
            {
                StreetScenes.Park, new Dictionary<int, Vector2>
                {
                    { Id(StreetScenes.House1, (int)House1Items.FishFood), new Vector2(-4.5f, UpperRow) },
                    { Id(StreetScenes.Park, (int)ParkItems.DuckFood), new Vector2(-3f, UpperRow) },
                    { Id(StreetScenes.House1, (int)House1Items.Robot), new Vector2(-1.5f, UpperRow) },
                    { Id(StreetScenes.Supermarket, (int)SupermarketItems.ToyBall), new Vector2(0f, UpperRow) },
                    { Id(StreetScenes.PoliceStation, (int)PoliceStationItems.Megaphone), new Vector2(1.5f, UpperRow) },
                    { Id(StreetScenes.House1, (int)House1Items.XmasTree), new Vector2(4f, UpperRow) },
                    { Id(StreetScenes.House1, (int)House1Items.WateringCan), new Vector2(-4.5f, LowerRow) },
                    { Id(StreetScenes.Park, (int)ParkItems.PizzaBox), new Vector2(-2.5f, LowerRow) },
                    { Id(StreetScenes.House1, (int)House1Items.Star), new Vector2(0f, LowerRow) },
                    { Id(StreetScenes.House1, (int)House1Items.Umbrella), new Vector2(-1f, LowerRow) },
                    { Id(StreetScenes.Supermarket, (int)SupermarketItems.ToothbrushBlue), new Vector2(1.5f, LowerRow) },
                    { Id(StreetScenes.House1, (int)House1Items.ToothPaste), new Vector2(3f, LowerRow) },
                    { Id(StreetScenes.PoliceStation, (int)PoliceStationItems.WaterGun), new Vector2(4.5f, LowerRow) },
                }
            },
        };

        /// <summary>The Park's scene objects: the fish tank (water, feed area) and the vending machine with its tray and button (world).</summary>
        public static readonly Vector3 FishTankPosition = new Vector3(-3f, 1.5f, 0f);
        public static readonly Vector3 FishFeedAreaPosition = new Vector3(-3f, 3f, 0f);
        public static readonly Vector3 VendingMachinePosition = new Vector3(2.5f, 1.5f, 0f);
        public static readonly Vector3 VendingTrayPosition = new Vector3(2.5f, -0.5f, 0f);
        public static readonly Vector3 VendingButtonPosition = new Vector3(4.5f, 2f, 0f);

        /// <summary>
        /// The Park's animal (standing on the floor between the tank and the machine: hands at
        /// (-1.3, 0.3) and (1.3, 0.3), mouth at (0, 1.3)) and the toothbrush cup, whose slot keeps a
        /// toothbrush from being readied by a tap (world).
        /// </summary>
        public static readonly Vector3 ParkAnimalPosition = new Vector3(0f, -1.2f, 0f);
        public static readonly Vector3 ToothbrushCupPosition = new Vector3(-0.9f, 3.9f, 0f);

        /// <summary>
        /// The Park's car with a seat (a scene object, not saved, like the animal): above the animal's
        /// head, left of the vending machine and below the toothbrush cup (world). Its seat is at
        /// (0, 3.3); the ground the pushed-off rider is moved to is left of it, at x -2.2..-1.6, y 2.2.
        /// </summary>
        public static readonly Vector3 ParkCarPosition = new Vector3(0f, 3f, 0f);

        /// <summary>
        /// The Park's second animal (a calf, a child of the animal data), standing high on the right above the
        /// vending machine, clear of every drag of the Park's input lines (world): seated after the first, it
        /// pushes the rider off the car.
        /// </summary>
        public static readonly Vector3 ParkCalfPosition = new Vector3(3.5f, 3.4f, 0f);

        // The input lines that seat the Park's animal in the car (the animal is touched low on its body, right
        // of the toy ball, and carried up until its feet stand on the seat), then drag the car with its rider (tyres turn).
        public const string ParkCarSeatLines = "touch 1035.6 442.8\nwait 0.05\nmove 1035.6 540\nwait 0.05\nmove 1035.6 637.2\nwait 0.05\nmove 1035.6 734.4\nwait 0.05\nmove 1035.6 831.6\nwait 0.05\nmove 1035.6 928.8\nwait 0.05\nrelease\nwait 1";
        public const string ParkCarDriveLines = "touch 1041 831.6\nwait 0.05\nmove 1014 831.6\nwait 0.05\nmove 987 831.6\nwait 0.05\nmove 960 831.6\nwait 0.05\nmove 933 831.6\nwait 0.05\nrelease\nwait 1";

        // The input lines (screen points, camera at the origin) that drive the Park's animal purposes, as the
        // README gives them: the umbrella into the animal's left hand; the water gun into its right hand; the
        // toothbrush into the cup, a tap on it there (the touch lifts it out of the cup, so it is readied), the
        // toothbrush then the toothpaste held at the animal's mouth (each followed by ParkReleaseLines).
        public const string ParkUmbrellaLines = "touch 852 248.4\nwait 0.05\nmove 843.9 329.4\nwait 0.05\nmove 835.8 410.4\nwait 0.05\nmove 827.7 491.4\nwait 0.05\nmove 819.6 572.4\nwait 0.05\nrelease\nwait 1";
        public const string ParkWaterGunLines = "touch 1446 248.4\nwait 0.05\nmove 1359.6 248.4\nwait 0.05\nmove 1273.2 248.4\nwait 0.05\nmove 1186.8 248.4\nwait 0.05\nmove 1100.4 248.4\nwait 0.05\nmove 1100.4 329.4\nwait 0.05\nmove 1100.4 410.4\nwait 0.05\nmove 1100.4 491.4\nwait 0.05\nmove 1100.4 572.4\nwait 0.05\nrelease\nwait 1";
        public const string ParkCupLines = "touch 1122 248.4\nwait 0.05\nmove 1078.8 367.2\nwait 0.05\nmove 1035.6 486\nwait 0.05\nmove 992.4 604.8\nwait 0.05\nmove 949.2 723.6\nwait 0.05\nmove 906 842.4\nwait 0.05\nmove 862.8 961.2\nwait 0.05\nrelease\nwait 1";
        public const string ParkReadyLines = "touch 862.8 961.2\nwait 0.1\nrelease\nwait 0.5";
        public const string ParkBrushLines = "touch 862.8 961.2\nwait 0.05\nmove 897.9 891\nwait 0.05\nmove 933 820.8\nwait 0.05\nmove 968.1 750.6\nwait 0.05\nmove 1003.2 680.4\nwait 0.05\nwait 0.5";
        public const string ParkPasteLines = "touch 1284 248.4\nwait 0.05\nmove 1203 356.4\nwait 0.05\nmove 1122 464.4\nwait 0.05\nmove 1041 572.4\nwait 0.05\nmove 960 680.4\nwait 0.05\nwait 0.5";
        public const string ParkReleaseLines = "release\nwait 1";

        /// <summary>The School's prison cell door and where its lock hangs (world).</summary>
        public static readonly Vector3 CellDoorPosition = new Vector3(0f, 1.5f, 0f);
        public static readonly Vector3 CellLockPosition = new Vector3(0f, 0.5f, 0f);
        public const string CellLockHolder = "CellLockHolder";

        /// <summary>The scene area an item hangs in by default instead of the floor (by name), or null.</summary>
        public static string HolderOf(int itemId)
        {
            return itemId == Id(StreetScenes.PoliceStation, (int)PoliceStationItems.PrisonLock) ? CellLockHolder : null;
        }

        /// <summary>Where an item stands by default: its holder, or its place on the floor.</summary>
        public static Vector2 PlaceOf(StreetScenes scene, int itemId)
        {
            return HolderOf(itemId) != null ? (Vector2)CellLockPosition : Layout[scene][itemId];
        }

        public static int Id(StreetScenes scene, int item)
        {
            return (int)Games.Street + (int)scene + item;
        }

        public static readonly string BlotPath = "GameItems/" + ItemTypeHelper.GetGameName((int)SharedType.ItemBlot) + "/" + ItemTypeHelper.GetSceneName((int)SharedType.ItemBlot);

        public static void Register()
        {
            Area(StreetScenes.ChineseNewYear, 10, null);
            Area(StreetScenes.School, 11, BuildSchoolObjects);
            Area(StreetScenes.Park, 12, BuildParkObjects);
            Resources.Register("Managers/FoodManager", DumplingFoodManager());
            Resources.Register("Managers/DiamondRingManager", DiamondRings());
            Resources.Register("Managers/ToyBallManager", ToyBalls());
            // The blot's path as ItemFactory builds it (a shared item has no item segment).
            Resources.Register(BlotPath, Engine.BuildAsset(() => Blot().gameObject));
            Prefab(StreetScenes.ChineseNewYear, (int)ChineseNewYearItems.DumplingWrapper, () => Item<StreetDumplingWrapper>("DumplingWrapper", (go, food) => SetUpFood<StreetDumplingWrapperCombineArea>(go, food, FoodItemTypes.DumplingWrapper, WrapperArt)));
            Prefab(StreetScenes.ChineseNewYear, (int)ChineseNewYearItems.DumplingStuffing, () => Item<StreetDumplingStuffing>("DumplingStuffing", (go, food) => SetUpFood<StreetDumplingStuffingCombineArea>(go, food, FoodItemTypes.DumplingStuffing, StuffingArt)));
            Prefab(StreetScenes.ChineseNewYear, (int)ChineseNewYearItems.DumplingStuffingBowl, () => Item<StreetDumplingStuffingBowl>("DumplingStuffingBowl", SetUpStuffingBowl));
            Prefab(StreetScenes.ChineseNewYear, (int)ChineseNewYearItems.DumplingPlate, () => Item<ItemDraggable>("DumplingPlate", SetUpDumplingPlate));
            Prefab(StreetScenes.ChineseNewYear, (int)ChineseNewYearItems.Lantern, () => Item<StreetLantern>("Lantern", SetUpLantern));
            Prefab(StreetScenes.ChineseNewYear, (int)ChineseNewYearItems.LuckyBag, () => Item<StreetLuckyBag>("LuckyBag", SetUpLuckyBag));
            Prefab(StreetScenes.ChineseNewYear, (int)ChineseNewYearItems.RedPacket, () => Item<ItemDraggable>("RedPacket", null));
            Prefab(StreetScenes.ChineseNewYear, (int)ChineseNewYearItems.Sparkler, () => Item<StreetSparkler>("Sparkler", SetUpSparkler));
            Prefab(StreetScenes.ChineseNewYear, (int)ChineseNewYearItems.Fireworks, () => Item<StreetFireworks>("Fireworks", SetUpSparkler));
            Prefab(StreetScenes.ChineseNewYear, (int)ChineseNewYearItems.FirecrackersLantern, () => Item<StreetFirecrackersLantern>("FirecrackersLantern", SetUpFirecrackers));
            Prefab(StreetScenes.House1, (int)House1Items.Phone, () => Item<StreetHouse1Phone>("Phone", SetUpPhone));
            Prefab(StreetScenes.House1, (int)House1Items.AlarmClock, () => Item<StreetHouse1AlramClock>("AlarmClock", SetUpAlarmClock));
            Prefab(StreetScenes.School, (int)SchoolItems.ExamPaper, () => Item<SchoolExamPaper>("ExamPaper", SetUpExamPaper));
            Prefab(StreetScenes.School, (int)SchoolItems.AutoPencil, () => Item<SchoolPenItem>("AutoPencil", null));
            Prefab(StreetScenes.School, (int)SchoolItems.SchoolWorldGlobe, () => Item<SchoolWorldGlobe>("SchoolWorldGlobe", SetUpGlobe));
            Prefab(StreetScenes.PoliceStation, (int)PoliceStationItems.PrisonKey, () => Item<ItemDraggable>("PrisonKey", null));
            Prefab(StreetScenes.PoliceStation, (int)PoliceStationItems.PrisonLock, () => Item<ItemPrisonLock>("PrisonLock", SetUpPrisonLock));
            Prefab(StreetScenes.PoliceStation, (int)PoliceStationItems.Wanted, () => Item<ItemWanted>("Wanted", SetUpWanted));
            Prefab(StreetScenes.PoliceStation, (int)PoliceStationItems.GoldBar, () => Item<ItemGoldBar>("GoldBar", SetUpGoldBar));
            Prefab(StreetScenes.PoliceStation, (int)PoliceStationItems.MoneyBag, () => Item<ItemMoneyBag>("MoneyBag", SetUpMoneyBag));
            Prefab(StreetScenes.PoliceStation, (int)PoliceStationItems.DiamondRing, () => Item<ItemDiamondRing>("DiamondRing", SetUpDiamondRing));
            Prefab(StreetScenes.PoliceStation, (int)PoliceStationItems.Megaphone, () => Item<ItemMegaphone>("Megaphone", SetUpMegaphone));
            Prefab(StreetScenes.Street1, (int)Street1Items.Car, () => Item<ItemCar>("Car", SetUpCar));
            Prefab(StreetScenes.House1, (int)House1Items.FishFood, () => Item<StreetHouse1FishFood>("FishFood", SetUpFishFood));
            Prefab(StreetScenes.House1, (int)House1Items.Robot, () => Item<StreetHouse1Robot>("Robot", SetUpRobot));
            Prefab(StreetScenes.House1, (int)House1Items.XmasTree, () => Item<StreetHouse1XmasTree>("XmasTree", SetUpXmasTree));
            Prefab(StreetScenes.House1, (int)House1Items.Star, () => Item<ItemDraggable>("Star", null));
            Prefab(StreetScenes.House1, (int)House1Items.WateringCan, () => Item<WateringCan>("WateringCan", SetUpWateringCan));
            Prefab(StreetScenes.Park, (int)ParkItems.DuckFood, () => Item<StreetParkDuckFood>("DuckFood", SetUpDuckFood));
            Prefab(StreetScenes.Park, (int)ParkItems.PizzaBox, () => Item<StreetParkPizzaBox>("PizzaBox", SetUpPizzaBox));
            Prefab(StreetScenes.Supermarket, (int)SupermarketItems.ToyBall, () => Item<ItemToyBall>("ToyBall", SetUpToyBall));
            Prefab(StreetScenes.House1, (int)House1Items.Umbrella, () => Item<Umbrella>("Umbrella", SetUpUmbrella));
            Prefab(StreetScenes.Supermarket, (int)SupermarketItems.ToothbrushBlue, () => Item<ItemToothbrush>("ToothbrushBlue", SetUpToothbrush));
            Prefab(StreetScenes.House1, (int)House1Items.ToothPaste, () => Item<StreetHouse1ToothPaste>("ToothPaste", SetUpToothPaste));
            Prefab(StreetScenes.PoliceStation, (int)PoliceStationItems.WaterGun, () => Item<ItemWaterGun>("WaterGun", SetUpWaterGun));
        }

        /// <summary>
        /// Registers an area; it is entered through the TownLoader, which saves the scene left and
        /// initializes the new one. build adds the area's own scene objects.
        /// </summary>
        private static void Area(StreetScenes scene, int buildIndex, Action<GameObject, LocalSceneManager> build)
        {
            string name = scene.ToString();
            SceneManager.Register(name, buildIndex, () =>
            {
                TownScenes.BuildArea(name, (int)Games.Street + (int)StreetScenes.Street1);
                // The purposes' scene sounds beside the area's own.
                GameObject sounds = GameObject.Find("SceneSounds");
                TownEditor.Sounds(sounds, SceneSoundNames);
                if (build != null)
                {
                    GameObject root = GameObject.Find(name);
                    build(root, root.GetComponentInChildren<LocalSceneManager>());
                }
            });
        }

        private static void Prefab(StreetScenes scene, int item, Func<ItemDraggable> build)
        {
            int itemId = Id(scene, item);
            Resources.Register(TownPrefabs.ItemPath(itemId), Engine.BuildAsset(() =>
            {
                ItemDraggable draggable = build();
                draggable.ItemId = itemId;
                // In an area the item under the finger is the one drawn on top (the Town's objects are
                // sorting proxies), as TownPrefabs.BuildItem sets it.
                draggable.GetComponent<DPRaycastReceiver>().RaycastMode = DPRaycastMode.Raycast2DSorted;
                return draggable.gameObject;
            }));
        }

        #region Item builders (shared with the tests)

        /// <summary>
        /// A draggable item as a prefab holds it: box collider, raycast receiver, drag, sorted
        /// renderers with one SVG renderer, and the item component of type T, set up by setUp.
        /// </summary>
        public static T Item<T>(string name, Action<GameObject, T> setUp) where T : ItemDraggable
        {
            GameObject go = new GameObject(name);
            go.AddComponent<BoxCollider2D>().size = new Vector2(1f, 1f);
            go.AddComponent<DPRaycastReceiver>();
            go.AddComponent<DPDrag2D>();
            SortedRendererController sorted = CorePurposes.Sorted(go);
            T item = TownEditor.Serialize(go.AddComponent<T>());
            item.Set("sortedRendererController", sorted);
            if (setUp != null) setUp(go, item);
            return item;
        }

        /// <summary>An item's own sounds, loaded into the item sound manager with the scene's items.</summary>
        private static SoundInfo[] CustomSounds(ItemDraggable item, params string[] soundNames)
        {
            SoundInfo[] sounds = TownEditor.LoopingSounds(soundNames);
            ((List<SoundInfo>)item.Get("customSounds")).AddRange(sounds);
            return sounds;
        }

        /// <summary>The food data asset: the three dumpling foods and wrapper + stuffing = dumpling, and the apple Street1's animals eat.</summary>
        public static FoodManager DumplingFoodManager()
        {
            FoodManager food = ScriptableObject.CreateInstance<FoodManager>();
            List<FoodManager.FoodItemData> items = (List<FoodManager.FoodItemData>)food.Get("foodItemData");
            items.Add(Food(FoodItemTypes.DumplingWrapper, WrapperArt, false));
            items.Add(Food(FoodItemTypes.DumplingStuffing, StuffingArt, false));
            items.Add(Food(FoodItemTypes.Dumpling, DumplingArt, true));
            items.Add(Food(FoodItemTypes.Apple, SVGAsset.CreatePlaceholder("Apple", 0.8f, 0.8f), false));
            ((List<FoodManager.FoodCombinationData>)food.Get("foodCombinationData")).Add(new FoodManager.FoodCombinationData
            {
                foodType1 = FoodItemTypes.DumplingWrapper,
                foodType2 = FoodItemTypes.DumplingStuffing,
                resultType = FoodItemTypes.Dumpling,
            });
            return food;
        }

        private static FoodManager.FoodItemData Food(FoodItemTypes type, SVGAsset art, bool combination)
        {
            return new FoodManager.FoodItemData
            {
                foodType = type,
                isCombination = combination,
                foodSVGs = new List<FoodManager.BaseFoodSVGData> { new FoodManager.BaseFoodSVGData { id = 0, foodSVG = art, foodColor = Color.white, rotationConfig = new List<ItemRotationConfig>() } },
            };
        }

        /// <summary>The paint blot that combining food splashes (the blot pool takes ten).</summary>
        public static ItemBlot Blot()
        {
            return Item<ItemBlot>("ItemBlot", (go, blot) =>
            {
                GameObject art = go.Child("BlotArt");
                SVGRenderer svg = art.AddComponent<SVGRenderer>();
                svg.vectorGraphics = SVGAsset.CreatePlaceholder("Blot");
                SVGFrameAnimator frames = art.AddComponent<SVGFrameAnimator>();
                frames.frames = new[] { svg.vectorGraphics };
                blot.Set("svgRender", svg).Set("frameAnimator", frames);
                blot.ItemId = (int)SharedType.ItemBlot;
            });
        }

        /// <summary>A dumpling food (wrapper or stuffing) with its art, its own food effects and its combine area.</summary>
        public static void SetUpFood<TArea>(GameObject go, ItemConsumable food, FoodItemTypes type, SVGAsset art) where TArea : ActionAreaCombineFood
        {
            SVGRenderer visual = go.Child("Visual").AddComponent<SVGRenderer>();
            visual.vectorGraphics = art;
            GameObject areaObject = go.Child("CombineArea");
            areaObject.layer = LayerMask.NameToLayer("Area");
            areaObject.AddComponent<BoxCollider2D>().size = new Vector2(1f, 1f);
            TArea area = TownEditor.Serialize(areaObject.AddComponent<TArea>());
            area.Set("parentItem", food).Set("slotAttachPoint", areaObject.transform);
            List<ActionArea> owned = new List<ActionArea> { area };
            if (food is StreetDumplingWrapper)
            {
                // The stacking slot sits on top of the wrapper, away from where the stuffing lands.
                GameObject slotObject = go.Child("WrapperSlot", new Vector3(0f, 3f, 0f));
                slotObject.layer = LayerMask.NameToLayer("Area");
                slotObject.AddComponent<BoxCollider2D>().size = new Vector2(0.5f, 0.5f);
                ActionAreaAttachSlot slot = TownEditor.Serialize(slotObject.AddComponent<ActionAreaAttachSlot>());
                slot.Set("slotAttachPoint", slotObject.transform);
                owned.Add(slot);
                food.Set("wrapperSlot", slot);
            }
            food.Set("ownedAreas", owned).Set("foodType", type).Set("visual", visual)
                .Set("effectManager", TownEditor.VisualEffects<ItemFoodVisualEffects>(go.Child("FoodEffects")));
            CustomSounds(food, "CreateFood");
        }

        /// <summary>A lantern: its light (dark or lit art), pivot and its on/off sounds.</summary>
        public static void SetUpLantern(GameObject go, StreetLantern lantern)
        {
            SoundInfo[] sounds = CustomSounds(lantern, "LanternOn", "LanternOff");
            GameObject root = go.Child("LightRoot");
            SVGRenderer light = root.AddComponent<SVGRenderer>();
            light.vectorGraphics = LanternDark;
            lantern.Set("lightRender", light).Set("pivot", go.Child("Pivot").transform).Set("lightRoot", root.transform)
                .Set("lightOnSound", sounds[0]).Set("lightOffSound", sounds[1])
                .Set("svgDataList", new List<StreetLanternSVGData> { new StreetLanternSVGData { normal = LanternDark, lighten = LanternLit } });
        }

        /// <summary>A lucky bag (2 x 2): closed and opened art, and the slot inside it.</summary>
        public static void SetUpLuckyBag(GameObject go, StreetLuckyBag bag)
        {
            go.GetComponent<BoxCollider2D>().size = new Vector2(2f, 2f);
            GameObject closed = go.Child("Closed");
            closed.AddComponent<SVGRenderer>();
            GameObject opened = go.Child("Opened");
            opened.AddComponent<SVGRenderer>();
            GameObject slotObject = go.Child("Inside", new Vector3(0f, 0.5f, 0f));
            slotObject.layer = LayerMask.NameToLayer("Area");
            slotObject.AddComponent<BoxCollider2D>().size = new Vector2(1f, 1f);
            ActionAreaAttachSlot inside = TownEditor.Serialize(slotObject.AddComponent<ActionAreaAttachSlot>());
            inside.Set("slotAttachPoint", slotObject.transform);
            bag.Set("ownedAreas", new List<ActionArea> { inside }).Set("insideSlotArea", inside)
                .Set("closedSVGList", new List<SVGRenderer> { closed.GetComponent<SVGRenderer>() })
                .Set("openedSVGList", new List<SVGRenderer> { opened.GetComponent<SVGRenderer>() });
        }

        /// <summary>A phone: its lit screen (off) and its ring particles.</summary>
        public static void SetUpPhone(GameObject go, StreetHouse1Phone phone)
        {
            GameObject screen = go.Child("Screen");
            screen.SetActive(false);
            phone.Set("onScreenEffect", screen).Set("particleEffect", TownEditor.Effect(go, "Ring", go.GetComponent<SortedRendererController>()));
            CustomSounds(phone, "Phone");
        }

        /// <summary>An alarm clock: a looping shake animation, note particles and its ring sound.</summary>
        public static void SetUpAlarmClock(GameObject go, StreetHouse1AlramClock clock)
        {
            AnimationClip clip = new AnimationClip();
            clip.name = "Shake";
            clip.length = 0.2f;
            clip.isLooping = true;
            Animation shake = go.Child("Body").AddComponent<Animation>();
            shake.playAutomatically = false;
            shake.clip = clip;
            clock.Set("animation", shake).Set("particle", TownEditor.Effect(go, "Notes", go.GetComponent<SortedRendererController>()));
            CustomSounds(clock, "AlarmClock");
        }

        /// <summary>An exam paper: its art (blank, or one of the written papers) and the writing area a pen passes over.</summary>
        public static void SetUpExamPaper(GameObject go, SchoolExamPaper paper)
        {
            SVGRenderer art = go.Child("PaperArt").AddComponent<SVGRenderer>();
            GameObject areaObject = go.Child("WritingArea");
            areaObject.layer = LayerMask.NameToLayer("Area");
            areaObject.AddComponent<BoxCollider2D>().size = new Vector2(1.5f, 1.5f);
            SchoolExamPaperArea area = TownEditor.Serialize(areaObject.AddComponent<SchoolExamPaperArea>());
            area.mSchoolExamPaper = paper;
            paper.Set("ownedAreas", new List<ActionArea> { area });
            paper.Set("currentSVGRender", art).Set("originalPapersSVG", PaperBlank).Set("papersSVG", PaperWritten)
                .Set("mRaycastReceiver", go.GetComponent<DPRaycastReceiver>());
        }

        /// <summary>A globe: its spin frames (played once a touch) and its tap sound.</summary>
        public static void SetUpGlobe(GameObject go, SchoolWorldGlobe globe)
        {
            GameObject art = go.Child("GlobeArt");
            art.AddComponent<SVGRenderer>();
            StreetSVGAnimator spin = TownEditor.Serialize(art.AddComponent<StreetSVGAnimator>());
            spin.playOnAwake = false;
            spin.loops = 1;
            spin.Set("frames", GlobeFrames);
            globe.Set("mAnimator", spin).Set("mReceiver", go.GetComponent<DPRaycastReceiver>()).Set("tapSound", "Globe");
            CustomSounds(globe, "Globe");
        }

        /// <summary>
        /// A prison lock: its closed/open frames, the key slot the key (only the key prefab, as its
        /// filter lists it) is dropped into, and the shake pivot. The animation end reports to the
        /// lock, as the prefab wires it in the inspector.
        /// </summary>
        public static void SetUpPrisonLock(GameObject go, ItemPrisonLock item)
        {
            GameObject art = go.Child("LockArt");
            SVGRenderer svg = art.AddComponent<SVGRenderer>();
            svg.vectorGraphics = LockClosed;
            StreetSVGAnimator animator = TownEditor.Serialize(art.AddComponent<StreetSVGAnimator>());
            animator.playOnAwake = false;
            animator.loops = 1;
            animator.Set("frames", new[] { LockClosed, LockOpen });
            UnityEditor.Events.UnityEventTools.AddPersistentListener(animator.OnComplete, item.OnAnimationFinished);

            GameObject slotObject = go.Child("KeySlot");
            slotObject.layer = LayerMask.NameToLayer("Area");
            slotObject.AddComponent<BoxCollider2D>().size = new Vector2(1f, 1f);
            ActionAreaAttachSlot slot = TownEditor.Serialize(slotObject.AddComponent<ActionAreaAttachSlot>());
            slot.Set("slotAttachPoint", slotObject.transform);
            GameObject key = Resources.Load<GameObject>(TownPrefabs.ItemPath(Id(StreetScenes.PoliceStation, (int)PoliceStationItems.PrisonKey)));
            CorePurposes.AcceptIds(slot, new List<ItemDraggable> { key.GetComponent<ItemDraggable>() });
            item.Set("ownedAreas", new List<ActionArea> { slot });
            item.Set("svgRender", svg).Set("animator", animator).Set("keySlot", slot).Set("shakePivot", go.transform);
        }

        /// <summary>A wanted poster: the picture it prints and the print effect.</summary>
        public static void SetUpWanted(GameObject go, ItemWanted poster)
        {
            GameObject printer = go.Child("PrintEffect");
            printer.AddComponent<SpriteRenderer>();
            poster.Set("pictureSprite", go.Child("Picture").AddComponent<SpriteRenderer>()).Set("printEffectSprite", printer.transform);
        }

        /// <summary>A car (2 x 1) whose two tyres turn -30 degrees a unit it is dragged.</summary>
        public static void SetUpCar(GameObject go, ItemCar car)
        {
            go.GetComponent<BoxCollider2D>().size = new Vector2(2f, 1f);
            Transform front = go.Child("FrontTyre").transform;
            Transform back = go.Child("BackTyre").transform;
            StreetStreet1CarTire tyres = go.AddComponent<StreetStreet1CarTire>()
                .Set("tires", new[] { front, back }).Set("itemDraggable", car).Set("tireRadius", -30f);
            ((List<Component>)car.Get("initializeableComponents")).Add(tyres);
        }

        /// <summary>An SVG frame animation (played once) of placeholder frames on its own renderer.</summary>
        public static StreetSVGAnimator Frames(GameObject go, string name, int count)
        {
            go.AddComponent<SVGRenderer>();
            SVGAsset[] frames = new SVGAsset[count];
            for (int i = 0; i < count; i++) frames[i] = SVGAsset.CreatePlaceholder(name + i);
            StreetSVGAnimator animator = TownEditor.Serialize(go.AddComponent<StreetSVGAnimator>());
            animator.playOnAwake = false;
            animator.loops = 1;
            return animator.Set("frames", frames);
        }

        /// <summary>A sparkler or fireworks: its stick art, its burning effect and looping sound; the touch box lights it.</summary>
        public static void SetUpSparkler(GameObject go, StreetSparkler sparkler)
        {
            SVGRenderer art = go.Child("Stick").AddComponent<SVGRenderer>();
            SoundInfo[] sounds = CustomSounds(sparkler, sparkler is StreetFireworks ? "Fireworks" : "Sparkler");
            sparkler.Set("svgRender", art).Set("svgList", new List<SVGAsset> { SVGAsset.CreatePlaceholder(go.name) })
                .Set("effect", TownEditor.Effect(go, "Sparks", go.GetComponent<SortedRendererController>()))
                .Set("sound", sounds[0]).Set("tapCollider", go.GetComponent<BoxCollider2D>());
        }

        /// <summary>A firecrackers lantern: a lantern whose light is a crackling effect and sound.</summary>
        public static void SetUpFirecrackers(GameObject go, StreetFirecrackersLantern lantern)
        {
            SetUpLantern(go, lantern);
            lantern.Set("effect", TownEditor.Effect(go, "Crackers", go.GetComponent<SortedRendererController>()));
        }

        /// <summary>A gold bar whose shine (three frames) replays by itself.</summary>
        public static void SetUpGoldBar(GameObject go, ItemGoldBar bar)
        {
            bar.Set("animation", Frames(go.Child("Shine"), "GoldShine", 3));
        }

        /// <summary>A money bag with the effect it shows while dragged.</summary>
        public static void SetUpMoneyBag(GameObject go, ItemMoneyBag bag)
        {
            bag.Set("effect", TownEditor.Effect(go, "Coins", go.GetComponent<SortedRendererController>()));
        }

        /// <summary>The looks of the diamond rings by type.</summary>
        public static readonly SVGAsset[] RingArt = { SVGAsset.CreatePlaceholder("Diamond01"), SVGAsset.CreatePlaceholder("Diamond02") };

        /// <summary>The diamond ring data asset: the picture of each ring type.</summary>
        public static DiamondRingManager DiamondRings()
        {
            DiamondRingManager rings = ScriptableObject.CreateInstance<DiamondRingManager>();
            List<DiamondRingManager.DiamondRingItemData> list = (List<DiamondRingManager.DiamondRingItemData>)rings.Get("listDiamondRingItemData");
            list.Add(new DiamondRingManager.DiamondRingItemData { type = DiamondRingType.Diamond01, svg = RingArt[0] });
            list.Add(new DiamondRingManager.DiamondRingItemData { type = DiamondRingType.Diamond02, svg = RingArt[1] });
            return rings;
        }

        /// <summary>A diamond ring (type 01): its picture and the sparkle it shows while dragged.</summary>
        public static void SetUpDiamondRing(GameObject go, ItemDiamondRing ring)
        {
            SVGRenderer visual = go.Child("Ring").AddComponent<SVGRenderer>();
            visual.vectorGraphics = RingArt[0];
            ring.Set("diamondRingType", DiamondRingType.Diamond01).Set("visual", visual)
                .Set("effect", TownEditor.Effect(go, "Sparkle", go.GetComponent<SortedRendererController>()));
        }

        /// <summary>A megaphone: its two calls, played in turn on taps.</summary>
        public static void SetUpMegaphone(GameObject go, ItemMegaphone megaphone)
        {
            // Calls, not loops: the next tap waits until the last call has ended.
            foreach (SoundInfo call in CustomSounds(megaphone, "MegaphoneCall1", "MegaphoneCall2")) call.loop = false;
        }

        /// <summary>The fish food box: its model tips 120 degrees over the tank and pours flakes.</summary>
        public static void SetUpFishFood(GameObject go, StreetHouse1FishFood food)
        {
            food.Set("itemmodel", go.Child("Model").transform).Set("pouringRotation", 120f)
                .Set("particle", TownEditor.Effect(go, "Flakes", go.GetComponent<SortedRendererController>()));
            CustomSounds(food, "FishFood");
        }

        /// <summary>A robot: two waving hands and its eyes (frame animator with a helper).</summary>
        public static void SetUpRobot(GameObject go, StreetHouse1Robot robot)
        {
            GameObject eyes = go.Child("Eyes");
            SVGFrameAnimator frames = eyes.AddComponent<SVGFrameAnimator>();
            frames.frames = new[] { SVGAsset.CreatePlaceholder("EyesOpen"), SVGAsset.CreatePlaceholder("EyesLit") };
            SVGFrameAnimatorHelper helper = eyes.AddComponent<SVGFrameAnimatorHelper>().Set("svgFrameAnimator", frames);
            robot.Set("leftHand", Frames(go.Child("LeftHand"), "RobotLeftHand", 3)).Set("rightHand", Frames(go.Child("RightHand"), "RobotRightHand", 3))
                .Set("eyes", helper);
            CustomSounds(robot, "Robot");
        }

        /// <summary>Where the xmas tree's star slot sits on it (local; the tree is 2 x 3).</summary>
        public static readonly Vector3 XmasStarSlot = new Vector3(0f, 1.1f, 0f);

        /// <summary>
        /// An xmas tree (2 x 3): a star slot at the top, four ball slots and, sixth, the bottom area;
        /// the star and ball items it knows by item id.
        /// </summary>
        public static void SetUpXmasTree(GameObject go, StreetHouse1XmasTree tree)
        {
            go.GetComponent<BoxCollider2D>().size = new Vector2(2f, 3f);
            Vector3[] places = { XmasStarSlot, new Vector3(-0.5f, 0.3f, 0f), new Vector3(0.5f, 0.3f, 0f), new Vector3(-0.6f, -0.5f, 0f), new Vector3(0.6f, -0.5f, 0f) };
            List<ActionArea> areas = new List<ActionArea>();
            for (int i = 0; i < places.Length; i++)
            {
                GameObject slotObject = go.Child(i == 0 ? "StarSlot" : "BallSlot" + i, places[i]);
                slotObject.layer = LayerMask.NameToLayer("Area");
                slotObject.AddComponent<BoxCollider2D>().size = new Vector2(0.6f, 0.6f);
                ActionAreaAttachSlot slot = TownEditor.Serialize(slotObject.AddComponent<ActionAreaAttachSlot>());
                slot.Set("slotAttachPoint", slotObject.transform);
                areas.Add(slot);
            }
            GameObject bottomObject = go.Child("Bottom", new Vector3(0f, -1.3f, 0f));
            bottomObject.layer = LayerMask.NameToLayer("Area");
            bottomObject.AddComponent<BoxCollider2D>().size = new Vector2(1.6f, 0.4f);
            areas.Add(TownEditor.Serialize(bottomObject.AddComponent<ActionAreaAttach>()));
            tree.Set("ownedAreas", areas)
                .Set("stars", new[] { Ornament(Id(StreetScenes.House1, (int)House1Items.Star)) })
                .Set("balls", new[] { Ornament(Id(StreetScenes.House1, (int)House1Items.Ball1)), Ornament(Id(StreetScenes.House1, (int)House1Items.Ball2)) });
            CustomSounds(tree, "ChristmasStar", "ChristmasBall");
        }

        /// <summary>An ornament the tree refers to (only its item id counts).</summary>
        private static ItemDraggable Ornament(int itemId)
        {
            return Engine.BuildAsset(() =>
            {
                ItemDraggable ornament = new GameObject("Ornament" + itemId).AddComponent<ItemDraggable>();
                ornament.ItemId = itemId;
                return ornament;
            });
        }

        /// <summary>A watering can: its model tips 45 degrees and pours while dragged.</summary>
        public static void SetUpWateringCan(GameObject go, WateringCan can)
        {
            can.Set("model", go.Child("Model").transform).Set("particle", TownEditor.Effect(go, "Water", go.GetComponent<SortedRendererController>()));
        }

        /// <summary>Duck food: tipped over (-60 degrees) while dragged.</summary>
        public static void SetUpDuckFood(GameObject go, StreetParkDuckFood food)
        {
            food.OriginalRotation = Vector3.zero;
            food.TargetRotation = new Vector3(0f, 0f, -60f);
        }

        /// <summary>
        /// A pizza box (2 x 1): its lid (door mechanism, closed) with the open and close sounds,
        /// and the slot inside, open only while the lid is.
        /// </summary>
        public static void SetUpPizzaBox(GameObject go, StreetParkPizzaBox box)
        {
            go.GetComponent<BoxCollider2D>().size = new Vector2(2f, 1f);
            GameObject slotObject = go.Child("Inside", new Vector3(0f, 0.2f, 0f));
            slotObject.layer = LayerMask.NameToLayer("Area");
            slotObject.AddComponent<BoxCollider2D>().size = new Vector2(1.2f, 0.6f);
            ActionAreaAttachSlot inside = TownEditor.Serialize(slotObject.AddComponent<ActionAreaAttachSlot>());
            inside.Set("slotAttachPoint", slotObject.transform);
            DoorMechanism lid = TownEditor.Serialize(go.Child("Lid").AddComponent<DoorMechanism>())
                .Set("disabledAreasWhenClosed", new ActionArea[] { inside })
                .Set("openSound", "PizzaBoxOpen").Set("closeSound", "PizzaBoxClose");
            box.Set("ownedAreas", new List<ActionArea> { inside }).Set("doorMechanism", lid);
            ((List<Component>)box.Get("initializeableComponents")).Add(lid);
        }

        /// <summary>
        /// A dumpling stuffing bowl: stuffing dropped in hides inside it and fills the stuffing art
        /// (up to 3 stuffings); a touch on the stuffing above the rim (wired as in the inspector)
        /// pulls one out into the finger.
        /// </summary>
        public static void SetUpStuffingBowl(GameObject go, StreetDumplingStuffingBowl bowl)
        {
            GameObject fill = go.Child("StuffingFill", new Vector3(0f, 0.2f, 0f));
            fill.AddComponent<SVGRenderer>().vectorGraphics = StuffingArt;
            GameObject areaObject = go.Child("StuffingArea", new Vector3(0f, 0.2f, 0f));
            areaObject.layer = LayerMask.NameToLayer("Area");
            areaObject.AddComponent<BoxCollider2D>().size = new Vector2(1f, 0.6f);
            StreetDumplingStuffingBowlStuffingArea area = TownEditor.Serialize(areaObject.AddComponent<StreetDumplingStuffingBowlStuffingArea>());
            // The stuffing above the rim (0.2 high, just above the bowl's own 1 x 1 box).
            GameObject tapObject = go.Child("StuffingTap", new Vector3(0f, 0.6f, 0f));
            ObjectTappable tap = CorePurposes.Tappable<ObjectTappable>(tapObject, new Vector2(0.8f, 0.2f));
            // Its own renderer sorts it (and lets it take touches) above the floor behind it.
            SpriteRenderer tapRenderer = tapObject.AddComponent<SpriteRenderer>();
            tapRenderer.sortingOrder = 1;
            tap.Set("sortingRenderer", tapRenderer);
            tapObject.GetComponent<DPRaycastReceiver>().RaycastMode = DPRaycastMode.Raycast2DSorted;
            UnityEditor.Events.UnityEventTools.AddPersistentListener((DPRaycastHitEvent)tap.Get("TouchAction"), bowl.OnStuffingTouch);
            bowl.Set("stuffingSVG", fill.transform).Set("totalStuffing", 3).Set("stuffingArea", area)
                .Set("tapCollider", tapObject.GetComponent<BoxCollider2D>())
                .Set("ownedAreas", new List<ActionArea> { area });
            ((List<Component>)bowl.Get("initializeableComponents")).Add(tap);
        }

        /// <summary>
        /// A dumpling plate (1.6 x 0.6): its area holds food, or else other items snapped to its
        /// middle, never both.
        /// </summary>
        public static void SetUpDumplingPlate(GameObject go, ItemDraggable plate)
        {
            go.GetComponent<BoxCollider2D>().size = new Vector2(1.6f, 0.6f);
            GameObject areaObject = go.Child("PlateArea", new Vector3(0f, 0.1f, 0f));
            areaObject.layer = LayerMask.NameToLayer("Area");
            areaObject.AddComponent<BoxCollider2D>().size = new Vector2(1.6f, 0.6f);
            StreetDumplingPlateArea area = TownEditor.Serialize(areaObject.AddComponent<StreetDumplingPlateArea>());
            area.Set("itemAttachPoint", areaObject.transform);
            plate.Set("ownedAreas", new List<ActionArea> { area });
        }

        /// <summary>The toy ball looks by type (svg1 clicked, svg2 not).</summary>
        public static readonly SVGAsset[] PandaBall = { SVGAsset.CreatePlaceholder("PandaBallClicked"), SVGAsset.CreatePlaceholder("PandaBall") };

        /// <summary>The toy ball data asset.</summary>
        public static ToyBallManager ToyBalls()
        {
            return ScriptableObject.CreateInstance<ToyBallManager>().Set("toyBallSVGs", new[]
            {
                new ToyBallManager.ToyBallSVG { toyBallType = ToyBallType.panda, svg1 = PandaBall[0], svg2 = PandaBall[1] },
            });
        }

        /// <summary>A panda toy ball: its look changes on a tap.</summary>
        public static void SetUpToyBall(GameObject go, ItemToyBall ball)
        {
            SVGRenderer visual = go.Child("Ball").AddComponent<SVGRenderer>();
            visual.vectorGraphics = PandaBall[1];
            ball.Set("toyBallType", ToyBallType.panda).Set("visual", visual);
        }

        /// <summary>An umbrella: its opening animation (three frames), played open in a hand and closed out of it.</summary>
        public static void SetUpUmbrella(GameObject go, Umbrella umbrella)
        {
            umbrella.Set("animation", Frames(go.Child("Canopy"), "Umbrella", 3));
            CustomSounds(umbrella, "Umbrella");
        }

        /// <summary>
        /// A toothbrush: its normal and held frames, the readied art and sparkle a tap shows, and its
        /// bristles (0.4 above its middle), the only point that brushes a mouth.
        /// </summary>
        public static void SetUpToothbrush(GameObject go, ItemToothbrush brush)
        {
            GameObject frameObject = go.Child("Frames");
            SVGRenderer frameArt = frameObject.AddComponent<SVGRenderer>();
            frameArt.vectorGraphics = SVGAsset.CreatePlaceholder("Toothbrush0");
            SVGFrameAnimator frame = frameObject.AddComponent<SVGFrameAnimator>();
            frame.frames = new[] { frameArt.vectorGraphics, SVGAsset.CreatePlaceholder("Toothbrush1") };
            SVGRenderer clicked = go.Child("Readied").AddComponent<SVGRenderer>();
            clicked.vectorGraphics = SVGAsset.CreatePlaceholder("ToothbrushReadied");
            clicked.gameObject.SetActive(false);
            GameObject sparkle = go.Child("Sparkle");
            sparkle.AddComponent<ParticleSystem>();
            SimpleParticlePlayer player = TownEditor.Serialize(sparkle.AddComponent<SimpleParticlePlayer>());
            brush.Set("svgClicked", clicked).Set("simpleParticlePlayer", player).Set("frame", frame)
                .Set("raycastTransforms", new List<Transform> { go.Child("Bristles", new Vector3(0f, 0.4f, 0f)).transform });
            ((List<Component>)brush.Get("initializeableComponents")).Add(player);
            CustomSounds(brush, "ToothbrushReady", "ToothbrushBrush");
        }

        /// <summary>Toothpaste: its model tips while dragged and squeezes paste (its effect).</summary>
        public static void SetUpToothPaste(GameObject go, StreetHouse1ToothPaste paste)
        {
            paste.Set("model", go.Child("Model").transform).Set("particle", TownEditor.Effect(go, "Paste", go.GetComponent<SortedRendererController>()));
        }

        /// <summary>A water gun: its spray effect and sounds, played while an awake animal holds it.</summary>
        public static void SetUpWaterGun(GameObject go, ItemWaterGun gun)
        {
            gun.Set("effect", TownEditor.Effect(go, "Spray", go.GetComponent<SortedRendererController>()));
            CustomSounds(gun, "WaterGun", "WateringCan");
        }

        #endregion

        #region Scene objects (shared with the tests)

        /// <summary>The School's scene objects: the prison cell door the lock hangs on.</summary>
        public static void BuildSchoolObjects(GameObject root, LocalSceneManager manager)
        {
            ActionAreaAttachSlot holder;
            DoorMechanism door = CellDoor(root, CellDoorPosition, CellLockPosition, out holder);
            ((List<Component>)manager.Get("initializeableComponents")).Add(door);
            ((List<ActionArea>)manager.Get("ownedAreas")).Add(holder);
            // The car never attaches to an area (ItemCar.TryToAttach), so it is a scene object, not saved: it stays
            // where it is dropped until the School is loaded again.
            ItemCar car = Item<ItemCar>("Car", SetUpCar);
            car.transform.SetParent(root.transform, false);
            car.transform.position = SchoolCarPosition;
            car.ItemId = Id(StreetScenes.Street1, (int)Street1Items.Car);
            car.GetComponent<DPRaycastReceiver>().RaycastMode = DPRaycastMode.Raycast2DSorted;
            ((List<Component>)manager.Get("initializeableComponents")).Add(car);
        }

        /// <summary>Where the School's car (a scene object) stands (world).</summary>
        public static readonly Vector3 SchoolCarPosition = new Vector3(3.5f, UpperRow, 0f);

        /// <summary>
        /// A prison cell door (closed) and the slot its lock hangs in: while the door is closed the
        /// slot and the lock in it are inactive, which opens the lock's key slot.
        /// </summary>
        public static DoorMechanism CellDoor(GameObject parent, Vector3 position, Vector3 lockPosition, out ActionAreaAttachSlot holder)
        {
            GameObject doorObject = parent.Child("CellDoor");
            doorObject.transform.position = position;
            doorObject.AddComponent<SVGRenderer>();
            GameObject holderObject = doorObject.Child(CellLockHolder);
            holderObject.transform.position = lockPosition;
            holderObject.layer = LayerMask.NameToLayer("Area");
            holderObject.AddComponent<BoxCollider2D>().size = new Vector2(1f, 1f);
            holder = TownEditor.Serialize(holderObject.AddComponent<ActionAreaAttachSlot>());
            holder.Set("slotAttachPoint", holderObject.transform);
            return TownEditor.Serialize(doorObject.AddComponent<DoorMechanism>())
                .Set("isOpen", false)
                .Set("disabledAreasWhenClosed", new ActionArea[] { holder })
                .Set("openSound", "Door_Open").Set("closeSound", "Door_Close");
        }

        /// <summary>The Park's scene objects: the fish tank and the vending machine.</summary>
        public static void BuildParkObjects(GameObject root, LocalSceneManager manager)
        {
            List<Component> initialize = (List<Component>)manager.Get("initializeableComponents");
            StreetHouse1FishFeedArea feedArea;
            ObjectTappable fishTap;
            StreetHouse1Fish fish = FishTank(root, FishTankPosition, FishFeedAreaPosition, out feedArea, out fishTap);
            initialize.Add(fish);
            initialize.Add(fishTap);
            ObjectTappable button;
            ActionAreaAttachSlot tray;
            StreetParkVendingMachineArea machine = VendingMachine(root, VendingMachinePosition, VendingTrayPosition, VendingButtonPosition, out tray, out button);
            initialize.Add(button);
            List<ActionArea> owned = (List<ActionArea>)manager.Get("ownedAreas");
            owned.Add(feedArea);
            owned.Add(machine);
            owned.Add(tray);

            // The animals the tooth care, the water gun and the umbrella are for.
            SoundPlayer sceneSounds = (SoundPlayer)manager.Get("soundPlayer");
            TownEditor.Sounds(sceneSounds.gameObject.Child("AnimalSounds"), AnimalPurposes.SoundNames);
            GameObject animals = root.Child("ParkAnimals");
            // The two animals (a cat, and a kitten on a ledge: the shared animal prefab) are placed by the default save data.
            ActionAreaAttach ledge = CorePurposes.Area<ActionAreaAttach>(animals, "CalfLedge", ParkCalfPosition, new Vector2(1.6f, 0.4f));
            CorePurposes.AcceptTypes(ledge, typeof(Animal));
            owned.Add(ledge);
            ToothbrushWatcher watcher;
            ActionAreaAttachSlot cup = ToothbrushCup(animals, ToothbrushCupPosition, out watcher);
            TownEditor.Serialize(animals);
            initialize.Add(watcher);
            owned.Add(cup);
            // The car is a scene object (not saved); its seat is the scene's, so a rider is saved with the Park.
            ItemCar car = SeatedCar(root, ParkCarPosition);
            initialize.Add(car);
            owned.Add(((List<ActionArea>)car.Get("ownedAreas"))[0]);
        }

        /// <summary>
        /// A car (SetUpCar's, tyres and all) with a seat on top: the seat (1.2 x 0.6) takes animals
        /// and is the car's own area; the car can be touched only while someone rides it. A rider is
        /// pushed off to a point of the ground line left of the car when another animal is seated.
        /// </summary>
        public static ItemCar SeatedCar(GameObject parent, Vector3 position)
        {
            ItemCar car = Item<ItemCar>("SeatedCar", SetUpCar);
            GameObject go = car.gameObject;
            go.transform.SetParent(parent.transform, false);
            go.transform.position = position;
            car.ItemId = Id(StreetScenes.Street1, (int)Street1Items.Car);
            car.GetComponent<DPRaycastReceiver>().RaycastMode = DPRaycastMode.Raycast2DSorted;

            GameObject seatObject = go.Child("Seat", new Vector3(0f, 0.3f, 0f));
            seatObject.layer = LayerMask.NameToLayer("Area");
            seatObject.AddComponent<BoxCollider2D>().size = new Vector2(1.2f, 0.6f);
            GameObject adult = seatObject.Child("AdultPoint", new Vector3(0f, -0.3f, 0f));
            GameObject child = seatObject.Child("ChildPoint", new Vector3(0f, -0.1f, 0f));
            GameObject ground = go.Child("PushOffGround", new Vector3(-1.9f, -0.8f, 0f));
            EdgeCollider2D edge = ground.AddComponent<EdgeCollider2D>();
            edge.points = new[] { new Vector2(-0.3f, 0f), new Vector2(0.3f, 0f) };
            edge.enabled = false;
            GameObject particles = seatObject.Child("Exhaust");
            SimpleParticlePlayer exhaust = TownEditor.Serialize(particles.AddComponent<SimpleParticlePlayer>());
            exhaust.Set("particle", particles.AddComponent<ParticleSystem>());

            StreetStreet1CarAttachArea seat = TownEditor.Serialize(seatObject.AddComponent<StreetStreet1CarAttachArea>());
            seat.Set("slotAttachPoint", adult.transform).Set("attachPointAdult", adult.transform).Set("attachPointChild", child.transform)
                .Set("edgeCollider2d", edge).Set("dragColliders", new Collider2D[] { go.GetComponent<BoxCollider2D>() })
                .Set("particlePlayer", exhaust).Set("drag", go.GetComponent<DPDrag2D>());
            CorePurposes.AcceptTypes(seat, typeof(Animal));
            car.Set("ownedAreas", new List<ActionArea> { seat });
            ((List<Component>)car.Get("initializeableComponents")).Add(exhaust);
            return car;
        }

        /// <summary>
        /// A toothbrush cup (0.8 x 0.6): its slot takes toothbrushes only, and its watcher keeps a
        /// toothbrush in it from being readied by a tap.
        /// </summary>
        public static ActionAreaAttachSlot ToothbrushCup(GameObject parent, Vector3 position, out ToothbrushWatcher watcher)
        {
            GameObject cupObject = parent.Child("ToothbrushCup");
            cupObject.transform.position = position;
            cupObject.AddComponent<SVGRenderer>();
            GameObject slotObject = cupObject.Child("CupSlot");
            slotObject.layer = LayerMask.NameToLayer("Area");
            slotObject.AddComponent<BoxCollider2D>().size = new Vector2(0.8f, 0.6f);
            ActionAreaAttachSlot slot = TownEditor.Serialize(slotObject.AddComponent<ActionAreaAttachSlot>());
            slot.Set("slotAttachPoint", slotObject.transform);
            CorePurposes.AcceptTypes(slot, typeof(ItemToothbrush));
            watcher = cupObject.AddComponent<ToothbrushWatcher>().Set("actionAreas", new ActionAreaAttach[] { slot });
            return slot;
        }

        /// <summary>
        /// A fish tank: its water (the fish's bounds) with a tap box wired (as in the inspector)
        /// to the fish, the goldfish (swim, tap and blink art, bubbles on a path) and the feed area
        /// above the water.
        /// </summary>
        public static StreetHouse1Fish FishTank(GameObject parent, Vector3 position, Vector3 feedPosition, out StreetHouse1FishFeedArea feedArea, out ObjectTappable tap)
        {
            GameObject tank = parent.Child("FishTank");
            tank.transform.position = position;
            GameObject waterObject = tank.Child("Water");
            BoxCollider2D water = waterObject.AddComponent<BoxCollider2D>();
            water.size = new Vector2(3f, 2f);
            GameObject fishObject = tank.Child("Goldfish");
            SVGRenderer swim = fishObject.Child("Swim").AddComponent<SVGRenderer>();
            SVGRenderer tapArt = fishObject.Child("Tap").AddComponent<SVGRenderer>();
            StreetSVGAnimator blink = Frames(fishObject.Child("Blink"), "FishEye", 2);
            List<SVGRenderer> bubbles = new List<SVGRenderer>();
            for (int i = 0; i < 3; i++) bubbles.Add(tapArt.gameObject.Child("Bubble" + i).AddComponent<SVGRenderer>());
            DG.Tweening.DOTweenPath path = fishObject.Child("BubblePath").AddComponent<DG.Tweening.DOTweenPath>();
            path.wps = new List<Vector3> { position + new Vector3(0f, 0.5f, 0f), position + new Vector3(-0.1f, 1f, 0f), position + new Vector3(0.1f, 1.5f, 0f) };
            path.pathType = DG.Tweening.PathType.CatmullRom;
            StreetHouse1Fish fish = TownEditor.Serialize(fishObject.AddComponent<StreetHouse1Fish>());
            fish.Set("boundaries", water).Set("blinkAnim", blink).Set("swimSVG", new[] { swim }).Set("tapSVG", tapArt)
                .Set("bubbleSVG", bubbles.ToArray()).Set("path", path);

            // The glass: a tap on the water (behind the items) is passed to the fish.
            GameObject glass = tank.Child("Glass", new Vector3(0f, 0f, 1f));
            tap = CorePurposes.Tappable<ObjectTappable>(glass, new Vector2(3f, 2f));
            tap.Set("sortingRenderer", glass.AddComponent<SpriteRenderer>());
            // The glass, not the water behind it, takes the touch (it is drawn above the water).
            glass.GetComponent<DPRaycastReceiver>().RaycastMode = DPRaycastMode.Raycast2DSorted;
            StreetHouse1Fish target = fish;
            UnityEditor.Events.UnityEventTools.AddPersistentListener((DPRaycastHitEvent)tap.Get("TouchAndReleaseAction"), h => target.OnClick());

            GameObject feedObject = tank.Child("FeedArea");
            feedObject.transform.position = feedPosition;
            feedObject.layer = LayerMask.NameToLayer("Area");
            feedObject.AddComponent<BoxCollider2D>().size = new Vector2(3f, 1f);
            feedArea = TownEditor.Serialize(feedObject.AddComponent<StreetHouse1FishFeedArea>());
            feedArea.Set("fish", fish);
            return fish;
        }

        /// <summary>
        /// A vending machine (2 x 3): it keeps items dropped on it on its shelf; its button (wired
        /// as in the inspector) slides one out to the tray below.
        /// </summary>
        public static StreetParkVendingMachineArea VendingMachine(GameObject parent, Vector3 position, Vector3 trayPosition, Vector3 buttonPosition, out ActionAreaAttachSlot tray, out ObjectTappable button)
        {
            GameObject machineObject = parent.Child("VendingMachine");
            machineObject.transform.position = position;
            machineObject.layer = LayerMask.NameToLayer("Area");
            machineObject.AddComponent<BoxCollider2D>().size = new Vector2(2f, 3f);
            GameObject trayObject = machineObject.Child("Tray");
            trayObject.transform.position = trayPosition;
            trayObject.layer = LayerMask.NameToLayer("Area");
            trayObject.AddComponent<BoxCollider2D>().size = new Vector2(1f, 0.5f);
            tray = TownEditor.Serialize(trayObject.AddComponent<ActionAreaAttachSlot>());
            tray.Set("slotAttachPoint", trayObject.transform);
            GameObject shelf = machineObject.Child("Shelf0", new Vector3(0f, 1f, 0f));
            GameObject exit = machineObject.Child("Exit");
            exit.transform.position = trayPosition;
            StreetParkVendingMachineArea machine = TownEditor.Serialize(machineObject.AddComponent<StreetParkVendingMachineArea>());
            machine.Set("duration", 0.5f).Set("targetActionArea", tray).Set("exitPoint", exit.transform)
                .Set("positionPoints", new[] { shelf.transform });

            GameObject buttonObject = parent.Child("VendingButton");
            buttonObject.transform.position = buttonPosition;
            button = CorePurposes.Tappable<ObjectTappable>(buttonObject, new Vector2(0.8f, 0.8f));
            button.Set("sortingRenderer", buttonObject.AddComponent<SpriteRenderer>());
            StreetParkVendingMachineArea target = machine;
            UnityEditor.Events.UnityEventTools.AddPersistentListener((DPRaycastHitEvent)button.Get("TouchAndReleaseAction"), h => target.DropItem());
            return machine;
        }

        #endregion
    }
}
