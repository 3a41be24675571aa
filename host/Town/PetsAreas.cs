// Host: the Pets game's places, each a Town area (TownScenes.BuildArea) holding one instance of each purpose
// the Pets code offers, built with the components and fields its code uses: the amusement park (fan, a park
// map and a scene animal to hold it), the enchanted cafe (ice-cream container with balls and their fruit
// add-on slot, a fruit, egg hatching in a nest), the fairytale ride (spell book, cauldron and fly book; throne
// seat with the magic mirror and a guard; crystal ball; a magic potion poured into the cauldron; the castle's props:
// sword stand, string, wood box and cap, wood pile, giant axe and beanstalk, small black ball, gold coin and egg, the
// big cake and its piece, the rotating door), the first-aid centre (syringe and medicine bottle), the pet resort (pet
// box, mud pool and swimming pool (a float area) with a pet, hotel rooms, big cake and candy jar, poop bag and a poop
// on the lawn; the bakery: pastry bag, flour bowl, cupcake and big cake molds in their trays, oven), and the Pets start scene
// (PetsStartSceneAnimator). The static
// objects stand in each area's floor; the draggable items are prefabs under GameItems/<Game>/<Scene>/<Item>,
// placed by Resources/defaultsavedataPets.json.
// The tests of tests/Town/Pets build the same purposes with these builders. Missing art is a blank placeholder.
using System;
using System.Collections.Generic;
using DRATEREX.Town;
using DRATEREX.Town.Core;
using DRATEREX.Town.Mall;
using DRATEREX.Town.Pets;
using SVGImporter;
using UnityEngine;
using UnityEngine.SceneManagement;
using ZenvoRix;

namespace TownHost.Town
{
    public static partial class PetsAreas
    {
        /// <summary>The layer of drop areas: items raycast it, the camera's touches do not.</summary>
        public const int AreaLayer = 8;

        public static readonly string AmusementPark = PetsScenes.AmusementPark.ToString();
        public static readonly string PetResort = PetsScenes.PetResort.ToString();
        public static readonly string FirstAidCenter = PetsScenes.FirstAidCenter.ToString();
        public static readonly string EnchantedCafe = PetsScenes.EnchantedCafe.ToString();
        public static readonly string FairytaleRide = PetsScenes.FairytaleRide.ToString();
        /// <summary>The Pets start scene by its PetsScenes member (TownLoader maps Pets + Start to "start").</summary>
        public static readonly string StartScene = PetsScenes.Start.ToString();

        /// <summary>Sounds the Pets purposes play through the scene's sound player or the item sound manager.</summary>
        public static readonly string[] SoundNames =
        {
            "FairyTailRide_Throne_GloriousRejoice", "FairyTailRide_Goose_Laying", "FairyTailRide_Goose_Honk", "FairyTailRide_Cauldron", "Item_Sound", "PetResort_PetHouse_Attach",
            "PetResort_Poop_Wrap", "PetResort_Cake_Decorate_Sprinkle", "PetResort_Cake_Decorate_Bag", "SwimmingPool_WaterSplash", "Pepper",
            "DeepSea_WaterSurface_Splash",
        };

        #region Layout (world points; the area camera looks at the origin, 108 screen pixels a unit, origin at 960 540;
        // items stand in the floor band, y -5 to -1, within x -5 to 5, where a drag does not pan the camera)

        public static readonly Vector3 IcecreamContainerPosition = new Vector3(-5f, 2f, 0f);
        public static readonly Vector3 IcecreamPoolPosition = new Vector3(-5f, 3.5f, 0f);
        public static readonly Vector3 IcecreamGeneratePoint = new Vector3(-2f, 2f, 0f);
        public static readonly Vector3 NestPosition = new Vector3(2f, 1f, 0f);

        public static readonly Vector3 SpellBookPosition = new Vector3(-6f, 3f, 0f);
        public static readonly Vector3 CauldronPosition = new Vector3(-6f, 0f, 0f);
        public static readonly Vector3 FlyAreaPosition = new Vector3(-1f, 3.5f, 0f);
        public static readonly Vector3 ThronePosition = new Vector3(2f, 1f, 0f);
        public static readonly Vector3 ClockPosition = new Vector3(4f, 3.5f, 0f);
        public static readonly Vector3 GoosePosition = new Vector3(4f, -1.5f, 0f);
        public static readonly Color PotionColor = Color.green;
        /// <summary>The sword's stand (a seated sword is flipped and raised 4 units above it).</summary>
        public static readonly Vector3 SwordStandPosition = new Vector3(-1f, -1.2f, 0f);
        public static readonly Vector3 StringPosition = new Vector3(-1f, 1f, 0f);
        /// <summary>The wood box's inside (its cap slot is 0.7 above).</summary>
        public static readonly Vector3 WoodBoxPosition = new Vector3(-3f, 0.8f, 0f);
        public static readonly Vector3 BeanStalkPosition = new Vector3(0.2f, 1.2f, 0f);
        public static readonly Vector2 BeanStalkSize = new Vector2(0.8f, 1.6f);
        public static readonly Vector3 BlackBallPosition = new Vector3(-4f, 2f, 0f);
        /// <summary>The rotating door's touch (its platform is 1.3 below).</summary>
        public static readonly Vector3 RotateDoorPosition = new Vector3(3.5f, 1.8f, 0f);

        public static readonly Vector3 BottlePosition = new Vector3(1.6f, 1f, 0f);

        public static readonly Vector3 MudPoolPosition = new Vector3(-4f, 3.5f, 0f);
        public static readonly Vector3 SwimmingPoolPosition = new Vector3(0f, 3.5f, 0f);
        public static readonly Vector3 LawnPosition = new Vector3(3.5f, 1.5f, 0f);
        public static readonly Vector3 PoopPosition = new Vector3(4f, 1.5f, 0f);
        public static readonly Vector2 LawnSize = new Vector2(3f, 2f);
        public static readonly Vector3 LitterBoxPosition = new Vector3(-1.5f, 0.8f, 0f);
        /// <summary>The cupcake tray (its two molds 0.35 left and right of it).</summary>
        public static readonly Vector3 CupcakeTrayPosition = new Vector3(2.2f, -3.9f, 0f);
        public static readonly Vector3 FlourBowlPosition = new Vector3(-4.3f, -3.95f, 0f);
        public static readonly Vector3 BigCakeTrayPosition = new Vector3(-1.9f, -3.9f, 0f);
        public static readonly Vector3 OvenPosition = new Vector3(1.5f, -0.3f, 0f);
        /// <summary>The fairytale ride's bookcase (a 1.2 square to touch): each touch-and-release restarts its little toy's animation.</summary>
        public static readonly Vector3 BookcasePosition = new Vector3(-4.5f, 4.4f, 0f);
        /// <summary>The resort's poop bag tree (the bag hangs here); its hidden pool of bags stands above the screen.</summary>
        public static readonly Vector3 PoopBagTreePosition = new Vector3(-4.5f, 1.2f, 0f);
        public static readonly Vector3 PoopBagTreePoolPosition = new Vector3(-4.5f, 8f, 0f);
        /// <summary>The diving board beside the mud pool: a pet put on it jumps into the pool's far half.</summary>
        public static readonly Vector3 DivingBoardPosition = new Vector3(-2f, 3.5f, 0f);
        /// <summary>
        /// The resort's room with a door (HotleRoom02: nothing in src/ says which room id is which room class; the host
        /// gives this id the door room). It stands right of room B.
        /// </summary>
        public static readonly int DoorRoomId = Id(PetsScenes.PetResort, (int)PetsPetResortItems.HotleRoom02);
        /// <summary>The grass room (HotleRoom03, <see cref="PetResortHotelRoomGrass"/>) left of room A's right slot: a pet in it closes its right connector.</summary>
        public static readonly int GrassRoomId = Id(PetsScenes.PetResort, (int)PetsPetResortItems.HotleRoom03);
        /// <summary>
        /// The hotel room wall above the lawn (a room area saved with the scene as S-HOTELROOMWALL, 3 by 2.2): the hang room
        /// (HotleRoom04, <see cref="PetResortHotelRoomHang"/>) hangs from it and the rectangle room (HotleRoom05,
        /// <see cref="PetResortHotelRoomRectangle"/>, its water washes mud) stands on it below.
        /// </summary>
        public static readonly Vector3 HotelRoomWallPosition = new Vector3(3.5f, 3.8f, 0f);
        public static readonly int HangRoomId = Id(PetsScenes.PetResort, (int)PetsPetResortItems.HotleRoom04);
        public static readonly int RectangleRoomId = Id(PetsScenes.PetResort, (int)PetsPetResortItems.HotleRoom05);
        /// <summary>The magic stone (MagicStone01, a <see cref="FairytaleRideMagicItem"/>): dropped in the cauldron, the liquid takes its colour.</summary>
        public static readonly int MagicStoneId = Id(PetsScenes.FairytaleRide, (int)PetsFairytaleRideItems.MagicStone01);
        public static readonly Color MagicStoneColor = new Color(0.6f, 0.2f, 0.9f, 1f);
        #endregion

        /// <summary>Registers the Pets scenes (build indexes 50 on), the Pets start scene and the Pets resources.</summary>
        public static void Register()
        {
            int main = (int)Games.Pets + (int)PetsScenes.AmusementPark;
            RegisterItems();
            SceneManager.Register(AmusementPark, 50, () => BuildPlace(AmusementPark, (int)Games.Pets + (int)PetsScenes.EnchantedCafe, BuildPark));
            SceneManager.Register(EnchantedCafe, 51, () => BuildPlace(EnchantedCafe, main, BuildCafe));
            SceneManager.Register(FairytaleRide, 52, () => BuildPlace(FairytaleRide, main, BuildFairytaleRide));
            SceneManager.Register(FirstAidCenter, 53, () => BuildPlace(FirstAidCenter, main, BuildFirstAidCenter));
            SceneManager.Register(PetResort, 54, () => BuildPlace(PetResort, main, BuildPetResort));
            SceneManager.Register(StartScene, 55, BuildStartScene);
            if (TownGameName.GameName == Games.Pets)
            {
                // The Pets game's own start scene stands right after the splash, where the splash goes on to.
                SceneManager.Register(TownLoader.START_SCENE_NAME, TownScenes.StartBuildIndex, BuildStartScene);
            }

            Resources.Register("PetsMusicPlayer", Engine.BuildAsset(() =>
            {
                GameObject go = new GameObject("PetsMusicPlayer");
                List<string> music = new List<string> { "BGM_Fairytale_Harp", "BGM_" + TownLoader.START_SCENE_NAME, "BGM_" + TownLoader.SHARED_STREET_SCENE_NAME };
                foreach (PetsScenes scene in Enum.GetValues(typeof(PetsScenes))) music.Add("BGM_" + scene);
                TownEditor.Sounds(go, music.ToArray());
                go.AddComponent<PetsMusicPlayer>();
                return go;
            }));
            if (Resources.Load<FoodManager>("Managers/FoodManager") == null)
            {
                Resources.Register("Managers/FoodManager", ScriptableObject.CreateInstance<FoodManager>());
            }
            Resources.Register("Managers/PetVisualManager", PetVisuals());
        }

        #region Places
        /// <summary>The Pets item ids (game + scene + item) of the host's items, and the Mall pet and poop they share.</summary>
        public static int Id(PetsScenes scene, int item)
        {
            return (int)Games.Pets + (int)scene + item;
        }

        public static readonly int FanId = Id(PetsScenes.AmusementPark, (int)PetsAmusementParkItems.ParkFan);
        public static readonly int ParkMapId = Id(PetsScenes.AmusementPark, (int)PetsAmusementParkItems.ParkMap);
        public static readonly int CrystalBallId = Id(PetsScenes.FairytaleRide, (int)PetsFairytaleRideItems.CrystalBall);
        public static readonly int FruitId = Id(PetsScenes.EnchantedCafe, (int)PetsEnchantedCafeItems.CafeIcecreamAddOnFruit);
        public static readonly int PotionId = Id(PetsScenes.FairytaleRide, (int)PetsFairytaleRideItems.MagicPotion01);
        public static readonly int GoldCoinId = Id(PetsScenes.FairytaleRide, (int)PetsFairytaleRideItems.GoldCoin);
        public static readonly int GoldEggId = Id(PetsScenes.FairytaleRide, (int)PetsFairytaleRideItems.GoldEgg);
        public static readonly int SwordId = Id(PetsScenes.FairytaleRide, (int)PetsFairytaleRideItems.TreasuredSword);
        public static readonly int BoxCapId = Id(PetsScenes.FairytaleRide, (int)PetsFairytaleRideItems.BoxCap01);
        public static readonly int WoodPileId = Id(PetsScenes.FairytaleRide, (int)PetsFairytaleRideItems.WoodPile01);
        public static readonly int GiantAxeId = Id(PetsScenes.FairytaleRide, (int)PetsFairytaleRideItems.GiantAxe);
        public static readonly int FairytaleCakeId = Id(PetsScenes.FairytaleRide, (int)PetsFairytaleRideItems.BigCake);
        public static readonly int FairytaleCakePieceId = Id(PetsScenes.FairytaleRide, (int)PetsFairytaleRideItems.BigCakePiece);
        public static readonly int EggId = Id(PetsScenes.EnchantedCafe, (int)PetsEnchantedCafeItems.HatchableEgg);
        public static readonly int IcecreamBallId = Id(PetsScenes.EnchantedCafe, (int)PetsEnchantedCafeItems.CafeIcecreamBall);
        public static readonly int InjectorId = Id(PetsScenes.FirstAidCenter, (int)PetsFirstAidCenterItems.Injector);
        public static readonly int BandageId = Id(PetsScenes.FirstAidCenter, (int)PetsFirstAidCenterItems.Bandage);
        public static readonly int BandagePatchId = Id(PetsScenes.FirstAidCenter, (int)PetsFirstAidCenterItems.BandagePatch);
        public static readonly int ForfexId = Id(PetsScenes.FirstAidCenter, (int)PetsFirstAidCenterItems.Forfex);
        public static readonly int BlueBottleId = Id(PetsScenes.FirstAidCenter, (int)PetsFirstAidCenterItems.BlueBottle);
        public static readonly int PetBoxId = Id(PetsScenes.PetResort, (int)PetsPetResortItems.PetBlueBox);
        public static readonly int HotelRoomId = Id(PetsScenes.PetResort, (int)PetsPetResortItems.HotleRoom01);
        public static readonly int BigCakeId = Id(PetsScenes.PetResort, (int)PetsPetResortItems.BigCake);
        public static readonly int CandyJarId = Id(PetsScenes.PetResort, (int)PetsPetResortItems.CakeCandy);
        public static readonly int PoopBagId = Id(PetsScenes.PetResort, (int)PetsPetResortItems.PoopBag);
        public static readonly int PastryBagId = Id(PetsScenes.PetResort, (int)PetsPetResortItems.CakePastryBag);
        public static readonly int CupcakeMoldId = Id(PetsScenes.PetResort, (int)PetsPetResortItems.BlueCupCake);
        public static readonly int CakeMoldId = Id(PetsScenes.PetResort, (int)PetsPetResortItems.CakeMold);
        public static readonly int CookieMoldId = Id(PetsScenes.PetResort, (int)PetsPetResortItems.CookieMold);
        public static readonly int PetId = (int)Games.Mall + (int)MallScenes.PetStore + (int)MallPetStoreItems.Pet;
        public static readonly int PoopId = (int)Games.Mall + (int)MallScenes.PetStore + (int)MallPetStoreItems.PetPoop;

        /// <summary>
        /// The item prefabs (Resources GameItems/&lt;Game&gt;/&lt;Scene&gt;/&lt;Item&gt;, as ItemFactory loads them), built
        /// with the builders the tests use. The pet and its poop are the Mall pet store's items; they are
        /// registered here only when the Mall has not registered them.
        /// </summary>
        private static void RegisterItems()
        {
            Prefab(FanId, () => Fan(null, Vector3.zero).Item);
            Prefab(ParkMapId, () => Map(null, Vector3.zero).Map);
            Prefab(CrystalBallId, () => CrystalBall(null, Vector3.zero));
            Prefab(PotionId, () => Potion(null, Vector3.zero, PotionColor).Potion);
            Prefab(GoldCoinId, () => GoldCoin(null, Vector3.zero).Coin);
            Prefab(GoldEggId, () => GoldEgg(null, Vector3.zero, GoldEggColor));
            Prefab(SwordId, () => Prop("TreasuredSword", null, Vector3.zero));
            Prefab(BoxCapId, () => Prop("BoxCap", null, Vector3.zero));
            Prefab(WoodPileId, () => WoodPile(null, Vector3.zero).Pile);
            Prefab(GiantAxeId, () => GiantAxe(null, Vector3.zero).Axe);
            Prefab(FairytaleCakeId, () => FairytaleCake(null, Vector3.zero).Cake);
            Prefab(FairytaleCakePieceId, () => FairytaleCakePiece(null, Vector3.zero, 0));
            Prefab(MagicStoneId, () => MagicItem("MagicStone01", null, Vector3.zero, MagicStoneColor));
            Prefab(FruitId, () => Fruit(null, Vector3.zero));
            Prefab(EggId, () => Egg(null, Vector3.zero).Egg);
            Prefab(IcecreamBallId, () => IcecreamBall("CafeIcecreamBall", null, Syrups()));
            Prefab(InjectorId, () => Injector(null, Vector3.zero).Injector);
            Prefab(BandageId, () => Bandage(null, Vector3.zero).Bandage);
            Prefab(BandagePatchId, () =>
            {
                // Picked as the item drawn on top, as a Street area's items are (House1's treatment area takes it too).
                FirstAidCenterBandagePatch patch = BandagePatch(null, Vector3.zero).Patch;
                patch.GetComponent<DPRaycastReceiver>().RaycastMode = DPRaycastMode.Raycast2DSorted;
                return patch;
            });
            Prefab(ForfexId, () => Forfex(null, Vector3.zero).Forfex);
            Prefab(BlueBottleId, () => PatchBottle(null, Vector3.zero, BandagePatchColor.Blue, new Color32(79, 192, 211, 255)).Bottle);
            RegisterFirstAidItems();
            Prefab(PetBoxId, () => PetBox(null, Vector3.zero).Box);
            Prefab(HotelRoomId, () => HotelRoom("HotleRoom01", Vector3.zero));
            Prefab(DoorRoomId, () => DoorRoom("HotleRoom02", Vector3.zero).Room);
            Prefab(GrassRoomId, () => GrassRoom("HotleRoom03", Vector3.zero).Room);
            Prefab(HangRoomId, () => HangRoom("HotleRoom04", Vector3.zero).Room);
            Prefab(RectangleRoomId, () => RectangleRoom("HotleRoom05", Vector3.zero).Room);
            Prefab(BigCakeId, () => BigCake("BigCake", Vector3.zero).Cake);
            Prefab(CandyJarId, () => CandyJar(null, Vector3.zero).Candy);
            Prefab(PoopBagId, () => PoopBag(null, Vector3.zero).Bag);
            Prefab(PastryBagId, () => PastryBag(null, Vector3.zero, PastryBagTypeEnum.PastryBag02));
            Prefab(CupcakeMoldId, () => CupcakeMold(null, Vector3.zero).Mold);
            Prefab(CakeMoldId, () => CakeMold(null, Vector3.zero).Mold);
            Prefab(CookieMoldId, () => Item<PetsResortCakeTools>("CookieMold", Vector3.zero).Set("cakeToolType", CakeToolTypeEnum.CookieMole));
            if (Resources.Load<GameObject>(TownPrefabs.ItemPath(PetId)) == null) Prefab(PetId, () => Pet("Pet", Vector3.zero));
            if (Resources.Load<GameObject>(TownPrefabs.ItemPath(PoopId)) == null) Prefab(PoopId, () => Poop(null, Vector3.zero));
        }

        /// <summary>An item's registered prefab (what an area's id filter lists in the editor).</summary>
        private static ItemDraggable PrefabItem(int itemId)
        {
            return Resources.Load<GameObject>(TownPrefabs.ItemPath(itemId)).GetComponent<ItemDraggable>();
        }

        /// <summary>Registers an item's prefab under its item id's Resources path (ItemFactory's), built by the builder given.</summary>
        public static void Prefab(int itemId, Func<ItemDraggable> build)
        {
            Resources.Register(TownPrefabs.ItemPath(itemId), Engine.BuildAsset(() =>
            {
                ItemDraggable item = build();
                item.ItemId = itemId;
                return item.gameObject;
            }));
        }

        /// <summary>
        /// A Pets area: the Town area (scene manager, camera, dock, floor, door) with the Pets sounds; the
        /// place's static objects stand in the floor area (saved in the scene's hierarchy as a scene's objects
        /// are), its other parts under one initializer the scene manager initializes. Its items come from the
        /// default save data.
        /// </summary>
        private static void BuildPlace(string sceneName, int doorTarget, Action<GameObject, GameObject> purposes)
        {
            TownScenes.BuildArea(sceneName, doorTarget);
            GameObject root = GameObject.Find(sceneName);
            LocalSceneManager manager = root.GetComponentInChildren<LocalSceneManager>();
            // Touches pass through drop areas, as the kit's camera does.
            manager.CameraController.MainCamera.cullingMask = ~(1 << AreaLayer);
            AddSounds(manager.SoundPlayer.gameObject, "PetsSounds", SoundNames);

            GameObject floor = ((List<ActionArea>)manager.Get("ownedAreas"))[0].gameObject;
            GameObject holder = root.Child("Purposes");
            ObjectInitializer initializer = holder.AddComponent<ObjectInitializer>();
            TownEditor.Serialize(initializer);
            purposes(floor, holder);
            ((List<ObjectInitializer>)manager.Get("childInitializers")).Add(initializer);
        }

        /// <summary>Adds what a purpose initializes (in the order given) to the place's initializer.</summary>
        private static void Initialize(GameObject holder, params Component[] components)
        {
            ((List<Component>)holder.GetComponent<ObjectInitializer>().Get("initializeableComponents")).AddRange(components);
        }

        private static void BuildPark(GameObject floor, GameObject holder)
        {
            // The animal the park map is given to (the shared animal prefab, as the Street park's animals are) is placed
            // by the default save data; an item it holds is saved under it.
            LocalSceneManager manager = holder.GetComponentInParent<LocalSceneManager>() ?? holder.transform.root.GetComponentInChildren<LocalSceneManager>();
            TownEditor.Sounds(manager.SoundPlayer.gameObject.Child("AnimalSounds"), AnimalPurposes.SoundNames);
            Initialize(holder, ParkAmbient(holder, holder.transform.root.GetComponentInChildren<SceneDoorBase>()));
        }

        public const string ParkAmbientClosed = "AmusementPark_Ambient_DoorClosed";
        public const string ParkAmbientOpen = "AmusementPark_Ambient_DoorOpen";

        /// <summary>
        /// The park's ambient player: half a second after it is initialized it loops the closed-door ambience, and
        /// each time the scene door opens or closes it swaps to the other loop at the same point of its length.
        /// </summary>
        public static PetsParkAmbientPlayer ParkAmbient(GameObject parent, SceneDoorBase door)
        {
            PetsParkAmbientPlayer player = Make<PetsParkAmbientPlayer>("ParkAmbient", parent);
            player.Set("door", door).Set("ambientCloseDoor", ParkAmbientClosed).Set("ambientOpenDoor", ParkAmbientOpen);
            return player;
        }

        private static void BuildCafe(GameObject floor, GameObject holder)
        {
            IcecreamCounter(floor, IcecreamContainerPosition, IcecreamPoolPosition, IcecreamGeneratePoint, 0, 3);
            EggNest(floor, NestPosition, false);
        }

        private static void BuildFairytaleRide(GameObject floor, GameObject holder)
        {
            SpellBookSet books = SpellBook(floor, SpellBookPosition, CauldronPosition, FlyAreaPosition);
            books.FlyBook.transform.SetParent(holder.transform, true);
            books.FlyArea.transform.SetParent(holder.transform, true);
            ThroneSet throne = Throne(holder, ThronePosition);
            // The throne seat stands in the floor, so a pet seated on it is saved with the scene.
            SaveableObjectStatic seat = StaticId(Make<SaveableObjectStatic>("ThroneSeat", floor), "S-THRONE");
            seat.transform.position = ThronePosition;
            throne.Throne.transform.SetParent(seat.transform, true);
            seat.Set("ownedAreas", new List<ActionArea> { throne.Throne });
            CuckooClock(holder, ClockPosition);
            // The goose stands in the floor, so an item in its pool is saved with the scene.
            Goose(floor, GoosePosition);
            // The castle's props in the floor: the sword's stand (it takes the treasured sword), the string (any one
            // item), the wood box (its cap), the beanstalk the giant axe cuts at, the small black ball.
            SlotStand<FairytaleRideSwordArea>(floor, "SwordStand", "S-SWORDSTAND", SwordStandPosition, new Vector2(1f, 1f), PrefabItem(SwordId));
            SlotStand<FairytaleRideStringArea>(floor, "String", "S-STRING", StringPosition, new Vector2(1f, 1f));
            WoodBox(floor, WoodBoxPosition, PrefabItem(BoxCapId));
            BeanStalk(floor, BeanStalkPosition, BeanStalkSize);
            SmallBlackBall(floor, BlackBallPosition);
            // The rotating door sends whoever is on its platform to the amusement park, onto its floor: the park's uid
            // container (as the scene's uid helper holds every scene's) lists the park's floor (the root of its saved
            // hierarchy, named by the scene id) as the door area back from the ride.
            SceneUidHelper uidHelper = holder.transform.root.GetComponentInChildren<SceneUidHelper>();
            int park = (int)Games.Pets + (int)PetsScenes.AmusementPark;
            SceneUidContainer parkUids = Make<SceneUidContainer>("AmusementParkUids", holder);
            parkUids.SceneID = park;
            parkUids.Set("doorAreaIDs", new List<DoorAreaID> { new DoorAreaID("RotateDoor", park.ToString(), (int)Games.Pets + (int)PetsScenes.FairytaleRide) });
            ((List<SceneUidContainer>)uidHelper.Get("uidContainers")).Add(parkUids);
            RotateDoor(floor, RotateDoorPosition, park, uidHelper);
            Bookcase(floor, BookcasePosition);
        }

        private static void BuildFirstAidCenter(GameObject floor, GameObject holder)
        {
            FirstAidCenterMedicineBottleSuckArea bottle = MedicineBottle(holder, BottlePosition, Color.red);
            Initialize(holder, bottle);
            BuildFirstAidFurniture(floor, holder);
        }

        private static void BuildPetResort(GameObject floor, GameObject holder)
        {
            Pool mud = MudPool(floor, MudPoolPosition);
            SwimmingPool(floor, SwimmingPoolPosition).Splash.transform.SetParent(holder.transform, true);
            PoopLawn(floor, LawnPosition, PoopPosition, LawnSize, false);
            LitterBox(floor, LitterBoxPosition);
            PoopBagTree(floor, PoopBagTreePosition, PoopBagTreePoolPosition);
            Initialize(holder, DivingBoard(floor, DivingBoardPosition, mud.Area).Landing);
            BakeryParts bakery = Bakery(floor, holder, CupcakeTrayPosition, BigCakeTrayPosition, FlourBowlPosition, OvenPosition);
            Initialize(holder, bakery.Bowl, bakery.BowlTarget);
            HotelRoomWall(floor, HotelRoomWallPosition);
        }
        #endregion

        #region Common builders
        /// <summary>A component on a new object (under a parent when given), its lists made empty as Unity's serializer does.</summary>
        public static T Make<T>(string name, GameObject parent = null) where T : Component
        {
            GameObject go = parent != null ? parent.Child(name) : new GameObject(name);
            T component = go.AddComponent<T>();
            TownEditor.Serialize(component);
            return component;
        }

        /// <summary>Gives a static object its id, as the scene's uid helper would.</summary>
        public static T StaticId<T>(T target, string id) where T : SaveableObjectStatic
        {
            target.Set("staticDataID", id);
            return target;
        }

        /// <summary>A sound list of placeholder clips added under a sound player (read when the player initializes).</summary>
        public static SoundList AddSounds(GameObject owner, string listName, string[] soundNames)
        {
            SoundList list = owner.Child(listName).AddComponent<SoundList>();
            list.sounds = TownEditor.LoopingSounds(soundNames);
            list.poolSize = 4;
            return list;
        }

        /// <summary>
        /// A draggable item as its prefab holds it: a collider to touch, the drag script on a plane, the
        /// renderer controller and the effect manager; lists empty.
        /// </summary>
        public static T Item<T>(string name, Vector3 position, GameObject parent = null) where T : ItemDraggable
        {
            T item = TownEditor.Draggable<T>(name, position, parent);
            TownEditor.Serialize((Component)item.Get("effectManager"));
            TownEditor.Serialize((Component)item.Get("sortedRendererController"));
            TownEditor.Serialize(item);
            return item;
        }

        /// <summary>An effect controller under a parent, with a one-particle effect prefab as the art holds it.</summary>
        public static EffectController Effect(GameObject parent, string name)
        {
            EffectData prefab = Engine.BuildAsset(() =>
            {
                GameObject fxObject = new GameObject(name + "FX");
                ParticleSystem particles = fxObject.AddComponent<ParticleSystem>();
                if (fxObject.GetComponent<ParticleSystemRenderer>() == null) fxObject.AddComponent<ParticleSystemRenderer>();
                EffectData data = fxObject.AddComponent<EffectData>();
                FX fx = new FX();
                fx.particles = new[] { particles };
                data.Set("fx", fx);
                return data;
            });
            GameObject go = parent.Child(name);
            EffectController effect = go.AddComponent<EffectController>();
            effect.fxPrefab = prefab;
            effect.Set("attachFXpoint", go.transform);
            effect.Set("sortingMode", EffectController.EffectSortingMode.Renderer);
            effect.Set("renderer", go.AddComponent<SpriteRenderer>());
            return effect;
        }

        /// <summary>The pets' art (Resources "Managers/PetVisualManager"): one placeholder face of each type, head and body.</summary>
        public static PetVisualManager PetVisuals()
        {
            // The unset species (a pet built without one) and the species of the host's pets.
            ItemPetType[] species = { (ItemPetType)0, ItemPetType.Dog01, ItemPetType.Cat01, ItemPetType.Chicken01 };
            PetSVGs[] all = new PetSVGs[species.Length];
            for (int i = 0; i < species.Length; i++)
            {
                PetSVGs svgs = ScriptableObject.CreateInstance<PetSVGs>();
                List<PetSVGs.PetFace> faces = new List<PetSVGs.PetFace>();
                foreach (ItemPetFaceType faceType in Enum.GetValues(typeof(ItemPetFaceType)))
                {
                    PetSVGs.PetFace face = new PetSVGs.PetFace();
                    face.type = faceType;
                    face.SVG = SVGAsset.CreatePlaceholder("Face" + faceType);
                    faces.Add(face);
                }
                svgs.Set("petType", species[i]).Set("face", faces).Set("head", SVGAsset.CreatePlaceholder("Head" + species[i])).Set("body", SVGAsset.CreatePlaceholder("Body" + species[i]));
                all[i] = svgs;
            }
            PetVisualManager manager = ScriptableObject.CreateInstance<PetVisualManager>();
            manager.Set("petSVGs", all).Set("petNecklaces", new List<SVGAsset>())
                   .Set("hatchableAssets", new List<HatchablePetAssetHolder>());
            return manager;
        }

        /// <summary>
        /// A pet as its prefab holds it: the visual with its parts and attach points and the mouth area (its
        /// species' art comes from the PetVisualManager).
        /// </summary>
        public static ItemPet Pet(string name, Vector3 position, GameObject parent = null)
        {
            ItemPet pet = Item<ItemPet>(name, position, parent);
            GameObject go = pet.gameObject;
            PetVisual visual = go.Child("Visual").AddComponent<PetVisual>();
            Transform headTransform = visual.gameObject.Child("HeadTransform").transform;
            visual.Set("head", headTransform.gameObject.AddComponent<SVGRenderer>())
                  .Set("extraHead", visual.gameObject.Child("ExtraHead").AddComponent<SVGRenderer>())
                  .Set("body", visual.gameObject.Child("Body").AddComponent<SVGRenderer>())
                  .Set("extraBody", visual.gameObject.Child("ExtraBody").AddComponent<SVGRenderer>())
                  .Set("face", visual.gameObject.Child("Face").AddComponent<SVGRenderer>())
                  .Set("mudMask", visual.gameObject.Child("Mud").AddComponent<SVGRenderer>())
                  .Set("headTransform", headTransform)
                  .Set("sleepParticle", Effect(visual.gameObject, "SleepParticle"));
            foreach (string point in new[] { "hatAttachPointTransform", "glassAttachPointTransform", "neckAttachPointTransform", "mouthAttachPointTransform", "poopAttachPointTransform" })
            {
                visual.Set(point, visual.gameObject.Child(point).transform);
            }
            ActionAreaPetMouth mouth = Make<ActionAreaPetMouth>("Mouth", go);
            pet.Set("petVisual", visual).Set("petMouth", mouth).Set("poopHole", go.Child("PoopHole").transform)
               .Set("treatPoint", go.Child("TreatPoint").transform);
            // Its mouth (a box that takes food, toys and bowls) and its hat, glasses and necklace places.
            MallAreas.PetMouthAndWearPlaces(pet);
            return pet;
        }

        /// <summary>A drop area under a parent: a box on the area layer whose items keep the order they are given.</summary>
        public static T Area<T>(string name, GameObject parent, Vector3 position, Vector2 size) where T : ActionAreaAttach
        {
            T area = Make<T>(name, parent);
            area.transform.position = position;
            // An area that requires its box has it already.
            (area.GetComponent<BoxCollider2D>() ?? area.gameObject.AddComponent<BoxCollider2D>()).size = size;
            area.gameObject.layer = AreaLayer;
            area.Set("itemsSortingMode", Enum.Parse(area.Get("itemsSortingMode").GetType(), "Manual"));
            return area;
        }

        private static StreetSVGAnimator SvgAnimator(string name, GameObject parent)
        {
            StreetSVGAnimator animator = Make<StreetSVGAnimator>(name, parent);
            animator.Set("svgRenderer", animator.gameObject.AddComponent<SVGRenderer>())
                    .Set("frames", new[] { SVGAsset.CreatePlaceholder(name + "Frame") });
            return animator;
        }
        #endregion

        #region Park
        public sealed class FanParts
        {
            public ParkFan Item;
            public Transform Blades;
        }

        /// <summary>The park fan: tapped on it spins its blades up, tapped again it spins down.</summary>
        public static FanParts Fan(GameObject parent, Vector3 position)
        {
            FanParts fan = new FanParts();
            fan.Item = Item<ParkFan>("Fan", position, parent);
            fan.Blades = fan.Item.gameObject.Child("Blades").transform;
            fan.Item.Set("rotateTransform", fan.Blades);
            return fan;
        }

        public sealed class MapParts
        {
            public ParkMap Map;
            public SVGRenderer Folded;
            public SVGRenderer Unfolded;
        }

        /// <summary>The park map: folded (its small art) on the floor, unfolded (its big art, a bigger collider) in an animal's hand.</summary>
        public static MapParts Map(GameObject parent, Vector3 position)
        {
            MapParts map = new MapParts();
            map.Map = Item<ParkMap>("ParkMap", position, parent);
            BoxCollider2D box = map.Map.GetComponent<BoxCollider2D>();
            box.size = new Vector2(2.1f, 1.3f);
            box.offset = new Vector2(0f, 0.65f);
            map.Folded = map.Map.gameObject.Child("Folded").AddComponent<SVGRenderer>();
            map.Folded.vectorGraphics = SVGAsset.CreatePlaceholder("ParkMapFolded", 2.1f, 1.3f);
            map.Unfolded = map.Map.gameObject.Child("Unfolded").AddComponent<SVGRenderer>();
            map.Unfolded.vectorGraphics = SVGAsset.CreatePlaceholder("ParkMapUnfolded", 4.7f, 3.4f);
            map.Unfolded.enabled = false;
            map.Map.Set("foldRender", map.Folded).Set("unfoldRender", map.Unfolded);
            return map;
        }
        #endregion

        #region Enchanted cafe
        /// <summary>An ice-cream ball in the pool: its art, the trigger it sticks with, the syrup it shows.</summary>
        public static CafeIcecreamBall IcecreamBall(string name, ActionAreaAttach pool, SVGAsset[] syrups)
        {
            CafeIcecreamBall ball = pool != null ? Item<CafeIcecreamBall>(name, pool.transform.position, pool.gameObject) : Item<CafeIcecreamBall>(name, Vector3.zero);
            SVGRenderer visual = ball.gameObject.AddComponent<SVGRenderer>();
            visual.vectorGraphics = SVGAsset.CreatePlaceholder(name + "Art");
            GameObject trigger = ball.gameObject.Child("Trigger");
            trigger.AddComponent<CircleCollider2D>();
            trigger.AddComponent<TownTrigger>();
            // The add-on slot on top: a fruit put on the ball sticks there, the slot turned toward it.
            GameObject slot = ball.gameObject.Child("Slot");
            ActionAreaAttach addOn = Area<ActionAreaAttach>("AddOnSlot", slot, ball.transform.position + new Vector3(0f, 0.5f, 0f), new Vector2(1f, 1f));
            CorePurposes.AcceptTypes(addOn, typeof(CafeIcecreamAddOnFruit));
            ball.Set("visual", visual)
                .Set("syrupRender", ball.gameObject.Child("Syrup").AddComponent<SVGRenderer>())
                .Set("syrupAssets", syrups)
                .Set("slotRotateParent", slot.transform)
                .Set("slotRotateAngleLimit", 90f)
                .Set("ownedAreas", new List<ActionArea> { addOn });
            return ball;
        }

        /// <summary>The fruit add-on: a consumable put on an ice-cream ball's add-on slot.</summary>
        public static CafeIcecreamAddOnFruit Fruit(GameObject parent, Vector3 position)
        {
            CafeIcecreamAddOnFruit fruit = Item<CafeIcecreamAddOnFruit>("CafeIcecreamAddOnFruit", position, parent);
            SVGRenderer art = fruit.gameObject.Child("FruitArt").AddComponent<SVGRenderer>();
            art.vectorGraphics = SVGAsset.CreatePlaceholder("FruitArt", 0.6f, 0.6f);
            fruit.Set("visual", art).Set("foodType", FoodItemTypes.CafeIcecreamAddOnFruit);
            return fruit;
        }

        /// <summary>The three syrup flavours' art (pink, blue, green).</summary>
        public static SVGAsset[] Syrups()
        {
            return new[] { SVGAsset.CreatePlaceholder("Pink"), SVGAsset.CreatePlaceholder("Blue"), SVGAsset.CreatePlaceholder("Green") };
        }

        public sealed class IcecreamCounterParts
        {
            public TownIcecreamContainer Container;
            public ActionAreaAttach Pool;
            public CafeIcecreamBall[] Balls;
            public SVGAsset[] Syrups;
            public Transform Fill;
        }

        /// <summary>
        /// The ice-cream container: tapped, it hands out a ball from its pool at its generate point; its fill
        /// follows the balls left (full at one unit up, empty at scale 0).
        /// </summary>
        public static IcecreamCounterParts IcecreamCounter(GameObject parent, Vector3 position, Vector3 poolPosition, Vector3 generatePoint, int balls, int maxCount = -1)
        {
            IcecreamCounterParts counter = new IcecreamCounterParts();
            TownIcecreamContainer container = StaticId(Make<TownIcecreamContainer>("IcecreamContainer", parent), "S-ICECREAM");
            container.transform.position = position;
            container.gameObject.AddComponent<BoxCollider2D>().size = new Vector2(2f, 2f);
            container.gameObject.AddComponent<DPRaycastReceiver>();
            DPTapChecker tap = container.gameObject.AddComponent<DPTapChecker>();

            ActionAreaAttach pool = Area<ActionAreaAttach>("Pool", container.gameObject, poolPosition, new Vector2(1f, 1f));
            counter.Syrups = Syrups();
            counter.Balls = new CafeIcecreamBall[balls];
            for (int i = 0; i < balls; i++) counter.Balls[i] = IcecreamBall("Ball" + i, pool, counter.Syrups);

            Transform fill = container.gameObject.Child("Fill").transform;
            Transform full = container.gameObject.Child("Full").transform;
            full.localPosition = new Vector3(0f, 1f, 0f);
            Transform empty = container.gameObject.Child("Empty").transform;
            empty.localScale = Vector3.zero;
            Transform point = container.gameObject.Child("GeneratePoint").transform;
            point.position = generatePoint;

            container.Set("ownedAreas", new List<ActionArea> { pool })
                     .Set("itemPool", pool).Set("tapChecker", tap).Set("generatePoint", point)
                     .Set("maxCount", maxCount < 0 ? balls : maxCount).Set("icecreamVisual", fill)
                     .Set("icecreamMaxReference", full).Set("icecreamEmptyReference", empty);
            counter.Container = container;
            counter.Pool = pool;
            counter.Fill = fill;
            return counter;
        }

        public sealed class EggNestParts
        {
            public SaveableObjectStatic Nest;
            public ActionAreaAttach NestArea;
            public HatchableEgg Egg;
            public StreetSVGAnimator Crack;
            public SVGAsset[] Frames;
            public ActionAreaAttach HideArea;
            public ItemPet Pet;
        }

        /// <summary>A nest holding an egg (with a chick hidden inside when asked); the egg's crack follows its hatch progress.</summary>
        public static EggNestParts EggNest(GameObject parent, Vector3 position, bool withEgg = true)
        {
            EggNestParts nest = withEgg ? Egg(null, position) : new EggNestParts();
            nest.Nest = StaticId(Make<SaveableObjectStatic>("Nest", parent), "S-NEST");
            nest.Nest.transform.position = position;
            nest.NestArea = Area<ActionAreaAttach>("NestArea", nest.Nest.gameObject, position, new Vector2(3f, 2f));
            nest.Nest.Set("ownedAreas", new List<ActionArea> { nest.NestArea });
            if (withEgg)
            {
                nest.Egg.transform.SetParent(nest.NestArea.transform, true);
                nest.Pet = Pet("Chick", position, nest.HideArea.gameObject);
            }
            return nest;
        }

        /// <summary>The hatchable egg (its prefab): the crack animator and the hidden area a pet waits in.</summary>
        public static EggNestParts Egg(GameObject parent, Vector3 position)
        {
            EggNestParts nest = new EggNestParts();
            HatchableEgg egg = Item<HatchableEgg>("HatchableEgg", position, parent);
            nest.Crack = Make<StreetSVGAnimator>("Crack", egg.gameObject);
            nest.Frames = new[] { SVGAsset.CreatePlaceholder("Crack0"), SVGAsset.CreatePlaceholder("Crack1"), SVGAsset.CreatePlaceholder("Crack2"), SVGAsset.CreatePlaceholder("Crack3") };
            nest.Crack.Set("frames", nest.Frames).Set("svgRenderer", nest.Crack.gameObject.AddComponent<SVGRenderer>()).playOnAwake = false;
            HatchableEggAssetHolder eggArt = ScriptableObject.CreateInstance<HatchableEggAssetHolder>();
            eggArt.Set("assets", new List<HatchablePetColorAsset>());
            egg.Set("baseRender", egg.gameObject.AddComponent<SVGRenderer>()).Set("assetHolder", eggArt).Set("crackAnimator", nest.Crack);
            nest.HideArea = Area<ActionAreaAttach>("PetHideArea", egg.gameObject, position, new Vector2(1f, 1f));
            egg.Set("ownedAreas", new List<ActionArea> { nest.HideArea });
            nest.Egg = egg;
            return nest;
        }
        #endregion

        #region Fairytale ride
        public sealed class SpellBookSet
        {
            public FairytaleRideSpellBook Book;
            public GameObject Open, Closed;
            public FairytaleRideCauldron Cauldron;
            public FairytaleRideCauldronArea Area;
            public FairytaleRideFlyBook FlyBook;
            public BoxCollider2D FlyArea;
            public ActionAreaAttachHover PourArea;
            public SVGRenderer Liquid;
        }

        /// <summary>
        /// The spell book (a touch opens or closes it), the cauldron whose area it gates, and the fly book that
        /// flies about its area while the spell book is open.
        /// </summary>
        public static SpellBookSet SpellBook(GameObject parent, Vector3 bookPosition, Vector3 cauldronPosition, Vector3 flyAreaPosition)
        {
            SpellBookSet set = new SpellBookSet();
            FairytaleRideSpellBook book = StaticId(Make<FairytaleRideSpellBook>("SpellBook", parent), "S-SPELLBOOK");
            book.transform.position = bookPosition;
            book.gameObject.AddComponent<BoxCollider2D>().size = new Vector2(1f, 1f);
            book.Set("touchEvent", book.gameObject.AddComponent<DPRaycastReceiver>());
            set.Open = book.gameObject.Child("Open");
            set.Closed = book.gameObject.Child("Closed");
            book.Set("openBook", set.Open).Set("closedBook", set.Closed);

            FairytaleRideCauldron cauldron = StaticId(Make<FairytaleRideCauldron>("Cauldron", parent), "S-CAULDRON");
            cauldron.transform.position = cauldronPosition;
            FairytaleRideCauldronArea area = Make<FairytaleRideCauldronArea>("CauldronArea", cauldron.gameObject);
            area.gameObject.AddComponent<BoxCollider2D>();
            area.gameObject.layer = AreaLayer;
            // The cauldron's liquid (tinted by what is poured in) and, beside the cauldron area under the same
            // parent, the hover area a potion held over pours into (reaching to the right of the cauldron).
            SVGRenderer liquid = cauldron.gameObject.Child("Liquid").AddComponent<SVGRenderer>();
            liquid.vectorGraphics = SVGAsset.CreatePlaceholder("CauldronLiquid");
            area.Set("liquidSvg", new[] { liquid });
            ActionAreaAttachHover pourArea = Area<ActionAreaAttachHover>("CauldronHoverArea", cauldron.gameObject, cauldronPosition + new Vector3(1.25f, 0f, 0f), new Vector2(1.5f, 2f));
            cauldron.Set("attachArea", area).Set("spellBook", book);
            // The cauldron owns its attach area (so what lies in it is saved with the cauldron) and the hover area.
            ((List<ActionArea>)cauldron.Get("ownedAreas")).Add(area);
            ((List<ActionArea>)cauldron.Get("ownedAreas")).Add(pourArea);
            set.PourArea = pourArea;
            set.Liquid = liquid;

            FairytaleRideFlyBook flyBook = Make<FairytaleRideFlyBook>("FlyBook", parent);
            BoxCollider2D flyArea = Make<BoxCollider2D>("FlyArea", parent);
            flyArea.size = new Vector2(4f, 2f);
            flyArea.transform.position = flyAreaPosition;
            flyArea.gameObject.layer = AreaLayer;
            flyBook.Set("bookIdleAnimation", SvgAnimator("Idle", flyBook.gameObject))
                   .Set("bookFlyAnimation", SvgAnimator("Fly", flyBook.gameObject))
                   .Set("area", flyArea).Set("spellBook", book).Set("moveSpeed", 10f);
            set.Book = book;
            set.Cauldron = cauldron;
            set.Area = area;
            set.FlyBook = flyBook;
            set.FlyArea = flyArea;
            return set;
        }

        public sealed class ThroneSet
        {
            public FairytaleRideThroneSeatArea Throne;
            public FairytaleRideMagicMirror Mirror;
            public SVGRenderer MirrorFace;
            public FairytaleRideGuard Guard;
            public EffectController Sunray;
        }

        public sealed class PotionParts
        {
            public FairytaleRideMagicPotionItem Potion;
            public SVGRenderer Liquid;
            public ActionAreaAttach StopperArea;
            public EffectController Pour;
        }

        /// <summary>
        /// A magic potion (a full drinkable of the colour given): held over the cauldron's hover area it pours its colour
        /// into the cauldron and is empty; its stopper slot on top takes a stopper, which keeps it from pouring.
        /// </summary>
        public static PotionParts Potion(GameObject parent, Vector3 position, Color color)
        {
            PotionParts potion = new PotionParts();
            potion.Potion = Item<FairytaleRideMagicPotionItem>("MagicPotion", position, parent);
            GameObject go = potion.Potion.gameObject;
            potion.Liquid = go.Child("Liquid").AddComponent<SVGRenderer>();
            potion.Liquid.vectorGraphics = SVGAsset.CreatePlaceholder("PotionLiquid");
            potion.StopperArea = Area<ActionAreaAttach>("StopperArea", go, position + new Vector3(0f, 0.6f, 0f), new Vector2(0.5f, 0.4f));
            CorePurposes.AcceptTypes(potion.StopperArea, typeof(FairytaleRideMagicPotionStopperItem));
            potion.Pour = Effect(go, "Pour");
            potion.Potion.Set("isEmpty", false).Set("isConsumable", true).Set("liquidSVG", potion.Liquid).Set("liquidColor", color)
                  .Set("rotateTransform", go.Child("Bottle").transform).Set("rotateEularAngle", new Vector3(0f, 0f, 60f))
                  .Set("stopperArea", potion.StopperArea).Set("pourEffect", potion.Pour)
                  .Set("ownedAreas", new List<ActionArea> { potion.StopperArea });
            return potion;
        }

        /// <summary>The crystal ball: a draggable with no behaviour beyond its base class (its art only).</summary>
        public static FairytaleRideCrystalBallItem CrystalBall(GameObject parent, Vector3 position)
        {
            FairytaleRideCrystalBallItem ball = Item<FairytaleRideCrystalBallItem>("CrystalBall", position, parent);
            ball.gameObject.AddComponent<SVGRenderer>().vectorGraphics = SVGAsset.CreatePlaceholder("CrystalBallArt");
            return ball;
        }

        /// <summary>
        /// The throne seat: a pet put on it makes the magic mirror show its face, the sunray shine and the
        /// glorious sound play, with a guard beside it. (The mirror and guard wake as a scene load wakes them.)
        /// </summary>
        public static ThroneSet Throne(GameObject parent, Vector3 position)
        {
            ThroneSet set = new ThroneSet();
            set.Throne = Make<FairytaleRideThroneSeatArea>("Throne", parent);
            set.Throne.transform.position = position;
            set.Throne.gameObject.AddComponent<BoxCollider2D>().size = new Vector2(2f, 2f);
            set.Throne.gameObject.layer = AreaLayer;
            set.Mirror = Make<FairytaleRideMagicMirror>("Mirror", parent);
            set.Mirror.transform.position = position + new Vector3(0f, 3f, 0f);
            set.MirrorFace = set.Mirror.gameObject.AddComponent<SVGRenderer>();
            set.Mirror.Set("faceRenderer", set.MirrorFace).Set("fadeTime", 0.2f);
            set.Guard = Make<FairytaleRideGuard>("Guard", parent);
            set.Guard.transform.position = position + new Vector3(2f, 0f, 0f);
            set.Guard.Set("movePosition", set.Guard.gameObject.Child("Salute").transform);
            set.Sunray = Effect(set.Throne.gameObject, "Sunray");
            set.Throne.Set("magicMirror", set.Mirror).Set("sunrayEffect", set.Sunray).Set("guardsAnimation", new[] { set.Guard });
            return set;
        }
        #endregion

        #region First-aid centre
        /// <summary>A medicine bottle's suck area: a syringe tip held over it draws its colour.</summary>
        public static FirstAidCenterMedicineBottleSuckArea MedicineBottle(GameObject parent, Vector3 position, Color color)
        {
            FirstAidCenterMedicineBottleSuckArea bottle = Make<FirstAidCenterMedicineBottleSuckArea>("BottleSuckArea", parent);
            bottle.transform.position = position;
            bottle.gameObject.AddComponent<BoxCollider2D>().size = new Vector2(1f, 1f);
            bottle.Set("suckColor", color);
            return bottle;
        }

        public sealed class Syringe
        {
            public FirstAidCenterInjector Injector;
            public Transform Piston;
            public SVGRenderer Water;
            public EffectController Effect;
        }

        /// <summary>The syringe: its tip 0.4 right of its centre, the piston between -1 (full) and 0 (empty), the water art.</summary>
        public static Syringe Injector(GameObject parent, Vector3 position)
        {
            Syringe syringe = new Syringe();
            FirstAidCenterInjector injector = Item<FirstAidCenterInjector>("Injector", position, parent);
            GameObject go = injector.gameObject;
            Transform tip = go.Child("Tip").transform;
            tip.localPosition = new Vector3(0.4f, 0f, 0f);
            Transform left = go.Child("Left").transform;
            left.localPosition = new Vector3(-1f, 0f, 0f);
            Transform right = go.Child("Right").transform;
            right.localPosition = new Vector3(0f, 0f, 0f);
            syringe.Piston = go.Child("Piston").transform;
            syringe.Water = go.Child("Water").AddComponent<SVGRenderer>();
            syringe.Effect = Effect(go, "Effect");
            injector.Set("tipPoint", tip).Set("leftPoint", left).Set("rightPoint", right)
                    .Set("piston", syringe.Piston).Set("waterRender", syringe.Water).Set("effect", syringe.Effect);
            syringe.Injector = injector;
            return syringe;
        }

        public sealed class BandageParts
        {
            public FirstAidCenterBandage Bandage;
            public ActionAreaAttach PatchCache;
            public FirstAidCenterBandageForfecCheckArea CheckArea;
            public ObjectTappable PatchTap;
            public GameObject NormalSvg, EmptySvg;
            public BoxCollider2D Collider;
        }

        /// <summary>
        /// The bandage roll (1 x 1): its patch cache (patches only, hidden inside), the patch end to its right (a 0.6
        /// square tap 0.9 right of its centre) whose touch pulls a patch out into the hand, the scissors' check area
        /// over the roll, the full and empty art and the two collider templates (the empty roll's box is smaller).
        /// </summary>
        public static BandageParts Bandage(GameObject parent, Vector3 position)
        {
            BandageParts parts = new BandageParts();
            FirstAidCenterBandage bandage = Item<FirstAidCenterBandage>("Bandage", position, parent);
            GameObject go = bandage.gameObject;
            parts.Collider = go.GetComponent<BoxCollider2D>();
            parts.Collider.size = new Vector2(1f, 1f);
            BoxCollider2D normal = go.Child("NormalCollider").AddComponent<BoxCollider2D>();
            normal.size = new Vector2(1f, 1f);
            normal.enabled = false;
            BoxCollider2D empty = go.Child("EmptyCollider").AddComponent<BoxCollider2D>();
            empty.size = new Vector2(0.6f, 0.6f);
            empty.enabled = false;
            parts.NormalSvg = go.Child("NormalSvg");
            parts.NormalSvg.AddComponent<SVGRenderer>();
            parts.EmptySvg = go.Child("EmptySvg");
            parts.EmptySvg.AddComponent<SVGRenderer>();
            parts.PatchCache = Area<ActionAreaAttach>("PatchCache", go, position, new Vector2(0.8f, 0.8f));
            CorePurposes.AcceptTypes(parts.PatchCache, typeof(FirstAidCenterBandagePatch));
            parts.CheckArea = Area<FirstAidCenterBandageForfecCheckArea>("ForfexCheckArea", go, position, new Vector2(1f, 1f));
            parts.CheckArea.Set("maxItems", 0);
            GameObject tapObject = go.Child("PatchEnd");
            tapObject.transform.position = position + new Vector3(0.9f, 0f, 0f);
            parts.PatchTap = CorePurposes.Tappable<ObjectTappable>(tapObject, new Vector2(0.6f, 0.6f));
            SpriteRenderer tapRenderer = tapObject.AddComponent<SpriteRenderer>();
            tapRenderer.sortingOrder = 1;
            parts.PatchTap.Set("sortingRenderer", tapRenderer);
            tapObject.GetComponent<DPRaycastReceiver>().RaycastMode = DPRaycastMode.Raycast2DSorted;
            UnityEditor.Events.UnityEventTools.AddPersistentListener((DPRaycastHitEvent)parts.PatchTap.Get("TouchAction"), bandage.OnPatchAreaTouch);
            bandage.Set("patchCacheArea", parts.PatchCache).Set("collider", parts.Collider).Set("normalCollider", normal)
                   .Set("emptyCollider", empty).Set("normalSvg", parts.NormalSvg).Set("emptySvg", parts.EmptySvg)
                   .Set("ownedAreas", new List<ActionArea> { parts.PatchCache });
            ((List<Component>)bandage.Get("initializeableComponents")).Add(parts.PatchTap);
            parts.Bandage = bandage;
            return parts;
        }

        public sealed class PatchParts
        {
            public FirstAidCenterBandagePatch Patch;
            public SVGRenderer Render;
            public List<SVGAsset> Svgs;
            public EffectController Effect;
            public FirstAidCenterBandagePatchColorArea ColorArea;
        }

        /// <summary>A bandage patch (0.8 x 0.4): one placeholder art per colour (in the colours' order), its centre point, the colour effect.</summary>
        public static PatchParts BandagePatch(GameObject parent, Vector3 position)
        {
            PatchParts parts = new PatchParts();
            FirstAidCenterBandagePatch patch = Item<FirstAidCenterBandagePatch>("BandagePatch", position, parent);
            GameObject go = patch.gameObject;
            go.GetComponent<BoxCollider2D>().size = new Vector2(0.8f, 0.4f);
            parts.Render = go.Child("Art").AddComponent<SVGRenderer>();
            parts.Svgs = new List<SVGAsset>();
            foreach (BandagePatchColor c in Enum.GetValues(typeof(BandagePatchColor)))
            {
                parts.Svgs.Add(SVGAsset.CreatePlaceholder("BandagePatch" + c));
            }
            parts.Render.vectorGraphics = parts.Svgs[0];
            parts.Effect = Effect(go, "ColorEffect");
            // The colour area over the patch: a medicine bottle hovering over it tilts and tints the patch (it takes no item).
            parts.ColorArea = Area<FirstAidCenterBandagePatchColorArea>("ColorArea", go, position, new Vector2(0.8f, 0.4f));
            parts.ColorArea.Set("bandagePatch", patch);
            patch.Set("render", parts.Render).Set("svgList", parts.Svgs).Set("centerPoint", go.Child("CenterPoint").transform)
                 .Set("effect", parts.Effect);
            parts.Patch = patch;
            return parts;
        }

        public sealed class BottleParts
        {
            public FirstAidCenterMedicineBottle Bottle;
            public GameObject Cover;
            public Transform Tilt;
        }

        /// <summary>A full medicine bottle (0.6 x 1) of a patch colour: its liquid, its cover, the part that tilts 60 degrees to pour.</summary>
        public static BottleParts PatchBottle(GameObject parent, Vector3 position, BandagePatchColor patchColor, Color liquid)
        {
            BottleParts parts = new BottleParts();
            FirstAidCenterMedicineBottle bottle = Item<FirstAidCenterMedicineBottle>("MedicineBottle" + patchColor, position, parent);
            GameObject go = bottle.gameObject;
            go.GetComponent<BoxCollider2D>().size = new Vector2(0.6f, 1f);
            parts.Tilt = go.Child("Bottle").transform;
            parts.Cover = parts.Tilt.gameObject.Child("Cover");
            SVGRenderer liquidArt = parts.Tilt.gameObject.Child("Liquid").AddComponent<SVGRenderer>();
            liquidArt.vectorGraphics = SVGAsset.CreatePlaceholder("MedicineLiquid");
            bottle.Set("isEmpty", false).Set("isConsumable", true).Set("liquidSVG", liquidArt).Set("liquidColor", liquid)
                  .Set("rotateTransform", parts.Tilt).Set("rotateEularAngle", new Vector3(0f, 0f, 60f))
                  .Set("cover", parts.Cover).Set("bandagePatchColor", patchColor);
            parts.Bottle = bottle;
            return parts;
        }

        public sealed class ForfexParts
        {
            public FirstAidCenterForfex Forfex;
            public Transform Left, Right, CheckPoint;
        }

        /// <summary>The scissors (1 x 1): two blades and the check point at their tip, 0.5 left of the centre.</summary>
        public static ForfexParts Forfex(GameObject parent, Vector3 position)
        {
            ForfexParts parts = new ForfexParts();
            FirstAidCenterForfex forfex = Item<FirstAidCenterForfex>("Forfex", position, parent);
            GameObject go = forfex.gameObject;
            parts.Left = go.Child("Left").transform;
            parts.Right = go.Child("Right").transform;
            parts.CheckPoint = go.Child("CheckPoint").transform;
            parts.CheckPoint.localPosition = new Vector3(-0.5f, 0f, 0f);
            forfex.Set("left", parts.Left).Set("right", parts.Right).Set("checkPoint", parts.CheckPoint);
            parts.Forfex = forfex;
            return parts;
        }
        #endregion

        #region Pet resort
        public sealed class PetBoxParts
        {
            public PetResortPetBoxItem Box;
            public GameObject Open, Closed;
            public ActionAreaAttach PetArea;
        }

        /// <summary>The pet carrier: a tap closes or opens it (and its pet area, 0.8 by 0.8, which keeps a pet put in it).</summary>
        public static PetBoxParts PetBox(GameObject parent, Vector3 position)
        {
            PetBoxParts box = new PetBoxParts();
            box.Box = Item<PetResortPetBoxItem>("PetBox", position, parent);
            box.Open = box.Box.gameObject.Child("Open");
            box.Closed = box.Box.gameObject.Child("Closed");
            box.PetArea = Area<ActionAreaAttach>("PetArea", box.Box.gameObject, position, new Vector2(0.8f, 0.8f));
            box.Box.Set("openObject", box.Open).Set("closeObject", box.Closed).Set("petArea", box.PetArea)
                .Set("ownedAreas", new List<ActionArea> { box.PetArea });
            return box;
        }

        public sealed class Pool
        {
            public SaveableObjectStatic Owner;
            public ActionAreaAttach Area;
            public DRATEREX.Town.Holiday.HolidaySplashEffect Splash;
        }

        private static ActionAreaAttach PoolArea(SaveableObjectStatic owner, Vector3 position)
        {
            return PoolArea<ActionAreaAttach>(owner, position);
        }

        private static T PoolArea<T>(SaveableObjectStatic owner, Vector3 position) where T : ActionAreaAttach
        {
            T area = Area<T>(owner.name + "Area", owner.gameObject, position, new Vector2(2f, 2f));
            owner.Set("ownedAreas", new List<ActionArea> { area });
            return area;
        }

        /// <summary>The mud pool: a pet dropped in gets muddy.</summary>
        public static Pool MudPool(GameObject parent, Vector3 position)
        {
            Pool pool = new Pool();
            PetResortMudPool mudPool = StaticId(Make<PetResortMudPool>("MudPool", parent), "S-MUDPOOL");
            pool.Area = PoolArea(mudPool, position);
            mudPool.Set("poolArea", pool.Area);
            pool.Owner = mudPool;
            return pool;
        }

        /// <summary>
        /// The swimming pool: its water is a float area (floating items bob in it, with a splash sound; the bobbing is
        /// reset before the scene is saved); a pet dropped in is washed, with a splash. (The splash wakes as a scene load wakes it.)
        /// </summary>
        public static Pool SwimmingPool(GameObject parent, Vector3 position)
        {
            Pool pool = new Pool();
            PetResortSwimmingPool swimmingPool = StaticId(Make<PetResortSwimmingPool>("SwimmingPool", parent), "S-SWIMMINGPOOL");
            pool.Area = PoolArea<PetResortFloatArea>(swimmingPool, position);
            pool.Splash = Make<DRATEREX.Town.Holiday.HolidaySplashEffect>("Splash", parent);
            GameObject splashPrefab = Engine.BuildAsset(() =>
            {
                GameObject fx = new GameObject("SplashFX");
                fx.AddComponent<ParticleSystem>();
                return fx;
            });
            pool.Splash.Set("effectPrefab", splashPrefab).Set("poolSize", 2);
            swimmingPool.Set("swimmingArea", new[] { pool.Area }).Set("effect", pool.Splash);
            pool.Owner = swimmingPool;
            return pool;
        }

        private static PetResortHotelRoomAreaSlot RoomSlot(PetResortHotelRoomNormal room, string name, DirectionTypeEnum direction, float side)
        {
            return RoomSlot(room, name, direction, new Vector3(side * 3.5f, 0f, 0f), new Vector2(2f, 2f), new Vector3(side * 5f, 0f, 0f));
        }

        /// <summary>A room slot at an offset from the room (of the size given) where another room joins (at the point offset).</summary>
        private static PetResortHotelRoomAreaSlot RoomSlot(PetResortHotelRoomNormal room, string name, DirectionTypeEnum direction, Vector3 offset, Vector2 size, Vector3 pointOffset)
        {
            PetResortHotelRoomAreaSlot slot = Make<PetResortHotelRoomAreaSlot>(name, room.gameObject);
            slot.transform.position = room.transform.position + offset;
            slot.gameObject.AddComponent<BoxCollider2D>().size = size;
            slot.gameObject.layer = AreaLayer;
            Transform point = slot.gameObject.Child("AttachPoint").transform;
            point.position = room.transform.position + pointOffset;
            slot.Set("directionType", direction).Set("slotAttachPoint", point);
            return slot;
        }

        /// <summary>A hotel room with a slot on each side (3.5 out) where another room joins (5 out).</summary>
        public static PetResortHotelRoomNormal HotelRoom(string name, Vector3 position, GameObject parent = null)
        {
            PetResortHotelRoomNormal room = Item<PetResortHotelRoomNormal>(name, position, parent);
            PetResortHotelRoomAreaSlot left = RoomSlot(room, name + "Left", DirectionTypeEnum.Left, -1f);
            PetResortHotelRoomAreaSlot right = RoomSlot(room, name + "Right", DirectionTypeEnum.Right, 1f);
            room.Set("attachDirection", DirectionTypeEnum.Left | DirectionTypeEnum.Right)
                .Set("roomLeftSlotArea", left).Set("roomRightSlotArea", right)
                .Set("ownedAreas", new List<ActionArea> { left, right });
            return room;
        }

        /// <summary>Where a room's pet slot stands (low in the room, so a pet in it reaches below the room and can be taken out).</summary>
        public static readonly Vector3 PetSlotOffset = new Vector3(0f, -0.3f, 0f);

        public sealed class GrassRoomParts
        {
            public PetResortHotelRoomGrass Room;
            public ActionAreaAttachSlot PetSlot;
            public PetResortHotelRoomAreaSlot Connector;
        }

        /// <summary>
        /// The grass room (1.2 by 1): a pet slot low inside (0.8 by 0.6, 0.3 down) and on its right a connector (a right room slot,
        /// 0.6 by 0.8, 0.7 out) where another room joins 4.2 right of it; a pet in the slot closes the connector, the pet
        /// taken out opens it.
        /// </summary>
        public static GrassRoomParts GrassRoom(string name, Vector3 position, GameObject parent = null)
        {
            GrassRoomParts parts = new GrassRoomParts();
            parts.Room = Item<PetResortHotelRoomGrass>(name, position, parent);
            GameObject go = parts.Room.gameObject;
            go.AddComponent<SVGRenderer>().vectorGraphics = SVGAsset.CreatePlaceholder(name + "Art", 1.2f, 1f);
            go.GetComponent<BoxCollider2D>().size = new Vector2(1.2f, 1f);
            parts.PetSlot = Area<ActionAreaAttachSlot>("GrassPetSlot", go, position + PetSlotOffset, new Vector2(0.8f, 0.6f));
            parts.Connector = RoomSlot(parts.Room, name + "Connector", DirectionTypeEnum.Right, new Vector3(0.7f, 0f, 0f), new Vector2(0.6f, 0.8f), new Vector3(4.2f, 0f, 0f));
            parts.Room.Set("attachDirection", DirectionTypeEnum.Left | DirectionTypeEnum.Right).Set("roomType", SpecialRoomTypeEnum.Grass)
                 .Set("petSlotArea", new[] { parts.PetSlot }).Set("attachOtherRoomArea", parts.Connector)
                 .Set("ownedAreas", new List<ActionArea> { parts.PetSlot, parts.Connector });
            return parts;
        }

        public sealed class HangRoomParts
        {
            public PetResortHotelRoomHang Room;
            public ActionAreaAttachSlot PetSlot;
            public Animation Swing;
            public Transform Hook;
        }

        /// <summary>
        /// The hang room (1 by 1, a top-hanging room): its hook art on top (hidden while it stands alone), its
        /// one-second looping "HangRoomSwing" and a pet slot low inside (0.8 by 0.6, 0.3 down). Hanging from the hotel room wall (or
        /// a room's slot) with a pet inside, it swings; on the floor, or the pet taken out, it rests.
        /// </summary>
        public static HangRoomParts HangRoom(string name, Vector3 position, GameObject parent = null)
        {
            HangRoomParts parts = new HangRoomParts();
            parts.Room = Item<PetResortHotelRoomHang>(name, position, parent);
            GameObject go = parts.Room.gameObject;
            go.AddComponent<SVGRenderer>().vectorGraphics = SVGAsset.CreatePlaceholder(name + "Art", 1f, 1f);
            parts.Hook = go.Child("Hook").transform;
            parts.Hook.localPosition = new Vector3(0f, 0.6f, 0f);
            parts.Hook.gameObject.AddComponent<SVGRenderer>().vectorGraphics = SVGAsset.CreatePlaceholder("HookArt");
            parts.Swing = Clip(go, "HangRoomSwing", 1f);
            parts.Swing.clip.isLooping = true;
            parts.PetSlot = Area<ActionAreaAttachSlot>("HangPetSlot", go, position + PetSlotOffset, new Vector2(0.8f, 0.6f));
            parts.Room.Set("attachDirection", DirectionTypeEnum.Left | DirectionTypeEnum.Right).Set("roomType", SpecialRoomTypeEnum.HangTop)
                 .Set("specialSVG", parts.Hook).Set("roomAnimation", parts.Swing).Set("petSlotArea", parts.PetSlot)
                 .Set("ownedAreas", new List<ActionArea> { parts.PetSlot });
            return parts;
        }

        /// <summary>
        /// The hotel room wall (a stand saved with the scene as S-HOTELROOMWALL, owning a 3 by 2.2 room area): rooms put on
        /// it hang from it.
        /// </summary>
        public static PetResortHotelRoomArea HotelRoomWall(GameObject parent, Vector3 position)
        {
            SaveableObjectStatic wall = StaticId(Make<SaveableObjectStatic>("HotelRoomWall", parent), "S-HOTELROOMWALL");
            wall.transform.position = position;
            PetResortHotelRoomArea area = Area<PetResortHotelRoomArea>("HotelRoomWallArea", wall.gameObject, position, new Vector2(3f, 2.2f));
            wall.Set("ownedAreas", new List<ActionArea> { area });
            return area;
        }

        public sealed class RectangleRoomParts
        {
            public PetResortHotelRoomRectangle Room;
            public ActionAreaDiving Water;
            public PetResortHotelRoomAreaSlot Left, Right;
            public Transform LeftPoint, RightPoint;
        }

        /// <summary>
        /// The rectangle room (2 by 0.9) with a water area (1.6 by 0.6, an <see cref="ActionAreaDiving"/>, its surface
        /// 0.3 up) that washes the mud off a pet put in it; its end slots (0.5 square, 1.2 out) take rooms 4.2 out; its
        /// attach ends (2.5 left and right) are where a room's slot holds it, the right end when it lands right of the
        /// slot (or its right slot is taken), else the left end; only the end slot facing away stays on.
        /// </summary>
        public static RectangleRoomParts RectangleRoom(string name, Vector3 position, GameObject parent = null)
        {
            RectangleRoomParts parts = new RectangleRoomParts();
            parts.Room = Item<PetResortHotelRoomRectangle>(name, position, parent);
            GameObject go = parts.Room.gameObject;
            go.AddComponent<SVGRenderer>().vectorGraphics = SVGAsset.CreatePlaceholder(name + "Art", 2f, 0.9f);
            go.GetComponent<BoxCollider2D>().size = new Vector2(2f, 0.9f);
            parts.Water = Area<ActionAreaDiving>("RectangleWater", go, position, new Vector2(1.6f, 0.6f));
            Transform surface = go.Child("WaterSurface").transform;
            surface.localPosition = new Vector3(0f, 0.3f, 0f);
            parts.Water.Set("seaSurface", surface);
            parts.Left = RoomSlot(parts.Room, name + "Left", DirectionTypeEnum.Left, new Vector3(-1.2f, 0f, 0f), new Vector2(0.5f, 0.5f), new Vector3(-4.2f, 0f, 0f));
            parts.Right = RoomSlot(parts.Room, name + "Right", DirectionTypeEnum.Right, new Vector3(1.2f, 0f, 0f), new Vector2(0.5f, 0.5f), new Vector3(4.2f, 0f, 0f));
            parts.LeftPoint = go.Child("LeftEnd").transform;
            parts.LeftPoint.localPosition = new Vector3(-2.5f, 0f, 0f);
            parts.RightPoint = go.Child("RightEnd").transform;
            parts.RightPoint.localPosition = new Vector3(2.5f, 0f, 0f);
            parts.Room.Set("attachDirection", DirectionTypeEnum.Left | DirectionTypeEnum.Right).Set("roomType", SpecialRoomTypeEnum.Rectangle)
                 .Set("roomLeftSlotArea", parts.Left).Set("roomRightSlotArea", parts.Right)
                 .Set("rectangleAttachLeftPoint", parts.LeftPoint).Set("rectangleAttachRightPoint", parts.RightPoint)
                 .Set("rectangleAttachLeftArea", parts.Left).Set("rectangleAttachRightArea", parts.Right).Set("waterArea", parts.Water)
                 .Set("ownedAreas", new List<ActionArea> { parts.Left, parts.Right, parts.Water });
            return parts;
        }

        public sealed class BigCakeParts
        {
            public PetResortBigCakeItem Cake;
            public SVGRenderer[] Candies;
            public SVGRenderer[] Decorations;
        }

        /// <summary>The big cake: four candy places and two decorations, hidden; a hover area over it when asked.</summary>
        public static BigCakeParts BigCake(string name, Vector3 position, GameObject parent = null, bool hover = true)
        {
            BigCakeParts cake = new BigCakeParts();
            cake.Cake = Item<PetResortBigCakeItem>(name, position, parent);
            cake.Candies = new SVGRenderer[4];
            for (int i = 0; i < cake.Candies.Length; i++)
            {
                cake.Candies[i] = cake.Cake.gameObject.Child("Candy" + i).AddComponent<SVGRenderer>();
                cake.Candies[i].enabled = false;
            }
            cake.Decorations = new[] { cake.Cake.gameObject.Child("Decoration0").AddComponent<SVGRenderer>(), cake.Cake.gameObject.Child("Decoration1").AddComponent<SVGRenderer>() };
            cake.Decorations[0].enabled = cake.Decorations[1].enabled = false;
            SVGRenderer visual = cake.Cake.gameObject.AddComponent<SVGRenderer>();
            visual.vectorGraphics = SVGAsset.CreatePlaceholder(name + "Art");
            cake.Cake.Set("candySVG", cake.Candies).Set("cakeDecoration", cake.Decorations).Set("visual", visual);
            if (hover)
            {
                PetResortBigCakeHoverArea hoverArea = Make<PetResortBigCakeHoverArea>("CakeHover", cake.Cake.gameObject);
                hoverArea.gameObject.AddComponent<BoxCollider2D>().size = new Vector2(2f, 2f);
                hoverArea.gameObject.layer = AreaLayer;
                hoverArea.Set("bigCakeItem", cake.Cake);
                cake.Cake.Set("ownedAreas", new List<ActionArea> { hoverArea });
            }
            return cake;
        }

        public sealed class CandyJarParts
        {
            public PetResortCakeCandyItem Candy;
            public EffectController Sprinkle;
        }

        /// <summary>The candy jar: held over the big cake it sprinkles candy.</summary>
        public static CandyJarParts CandyJar(GameObject parent, Vector3 position)
        {
            CandyJarParts jar = new CandyJarParts();
            jar.Candy = Item<PetResortCakeCandyItem>("CandyJar", position, parent);
            jar.Sprinkle = Effect(jar.Candy.gameObject, "Sprinkle");
            jar.Candy.Set("model", jar.Candy.gameObject.Child("Model").transform).Set("effect", jar.Sprinkle);
            return jar;
        }

        public sealed class PoopLawnParts
        {
            public SaveableObjectStatic Lawn;
            public ActionAreaAttach Floor;
            public ItemDraggable Poop;
        }

        /// <summary>A lawn (12 by 6) with a poop lying on it; the poop has the "PoopBagHover" area a bag scoops it by.</summary>
        public static PoopLawnParts PoopLawn(GameObject parent, Vector3 lawnPosition, Vector3 poopPosition, Vector2? lawnSize = null, bool withPoop = true)
        {
            PoopLawnParts lawn = new PoopLawnParts();
            lawn.Lawn = StaticId(Make<SaveableObjectStatic>("Lawn", parent), "S-LAWN");
            lawn.Floor = Area<ActionAreaAttach>("LawnFloor", lawn.Lawn.gameObject, lawnPosition, lawnSize ?? new Vector2(12f, 6f));
            lawn.Lawn.Set("ownedAreas", new List<ActionArea> { lawn.Floor });
            if (withPoop) lawn.Poop = Poop(lawn.Floor.gameObject, poopPosition);
            return lawn;
        }

        /// <summary>A pet's poop (the Mall pet store's poop item) with the "PoopBagHover" area a bag scoops it by.</summary>
        public static ItemDraggable Poop(GameObject parent, Vector3 position)
        {
            ItemPetPoop poop = Item<ItemPetPoop>("Poop", position, parent);
            poop.Set("poopSVG", poop.gameObject.Child("PoopArt").AddComponent<SVGRenderer>())
                .Set("poofParticle", Effect(poop.gameObject, "Poof")).Set("smellyEffect", Effect(poop.gameObject, "Smelly"));
            PetResortPoopBagHoverArea poopHover = Area<PetResortPoopBagHoverArea>("PoopBagHover", poop.gameObject, position, new Vector2(1f, 1f));
            poop.Set("ownedAreas", new List<ActionArea> { poopHover });
            return poop;
        }

        public sealed class LitterBoxParts
        {
            public SaveableObjectStatic Box;
            public PetResortLitterBoxArea Area;
            public ActionAreaAttach Litter;
        }

        /// <summary>
        /// The litter box: a pet put in its seat (2 by 1.2) poops; the poop drops into the litter, a strip (2 by
        /// 0.6) just beneath the seat.
        /// </summary>
        public static LitterBoxParts LitterBox(GameObject parent, Vector3 position)
        {
            LitterBoxParts box = new LitterBoxParts();
            box.Box = StaticId(Make<SaveableObjectStatic>("LitterBox", parent), "S-LITTERBOX");
            box.Box.transform.position = position;
            box.Area = Area<PetResortLitterBoxArea>("LitterBoxArea", box.Box.gameObject, position, new Vector2(2f, 1.2f));
            box.Litter = Area<ActionAreaAttach>("Litter", box.Box.gameObject, position + new Vector3(0f, -0.9f, 0f), new Vector2(2f, 0.6f));
            box.Box.Set("ownedAreas", new List<ActionArea> { box.Area, box.Litter });
            return box;
        }

        public sealed class PoopBagParts
        {
            public PetResortPoopBagItem Bag;
            public GameObject Unpacked, Packed;
            public ActionAreaAttach Inside;
        }

        /// <summary>The poop bag: carried over a poop it scoops it up and wraps itself.</summary>
        public static PoopBagParts PoopBag(GameObject parent, Vector3 position)
        {
            PoopBagParts bag = new PoopBagParts();
            bag.Bag = Item<PetResortPoopBagItem>("PoopBag", position, parent);
            bag.Unpacked = bag.Bag.gameObject.Child("Unpacked");
            bag.Packed = bag.Bag.gameObject.Child("Packed");
            bag.Inside = Area<ActionAreaAttach>("BagInside", bag.Bag.gameObject, position, new Vector2(1f, 1f));
            bag.Bag.Set("unpackObject", bag.Unpacked).Set("packObject", bag.Packed).Set("poopArea", bag.Inside)
               .Set("ownedAreas", new List<ActionArea> { bag.Inside });
            return bag;
        }
        #endregion

        #region Pet resort bakery
        /// <summary>The pastry bag (its art one of five, by its type): held over the big cake it pipes the decoration of its type.</summary>
        public static PetsResortCakePastryBag PastryBag(GameObject parent, Vector3 position, PastryBagTypeEnum type)
        {
            PetsResortCakePastryBag bag = Item<PetsResortCakePastryBag>("PastryBag", position, parent);
            SVGAsset[] art = new SVGAsset[Enum.GetValues(typeof(PastryBagTypeEnum)).Length];
            for (int i = 0; i < art.Length; i++) art[i] = SVGAsset.CreatePlaceholder("PastryBag" + i);
            bag.Set("cakeToolType", CakeToolTypeEnum.PastryBag).Set("pastryBagType", type)
               .Set("pastryBagSVG", bag.gameObject.Child("BagArt").AddComponent<SVGRenderer>()).Set("pastryBagAsset", art);
            return bag;
        }

        public sealed class CupcakeMoldParts
        {
            public PetsResortCupcakeMoldTool Mold;
            public SVGRenderer Flour;
            public ActionAreaAttach CakeArea;
            public StreetSVGAnimator Bake;
        }

        /// <summary>
        /// A cupcake mold (0.6 square): flour poured in shows its unbaked cake; its cup area (on it, a cake tools slot for
        /// one item) takes a cupcake or another mold, nothing while it holds flour or food; the bake animation's art (eight
        /// frames, hidden); its steam (while it cooks).
        /// </summary>
        public static CupcakeMoldParts CupcakeMold(GameObject parent, Vector3 position)
        {
            CupcakeMoldParts parts = new CupcakeMoldParts();
            parts.Mold = Item<PetsResortCupcakeMoldTool>("CupcakeMold", position, parent);
            GameObject go = parts.Mold.gameObject;
            go.GetComponent<BoxCollider2D>().size = new Vector2(0.6f, 0.6f);
            parts.Flour = go.Child("Flour").AddComponent<SVGRenderer>();
            parts.Flour.enabled = false;
            parts.CakeArea = Area<PetsResortCakeToolsAreaSlot>("CupArea", go, position, new Vector2(0.6f, 0.6f));
            parts.Bake = OnceAnimator(go.Child("Bake"), "CupcakeBake", 8);
            parts.Bake.SvgRender.enabled = false;
            // The steam it gives off while it cooks in the oven.
            ((ItemDraggableVisualEffects)parts.Mold.Get("effectManager")).Set("steamEffect", Effect(go, "Steam"));
            parts.Mold.Set("cakeToolType", CakeToolTypeEnum.CupcakeMole).Set("noBakeCakeSVG", parts.Flour)
                 .Set("cakeArea", parts.CakeArea).Set("bakeAnimation", parts.Bake)
                 .Set("ownedAreas", new List<ActionArea> { parts.CakeArea });
            return parts;
        }

        public sealed class CakeMoldParts
        {
            public PetsResortCakeMoldTool Mold;
            public SVGRenderer[] Flour;
            public ActionAreaAttach CakeArea;
            public Animation Bake;
        }

        /// <summary>
        /// The big cake mold (1.2 x 0.6): flour poured in (three measures) shows its unbaked cake (two layers); the area
        /// the baked cake sits in (put away while empty); the bake animation with its art.
        /// </summary>
        public static CakeMoldParts CakeMold(GameObject parent, Vector3 position)
        {
            CakeMoldParts parts = new CakeMoldParts();
            parts.Mold = Item<PetsResortCakeMoldTool>("CakeMold", position, parent);
            GameObject go = parts.Mold.gameObject;
            go.GetComponent<BoxCollider2D>().size = new Vector2(1.2f, 0.6f);
            parts.Flour = new[] { go.Child("FlourBottom").AddComponent<SVGRenderer>(), go.Child("FlourTop").AddComponent<SVGRenderer>() };
            parts.CakeArea = Area<ActionAreaAttach>("BigCakeArea", go, position, new Vector2(1.2f, 0.6f));
            parts.CakeArea.gameObject.SetActive(false);
            GameObject bake = go.Child("Bake");
            bake.AddComponent<SVGRenderer>().enabled = false;
            parts.Bake = OneClip(bake, "BakeBigCake", 1f);
            ((ItemDraggableVisualEffects)parts.Mold.Get("effectManager")).Set("steamEffect", Effect(go, "Steam"));
            parts.Mold.Set("cakeToolType", CakeToolTypeEnum.CakeMold).Set("bakeAnimation", parts.Bake).Set("bakeAnimationName", "BakeBigCake")
                 .Set("noBakeCakeSVG", parts.Flour).Set("bigCakeArea", new[] { parts.CakeArea })
                 .Set("ownedAreas", new List<ActionArea> { parts.CakeArea });
            return parts;
        }

        public sealed class BakeryParts
        {
            public SaveableObjectStatic Tray, CakeTray;
            public ActionAreaAttach TrayArea, BigCakeTray;
            public PetsResortCakeBowlTool Bowl;
            public FirstAidCenterDraggableTarget BowlTarget;
            public Transform Flour;
            public SaveableObjectStatic Oven;
            public PetResortOvenBakeCakeArea OvenArea;
        }

        /// <summary>
        /// The bakery: the cupcake tray (S-CUPCAKETRAY, a 1.6 x 0.8 area) the cupcake molds stand in, the big cake
        /// tray (S-BIGCAKETRAY, a 1.4 x 0.8 area) the big cake mold stands in, the flour bowl (a 0.8 square dragged by its own drag script; it flies back
        /// when let go), which pours into a mold under its pouring point while it still has flour (its flour is
        /// counted from what stands in the trays when the scene is initialized; the bowl and its draggable target, which keeps
        /// the camera still while it is held, are the holder's to initialize), and the oven (S-OVEN, a 1 x 1 cooking
        /// area, on) that takes a mold unless a cupcake or another mold sits in it.
        /// </summary>
        public static BakeryParts Bakery(GameObject floor, GameObject holder, Vector3 trayPosition, Vector3 cakeTrayPosition, Vector3 bowlPosition, Vector3 ovenPosition)
        {
            BakeryParts parts = new BakeryParts();
            parts.Tray = StaticId(Make<SaveableObjectStatic>("CupcakeTray", floor), "S-CUPCAKETRAY");
            parts.Tray.transform.position = trayPosition;
            parts.TrayArea = Area<ActionAreaAttach>("CupcakeTrayArea", parts.Tray.gameObject, trayPosition, new Vector2(1.6f, 0.8f));
            parts.Tray.Set("ownedAreas", new List<ActionArea> { parts.TrayArea });
            parts.CakeTray = StaticId(Make<SaveableObjectStatic>("BigCakeTray", floor), "S-BIGCAKETRAY");
            parts.CakeTray.transform.position = cakeTrayPosition;
            parts.BigCakeTray = Area<ActionAreaAttach>("BigCakeTrayArea", parts.CakeTray.gameObject, cakeTrayPosition, new Vector2(1.4f, 0.8f));
            parts.CakeTray.Set("ownedAreas", new List<ActionArea> { parts.BigCakeTray });

            GameObject bowl = holder.Child("FlourBowl");
            bowl.transform.position = bowlPosition;
            bowl.AddComponent<BoxCollider2D>().size = new Vector2(0.8f, 0.8f);
            bowl.AddComponent<DPRaycastReceiver>();
            DPDrag2D drag = bowl.AddComponent<DPDrag2D>();
            DPPlane plane = holder.Child("FlourBowlPlane").AddComponent<DPPlane>();
            plane.width = 20f;
            plane.height = 20f;
            drag.DragAreaController.fallbackPlane = plane;
            bowl.AddComponent<SVGRenderer>().vectorGraphics = SVGAsset.CreatePlaceholder("FlourBowlArt", 0.8f, 0.8f);
            parts.Flour = bowl.Child("Flour").transform;
            Transform full = bowl.Child("Full").transform;
            Transform empty = bowl.Child("Empty").transform;
            empty.localScale = Vector3.zero;
            Transform point = bowl.Child("PourPoint").transform;
            parts.Bowl = bowl.AddComponent<PetsResortCakeBowlTool>();
            // The project's draggable-target component on it: a touch on the bowl does not pan the camera.
            parts.BowlTarget = bowl.AddComponent<FirstAidCenterDraggableTarget>().Set("drag", drag);
            parts.Bowl.Set("raycastPoint", point).Set("flourVisual", parts.Flour).Set("maxReference", full).Set("emptyReference", empty)
                 .Set("maxCount", 8).Set("cupcakeArea", parts.TrayArea).Set("bigCakeArea", parts.BigCakeTray)
                 .Set("liquidEffect", Effect(bowl, "Pour"));

            parts.Oven = StaticId(Make<SaveableObjectStatic>("Oven", floor), "S-OVEN");
            parts.Oven.transform.position = ovenPosition;
            parts.OvenArea = Area<PetResortOvenBakeCakeArea>("OvenArea", parts.Oven.gameObject, ovenPosition, new Vector2(1f, 1f));
            parts.OvenArea.Set("canCook", true);
            CorePurposes.AcceptTypes(parts.OvenArea, typeof(PetsResortCakeTools));
            parts.Oven.Set("ownedAreas", new List<ActionArea> { parts.OvenArea });
            return parts;
        }
        #endregion

        #region Fairytale props
        public sealed class GooseParts
        {
            public FairytaleRideGooseItem Goose;
            public ActionAreaAttach Pool;
            public StreetSVGAnimator Walk, LayEgg, Honk;
            public Animation LayAnimation;
            public BoxCollider2D WalkArea;
        }

        /// <summary>
        /// The goose (a 1.2 square to tap, art as its first child): an item dropped on it (its pool, 1 x 1) is
        /// taken into it (inactive); a tap lays it out 0.9 below it. It wanders slowly inside a 0.4 square walk area around its place.
        /// </summary>
        public static GooseParts Goose(GameObject parent, Vector3 position)
        {
            GooseParts parts = new GooseParts();
            parts.Goose = Make<FairytaleRideGooseItem>("Goose", parent);
            GameObject go = parts.Goose.gameObject;
            go.transform.position = position;
            StaticId(parts.Goose, "S-GOOSE");
            GameObject art = go.Child("Visual");
            parts.Walk = CorePurposes.Animator(art.Child("Walk"), "GooseWalk");
            parts.LayEgg = CorePurposes.Animator(art.Child("LayEgg"), "GooseLayEgg");
            parts.Honk = CorePurposes.Animator(art.Child("Honk"), "GooseHonk");
            TownEditor.Touchable(go, new Vector2(1.2f, 1.2f));
            DPTapChecker tap = go.AddComponent<DPTapChecker>();
            parts.Pool = Area<ActionAreaAttach>("ItemPool", go, position, new Vector2(1f, 1f));
            GameObject walkArea = new GameObject("GooseWalkArea");
            if (parent != null) walkArea.transform.SetParent(parent.transform, false);
            walkArea.transform.position = position;
            parts.WalkArea = walkArea.AddComponent<BoxCollider2D>();
            parts.WalkArea.size = new Vector2(0.4f, 0.4f);
            parts.WalkArea.enabled = false;
            GameObject layPoint = go.Child("LayPoint");
            layPoint.transform.localPosition = new Vector3(0f, -0.9f, 0f);
            parts.LayAnimation = OneClip(layPoint, "GooseLayEgg", 1f);
            parts.Goose.Set("itemPool", parts.Pool).Set("walkAnimation", parts.Walk).Set("layEggAnimation", parts.LayEgg)
                 .Set("honkAnimation", parts.Honk).Set("tapChecker", tap).Set("areaCollider", parts.WalkArea)
                 .Set("moveSpeed", 0.01f).Set("gooseAnimation", parts.LayAnimation)
                 .Set("ownedAreas", new List<ActionArea> { parts.Pool });
            return parts;
        }

        public sealed class CuckooClockParts
        {
            public FairytaleRideClock Clock;
            public StreetSVGAnimator BirdOpen, BirdClose;
            public Animation String;
        }

        /// <summary>
        /// The cuckoo clock: its hands (a clock that turns while held), the bird above it (a 1.2 square one unit up)
        /// that a tap sends out of its door, the open and close animations and the pull string's animation.
        /// </summary>
        public static CuckooClockParts CuckooClock(GameObject parent, Vector3 position)
        {
            CuckooClockParts parts = new CuckooClockParts();
            GameObject go = new GameObject("CuckooClock");
            if (parent != null) go.transform.SetParent(parent.transform, false);
            go.transform.position = position;
            DPRaycastReceiver receiver = TownEditor.Touchable(go, new Vector2(1.2f, 1.2f));
            GameObject bird = go.Child("Bird");
            bird.transform.position = position + new Vector3(0f, 1f, 0f);
            TownEditor.Touchable(bird, new Vector2(1.2f, 1.2f));
            DPTapChecker tap = bird.AddComponent<DPTapChecker>();
            parts.BirdOpen = CorePurposes.Animator(bird.Child("BirdOpen"), "ClockBirdOpen");
            parts.BirdClose = CorePurposes.Animator(bird.Child("BirdClose"), "ClockBirdClose");
            parts.String = go.Child("String").AddComponent<Animation>();
            parts.Clock = go.AddComponent<FairytaleRideClock>()
                .Set("hourHand", go.Child("Hour").transform)
                .Set("minuteHand", go.Child("Minute").transform)
                .Set("touchReceiver", receiver)
                .Set("autoSetup", true)
                .Set("clockBirdOpen", parts.BirdOpen)
                .Set("clockBirdClose", parts.BirdClose)
                .Set("stringAnimation", parts.String)
                .Set("birdTap", tap);
            return parts;
        }
        #endregion

        #region Fairytale castle props
        public sealed class CoinParts
        {
            public FairytaleRideGoldCoinItem Coin;
            public SVGRenderer Art;
            public SVGAsset Lie, Stand;
        }

        /// <summary>The gold coin: lying art on the floor, standing art while it is held.</summary>
        public static CoinParts GoldCoin(GameObject parent, Vector3 position)
        {
            CoinParts parts = new CoinParts();
            parts.Coin = Item<FairytaleRideGoldCoinItem>("GoldCoin", position, parent);
            parts.Art = parts.Coin.gameObject.Child("CoinArt").AddComponent<SVGRenderer>();
            parts.Lie = SVGAsset.CreatePlaceholder("GoldCoinLie", 0.6f, 0.3f);
            parts.Stand = SVGAsset.CreatePlaceholder("GoldCoinStand", 0.6f, 0.6f);
            parts.Art.vectorGraphics = parts.Lie;
            parts.Coin.Set("coinSVG", parts.Art).Set("lieCoinSVG", parts.Lie).Set("standCoinSVG", parts.Stand);
            return parts;
        }

        /// <summary>The gold egg's tint as the prefab holds it.</summary>
        public static readonly Color GoldEggColor = new Color(1f, 0.84f, 0f, 1f);

        /// <summary>The gold egg: a glowing draggable of its tint (saved with it); the glow plays each time it is enabled.</summary>
        public static FairytaleRideGoldEggItem GoldEgg(GameObject parent, Vector3 position, Color color)
        {
            FairytaleRideGoldEggItem egg = Item<FairytaleRideGoldEggItem>("GoldEgg", position, parent);
            SVGRenderer art = egg.gameObject.Child("EggArt").AddComponent<SVGRenderer>();
            art.vectorGraphics = SVGAsset.CreatePlaceholder("GoldEggArt", 0.6f, 0.8f);
            egg.Set("eggRenderer", art).Set("eggColor", color).Set("effect", Effect(egg.gameObject, "Glow"));
            return egg;
        }

        /// <summary>A magic item of the ride (a stone, a plant): its set colour is what the cauldron's liquid takes when it is dropped in.</summary>
        public static FairytaleRideMagicItem MagicItem(string name, GameObject parent, Vector3 position, Color color)
        {
            FairytaleRideMagicItem item = Item<FairytaleRideMagicItem>(name, position, parent);
            item.gameObject.AddComponent<SVGRenderer>().vectorGraphics = SVGAsset.CreatePlaceholder(name + "Art");
            item.Set("itemColor", color);
            return item;
        }

        /// <summary>A plain draggable of the ride (the treasured sword, the wood box's cap): its art only.</summary>
        public static ItemDraggable Prop(string name, GameObject parent, Vector3 position)
        {
            ItemDraggable item = Item<ItemDraggable>(name, position, parent);
            item.gameObject.AddComponent<SVGRenderer>().vectorGraphics = SVGAsset.CreatePlaceholder(name + "Art");
            return item;
        }

        /// <summary>
        /// A stand in the floor (saved with the scene, its static id given) holding one slot of the size given; the
        /// slot takes only the items whose ids the given items carry (any item when none is given).
        /// </summary>
        public static T SlotStand<T>(GameObject parent, string name, string staticId, Vector3 position, Vector2 size, params ItemDraggable[] accepted) where T : ActionAreaAttachSlot
        {
            SaveableObjectStatic stand = StaticId(Make<SaveableObjectStatic>(name, parent), staticId);
            stand.transform.position = position;
            T slot = Area<T>(name + "Slot", stand.gameObject, position, size);
            if (accepted.Length > 0) CorePurposes.AcceptIds(slot, new List<ItemDraggable>(accepted));
            stand.Set("ownedAreas", new List<ActionArea> { slot });
            return slot;
        }

        public sealed class WoodBoxParts
        {
            public SaveableObjectStatic Box;
            public FairytaleRideWoodBoxArea Lid;
            public ActionAreaAttach Inside;
            public EffectController Effect;
        }

        /// <summary>
        /// The wood box (saved with the scene as S-WOODBOX): its inside (1.2 x 0.6), and above it the slot its cap goes in
        /// (1.2 x 0.4, 0.7 up); a cap put on hides the inside and what is in it, taken off it shows them again.
        /// </summary>
        public static WoodBoxParts WoodBox(GameObject parent, Vector3 position, params ItemDraggable[] caps)
        {
            WoodBoxParts parts = new WoodBoxParts();
            parts.Box = StaticId(Make<SaveableObjectStatic>("WoodBox", parent), "S-WOODBOX");
            parts.Box.transform.position = position;
            parts.Inside = Area<ActionAreaAttach>("WoodBoxInside", parts.Box.gameObject, position, new Vector2(1.2f, 0.6f));
            parts.Lid = Area<FairytaleRideWoodBoxArea>("WoodBoxCap", parts.Box.gameObject, position + new Vector3(0f, 0.7f, 0f), new Vector2(1.2f, 0.4f));
            if (caps.Length > 0) CorePurposes.AcceptIds(parts.Lid, new List<ItemDraggable>(caps));
            parts.Effect = Effect(parts.Box.gameObject, "CapEffect");
            parts.Lid.Set("itemArea", parts.Inside).Set("effect", parts.Effect);
            parts.Box.Set("ownedAreas", new List<ActionArea> { parts.Inside, parts.Lid });
            return parts;
        }

        public sealed class WoodPileParts
        {
            public FairytaleRideWoodPileItem Pile;
            public SVGRenderer Packed, Unpacked;
            public StreetSVGAnimator Animation;
        }

        /// <summary>The wood pile: packed at first; a tap unpacks it, and unpacked it plays its animation and loops its sound.</summary>
        public static WoodPileParts WoodPile(GameObject parent, Vector3 position)
        {
            WoodPileParts parts = new WoodPileParts();
            parts.Pile = Item<FairytaleRideWoodPileItem>("WoodPile", position, parent);
            GameObject go = parts.Pile.gameObject;
            parts.Packed = go.Child("Packed").AddComponent<SVGRenderer>();
            parts.Unpacked = go.Child("Unpacked").AddComponent<SVGRenderer>();
            parts.Unpacked.enabled = false;
            parts.Animation = CorePurposes.Animator(go.Child("Toy"), "WoodPileToy");
            parts.Animation.playOnAwake = false;
            parts.Pile.Set("packedRender", parts.Packed).Set("unpackedRender", parts.Unpacked).Set("packed", true)
                 .Set("toyAnimation", parts.Animation).Set("tapChecker", go.AddComponent<DPTapChecker>());
            return parts;
        }

        public sealed class BlackBallParts
        {
            public FairytaleRideSmallBlackBall Ball;
            public Animation Move;
        }

        /// <summary>The small black ball (a 0.8 square to touch): a touch rolls it out, and five seconds later it rolls back.</summary>
        public static BlackBallParts SmallBlackBall(GameObject parent, Vector3 position)
        {
            BlackBallParts parts = new BlackBallParts();
            parts.Ball = StaticId(Make<FairytaleRideSmallBlackBall>("SmallBlackBall", parent), "S-BLACKBALL");
            GameObject go = parts.Ball.gameObject;
            go.transform.position = position;
            DPRaycastReceiver touch = TownEditor.Touchable(go, new Vector2(0.8f, 0.8f));
            go.AddComponent<SVGRenderer>().vectorGraphics = SVGAsset.CreatePlaceholder("SmallBlackBallArt", 0.6f, 0.6f);
            parts.Move = OneClip(go, "SmallBlackBallMoveOut", 1f);
            parts.Ball.Set("touch", touch).Set("moveAnimation", parts.Move);
            return parts;
        }

        public sealed class AxeParts
        {
            public FairytaleRideGiantAxeItem Axe;
            public Animation Cut;
        }

        /// <summary>The giant axe: held over the beanstalk ("BeanStalkHover") it swings its cut (a one-second clip) with its sound.</summary>
        public static AxeParts GiantAxe(GameObject parent, Vector3 position)
        {
            AxeParts parts = new AxeParts();
            parts.Axe = Item<FairytaleRideGiantAxeItem>("GiantAxe", position, parent);
            GameObject blade = parts.Axe.gameObject.Child("Blade");
            blade.AddComponent<SVGRenderer>().vectorGraphics = SVGAsset.CreatePlaceholder("GiantAxeArt");
            parts.Cut = OneClip(blade, "GiantAxeCut", 1f);
            parts.Cut.clip = parts.Cut.GetClip("GiantAxeCut");
            parts.Axe.Set("cutAnimation", parts.Cut).Set("animationName", "GiantAxeCut")
                 .Set("axeSwordSwing", "FairyTailRide_AxeSword_Swing").Set("axeSwordCut", "FairyTailRide_AxeSword_Swing");
            return parts;
        }

        /// <summary>The beanstalk (in the floor, S-BEANSTALK): the hover area ("BeanStalkHover", items are only held over it) the giant axe cuts at.</summary>
        public static ActionAreaAttachHover BeanStalk(GameObject parent, Vector3 position, Vector2 size)
        {
            SaveableObjectStatic stalk = StaticId(Make<SaveableObjectStatic>("BeanStalk", parent), "S-BEANSTALK");
            stalk.transform.position = position;
            stalk.gameObject.AddComponent<SVGRenderer>().vectorGraphics = SVGAsset.CreatePlaceholder("BeanStalkArt");
            ActionAreaAttachHover hover = Area<ActionAreaAttachHover>("BeanStalkHover", stalk.gameObject, position, size);
            stalk.Set("ownedAreas", new List<ActionArea> { hover });
            return hover;
        }

        public sealed class RotateDoorParts
        {
            public FairytaleRideRotateDoor Door;
            public FairytaleRideRotateSceneDoor SceneDoor;
            public ActionAreaAttach Platform;
            public StreetSVGAnimator TurnOn, TurnOff;
            public Animation AreaAnimation;
        }

        /// <summary>An animator of the frames given that plays once when started (its art on the object).</summary>
        private static StreetSVGAnimator OnceAnimator(GameObject go, string name, int frames)
        {
            go.AddComponent<SVGRenderer>();
            SVGAsset[] art = new SVGAsset[frames];
            for (int i = 0; i < art.Length; i++) art[i] = SVGAsset.CreatePlaceholder(name + i);
            StreetSVGAnimator animator = TownEditor.Serialize(go.AddComponent<StreetSVGAnimator>()).Set("frames", art);
            animator.loops = 0;
            animator.playOnAwake = false;
            return animator;
        }

        /// <summary>
        /// The rotating door (in the floor, S-ROTATEDOOR): a touch on it (a 0.8 square) turns it closed or open with its
        /// eight-frame turn animations. Closed, its platform (a 1 x 1 area 1.3 below the touch) takes an animal or a pet;
        /// when it turns open with one on the platform, its scene door (no art of its own, S-ROTATESCENEDOOR) sends that
        /// one to the target scene, where it lands in the area the scene's uid helper lists as the door area back from
        /// this scene.
        /// </summary>
        public static RotateDoorParts RotateDoor(GameObject parent, Vector3 position, int targetSceneId, SceneUidHelper uidHelper)
        {
            RotateDoorParts parts = new RotateDoorParts();
            parts.Door = StaticId(Make<FairytaleRideRotateDoor>("RotateDoor", parent), "S-ROTATEDOOR");
            GameObject go = parts.Door.gameObject;
            go.transform.position = position;
            DPRaycastReceiver touch = TownEditor.Touchable(go, new Vector2(0.8f, 0.8f));
            parts.TurnOn = OnceAnimator(go.Child("TurnOn"), "RotateDoorTurnOn", 8);
            parts.TurnOff = OnceAnimator(go.Child("TurnOff"), "RotateDoorTurnOff", 8);
            parts.Platform = Area<ActionAreaAttach>("Platform", go, position + new Vector3(0f, -1.3f, 0f), new Vector2(1f, 1f));
            CorePurposes.AcceptTypes(parts.Platform, typeof(Animal), typeof(ItemPet));
            parts.AreaAnimation = parts.Platform.gameObject.AddComponent<Animation>();
            foreach (string clipName in new[] { "RotateDoorTurnOn", "RotateDoorTurnOff" })
            {
                AnimationClip clip = new AnimationClip();
                clip.name = clipName;
                clip.length = 0.4f;
                parts.AreaAnimation.AddClip(clip, clipName);
            }
            parts.AreaAnimation.playAutomatically = false;
            // The scene door: its receivers have no colliders (the rotating door is what the player touches).
            parts.SceneDoor = StaticId(Make<FairytaleRideRotateSceneDoor>("RotateSceneDoor", go), "S-ROTATESCENEDOOR");
            parts.SceneDoor.transform.position = position;
            parts.SceneDoor.Set("targetSceneID", targetSceneId).Set("isOpen", false).Set("uidHelper", uidHelper)
                .Set("receiverDoorOpen", parts.SceneDoor.gameObject.Child("Open").AddComponent<DPRaycastReceiver>())
                .Set("receiverDoorClosed", parts.SceneDoor.gameObject.Child("Closed").AddComponent<DPRaycastReceiver>())
                .Set("receiverEntrance", parts.SceneDoor.gameObject.Child("Entrance").AddComponent<DPRaycastReceiver>())
                .Set("cameraFocusWhenUsePortal", false);
            parts.Door.Set("turnOnAnimation", new[] { parts.TurnOn }).Set("turnOffAnimation", new[] { parts.TurnOff })
                .Set("touchEvent", touch).Set("areaAttach", parts.Platform).Set("areaAnimation", parts.AreaAnimation)
                .Set("rotateSceneDoor", parts.SceneDoor).Set("ownedAreas", new List<ActionArea> { parts.Platform });
            return parts;
        }

        public sealed class FairytaleCakeParts
        {
            public FairytaleRideBigCake Cake;
            public FairytaleRideBigCakePieceArea[] Slots;
            public BoxCollider2D Locked, Unlocked;
            public ObjectTappable Ribbon;
        }

        /// <summary>
        /// The fairytale ride's big cake (2 x 1): two piece slots (0.8 squares, 0.5 left and right of its centre),
        /// the slot of index i taking only a piece of that index (a piece put in stays: the slot turns off with
        /// the piece in it), and the locked and unlocked collider shapes. It
        /// is locked (its slots and the pieces in them inactive); the ribbon on its top (a 0.4 x 0.3 tap, 0.7 up)
        /// is wired, as the inspector wires a tap, to UnlockCake: the cake is unlocked from the next time the
        /// scene is entered (its saved unlock is applied and the slots wake when the scene is initialized).
        /// </summary>
        public static FairytaleCakeParts FairytaleCake(GameObject parent, Vector3 position)
        {
            FairytaleCakeParts parts = new FairytaleCakeParts();
            parts.Cake = Item<FairytaleRideBigCake>("FairytaleBigCake", position, parent);
            GameObject go = parts.Cake.gameObject;
            BoxCollider2D current = go.GetComponent<BoxCollider2D>();
            current.size = new Vector2(2f, 1f);
            parts.Locked = go.Child("LockedCollider").AddComponent<BoxCollider2D>();
            parts.Locked.size = new Vector2(2f, 1f);
            parts.Locked.enabled = false;
            parts.Unlocked = go.Child("UnlockedCollider").AddComponent<BoxCollider2D>();
            parts.Unlocked.size = new Vector2(2f, 1.4f);
            parts.Unlocked.offset = new Vector2(0f, 0.2f);
            parts.Unlocked.enabled = false;
            go.Child("CakeArt").AddComponent<SVGRenderer>().vectorGraphics = SVGAsset.CreatePlaceholder("FairytaleBigCakeArt", 2f, 1f);
            parts.Slots = new FairytaleRideBigCakePieceArea[2];
            List<ActionArea> slots = new List<ActionArea>();
            for (int i = 0; i < parts.Slots.Length; i++)
            {
                parts.Slots[i] = Area<FairytaleRideBigCakePieceArea>("PieceSlot" + i, go, position + new Vector3(i == 0 ? -0.5f : 0.5f, 0f, 0f), new Vector2(0.8f, 0.8f));
                parts.Slots[i].Set("index", i);
                CorePurposes.AcceptTypes(parts.Slots[i], typeof(FairytaleRideBigCakePiece));
                slots.Add(parts.Slots[i]);
            }
            GameObject ribbon = go.Child("Ribbon");
            ribbon.transform.position = position + new Vector3(0f, 0.7f, 0f);
            parts.Ribbon = CorePurposes.Tappable<ObjectTappable>(ribbon, new Vector2(0.4f, 0.3f));
            SpriteRenderer ribbonRenderer = ribbon.AddComponent<SpriteRenderer>();
            ribbonRenderer.sortingOrder = 1;
            parts.Ribbon.Set("sortingRenderer", ribbonRenderer);
            ribbon.GetComponent<DPRaycastReceiver>().RaycastMode = DPRaycastMode.Raycast2DSorted;
            UnityEditor.Events.UnityEventTools.AddVoidPersistentListener((DPRaycastHitEvent)parts.Ribbon.Get("TouchAction"), parts.Cake.UnlockCake);
            parts.Cake.Set("currentCollider", current).Set("lockedCollider", parts.Locked).Set("unlockedCollider", parts.Unlocked)
                 .Set("itemAreaList", slots).Set("ownedAreas", new List<ActionArea>(slots));
            ((List<Component>)parts.Cake.Get("initializeableComponents")).Add(parts.Ribbon);
            return parts;
        }

        /// <summary>A piece of the fairytale big cake (a consumable, 0.8 square art) of the slot index given.</summary>
        public static FairytaleRideBigCakePiece FairytaleCakePiece(GameObject parent, Vector3 position, int index)
        {
            FairytaleRideBigCakePiece piece = Item<FairytaleRideBigCakePiece>("FairytaleBigCakePiece", position, parent);
            SVGRenderer art = piece.gameObject.Child("PieceArt").AddComponent<SVGRenderer>();
            art.vectorGraphics = SVGAsset.CreatePlaceholder("FairytaleBigCakePieceArt", 0.8f, 0.8f);
            piece.Set("visual", art).Set("foodType", FoodItemTypes.BigCakePiece);
            piece.FoodSVGIndex = index;
            return piece;
        }
        #endregion


        #region Round eight: bookcase, poop bag tree, diving board

        public sealed class BookcaseParts
        {
            public FairytaleRideBookcase Bookcase;
            public StreetSVGAnimator Toy;
        }

        /// <summary>The bookcase: a touch-and-release on it restarts its little toy's animation from the first frame.</summary>
        public static BookcaseParts Bookcase(GameObject parent, Vector3 position)
        {
            BookcaseParts parts = new BookcaseParts();
            parts.Bookcase = StaticId(Make<FairytaleRideBookcase>("Bookcase", parent), "S-BOOKCASE");
            GameObject go = parts.Bookcase.gameObject;
            go.transform.position = position;
            DPRaycastReceiver touch = TownEditor.Touchable(go, new Vector2(1.2f, 1.2f));
            go.AddComponent<SVGRenderer>().vectorGraphics = SVGAsset.CreatePlaceholder("BookcaseArt", 1.2f, 1.2f);
            parts.Toy = SvgAnimator("LittleToy", go);
            parts.Toy.Set("frames", new[] { SVGAsset.CreatePlaceholder("LittleToy0"), SVGAsset.CreatePlaceholder("LittleToy1"), SVGAsset.CreatePlaceholder("LittleToy2") });
            parts.Toy.playOnAwake = false;
            parts.Toy.loops = 1;
            parts.Bookcase.Set("touchEvent", touch).Set("littleToyAnimation", parts.Toy);
            return parts;
        }

        public sealed class PoopBagTreeParts
        {
            public PetResortPoopBagTree Tree;
            public ActionAreaAttach Pool, Branch;
        }

        /// <summary>
        /// The poop bag tree: one poop bag hangs on its branch (a 1 by 1 area taking poop bags only); when it is taken
        /// another comes from its hidden pool half a second later, until the pool is empty. The pool is its first
        /// owned area (the default save data puts the spare bags there).
        /// </summary>
        public static PoopBagTreeParts PoopBagTree(GameObject parent, Vector3 position, Vector3 poolPosition)
        {
            PoopBagTreeParts parts = new PoopBagTreeParts();
            parts.Tree = StaticId(Make<PetResortPoopBagTree>("PoopBagTree", parent), "S-POOPBAGTREE");
            parts.Tree.transform.position = position;
            parts.Pool = Area<ActionAreaAttach>("PoopBagPool", parts.Tree.gameObject, poolPosition, new Vector2(1f, 1f));
            parts.Branch = Area<ActionAreaAttach>("PoopBagBranch", parts.Tree.gameObject, position, new Vector2(1f, 1f));
            CorePurposes.AcceptTypes(parts.Pool, typeof(PetResortPoopBagItem));
            CorePurposes.AcceptTypes(parts.Branch, typeof(PetResortPoopBagItem));
            parts.Tree.Set("poopBagPool", parts.Pool).Set("poopBagArea", parts.Branch)
                 .Set("ownedAreas", new List<ActionArea> { parts.Pool, parts.Branch });
            return parts;
        }

        public sealed class DivingBoardParts
        {
            public PetResortJumpToMudPoolArea Board;
            public Transform JumpRoot;
            public Animation Jump;
            public StreetSVGAnimator BoardAnimation;
            public ActionAreaLink Landing;
        }

        /// <summary>
        /// The diving board (a stand saved as S-DIVINGBOARD with a 1 by 1 slot): an item put on it rides the one-second "MudPoolJump" from a random start
        /// along the board (its jump root) to the landing spot 1.6 left and 0.7 up of that start, then drops into what
        /// is there that is not an attach area: the landing link (1.6 by 0.5) over the mud pool's far half, which hands
        /// it to the pool's area.
        /// </summary>
        public static DivingBoardParts DivingBoard(GameObject parent, Vector3 position, ActionAreaAttach mudPoolArea)
        {
            DivingBoardParts parts = new DivingBoardParts();
            parts.Board = SlotStand<PetResortJumpToMudPoolArea>(parent, "DivingBoard", "S-DIVINGBOARD", position, new Vector2(1f, 1f));
            parts.JumpRoot = parts.Board.gameObject.Child("JumpRoot").transform;
            parts.JumpRoot.localPosition = Vector3.zero;
            GameObject jump = parts.JumpRoot.gameObject.Child("Jump");
            jump.transform.localPosition = new Vector3(-1.6f, 0.7f, 0f);
            parts.Jump = OneClip(jump, "MudPoolJump", 1f);
            parts.BoardAnimation = SvgAnimator("Board", parts.Board.gameObject);
            parts.BoardAnimation.playOnAwake = false;
            parts.BoardAnimation.loops = 1;
            parts.Board.Set("jumpRoot", parts.JumpRoot).Set("jumpAnimation", parts.Jump).Set("boardAnimation", parts.BoardAnimation);
            if (mudPoolArea != null)
            {
                parts.Landing = Make<ActionAreaLink>("MudPoolLanding", mudPoolArea.transform.parent.gameObject);
                parts.Landing.transform.position = mudPoolArea.transform.position + new Vector3(0f, 0.7f, 0f);
                parts.Landing.gameObject.AddComponent<BoxCollider2D>().size = new Vector2(1.6f, 0.5f);
                parts.Landing.gameObject.layer = AreaLayer;
                parts.Landing.Set("linkedArea", mudPoolArea);
            }
            return parts;
        }

        public sealed class DoorRoomParts
        {
            public PetResortHotelRoomHaveAnimation Room;
            public StreetSVGAnimator Door;
            public ActionAreaAttach Inside;
        }

        /// <summary>
        /// A hotel room with a door (no side slots; 1.6 by 1.4): closed at first, its inside (1 by 0.8) off; a tap on the room opens
        /// the door (its animation plays forward, "HotelRoom_Door_Open") and the inside takes a pet; the next tap closes it
        /// (backward, "HotelRoom_Door_Close"). Taps wait for the door's animation to finish.
        /// </summary>
        public static DoorRoomParts DoorRoom(string name, Vector3 position, GameObject parent = null)
        {
            DoorRoomParts parts = new DoorRoomParts();
            parts.Room = Item<PetResortHotelRoomHaveAnimation>(name, position, parent);
            GameObject go = parts.Room.gameObject;
            go.AddComponent<SVGRenderer>().vectorGraphics = SVGAsset.CreatePlaceholder(name + "Art", 1.6f, 1.4f);
            // The room (1.6 by 1.4) is bigger than a pet in it: its top right corner stays free to tap.
            go.GetComponent<BoxCollider2D>().size = new Vector2(1.6f, 1.4f);
            parts.Door = SvgAnimator("Door", go);
            parts.Door.Set("frames", new[] { SVGAsset.CreatePlaceholder("DoorClosed"), SVGAsset.CreatePlaceholder("DoorHalf"), SVGAsset.CreatePlaceholder("DoorOpen") });
            parts.Door.playOnAwake = false;
            parts.Door.loops = 1;
            parts.Inside = Area<ActionAreaAttach>("RoomInside", go, position, new Vector2(1f, 0.8f));
            parts.Room.Set("doorAnimation", new[] { parts.Door }).Set("area", new[] { parts.Inside }).Set("isOpenedDoor", false)
                 .Set("doorTapChecker", go.AddComponent<DPTapChecker>())
                 .Set("openDoorSound", "HotelRoom_Door_Open").Set("closeDoorSound", "HotelRoom_Door_Close")
                 .Set("ownedAreas", new List<ActionArea> { parts.Inside });
            return parts;
        }

        #endregion

        #region Start scene
        public sealed class Intro
        {
            public PetsStartSceneAnimator Animator;
            public Transform Camera, CameraFinal, Dragon, Seat, Logo, LogoFinal, PlayButton;
            public Animation Slide, Giant, Train;
            public SVGRenderer NormalFace, HappyFace;
            public SoundPlayer Sounds;
            public StartSceneFlash Flash;
        }

        /// <summary>A child object of that name whose animation has one clip of that name as its default clip, played only when asked.</summary>
        private static Animation Clip(GameObject parent, string name, float length)
        {
            Animation animation = OneClip(parent.Child(name), name, length);
            animation.clip = animation.GetClip(name);
            return animation;
        }

        /// <summary>An animation on the object holding one clip (its name and length given), played only when asked.</summary>
        private static Animation OneClip(GameObject go, string clipName, float length)
        {
            Animation animation = go.AddComponent<Animation>();
            AnimationClip clip = new AnimationClip();
            clip.name = clipName;
            clip.length = length;
            animation.AddClip(clip, clipName);
            animation.playAutomatically = false;
            return animation;
        }

        /// <summary>
        /// The Pets intro under a root: the dragon slides down with the giant while the camera pans down from
        /// 8 up, then sits in the train; the animals turn happy, the logo drops in and the play button grows.
        /// </summary>
        public static Intro PetsIntro(GameObject root, Transform camera)
        {
            Intro intro = new Intro();
            GameObject soundObject = root.Child("Sounds");
            intro.Sounds = soundObject.AddComponent<SoundPlayer>();
            SoundList list = soundObject.Child("List").AddComponent<SoundList>();
            string[] names = { "Playground_DinoSlide", "AmusementPark_Train_Out", StartSceneGlobalValues.SoundLogo, StartSceneGlobalValues.SoundPlayButton };
            list.sounds = new SoundInfo[names.Length];
            for (int i = 0; i < names.Length; i++)
            {
                list.sounds[i] = ScriptableObject.CreateInstance<SoundInfo>();
                list.sounds[i].name = names[i];
                list.sounds[i].clip = AudioClip.Create(names[i], 44100 * 10, 1, 44100, false);
            }
            list.poolSize = 3;
            soundObject.AddComponent<StartSceneSoundHelper>().Set("soundPlayer", intro.Sounds);

            StartSceneAnimatorLogo logo = root.Child("LogoAnimator").AddComponent<StartSceneAnimatorLogo>();
            intro.Logo = root.Child("Logo").transform;
            Transform logoStart = root.Child("LogoStart").transform;
            logoStart.position = new Vector3(0f, 10f, 0f);
            intro.LogoFinal = root.Child("LogoFinal").transform;
            intro.LogoFinal.position = new Vector3(0f, 3f, 0f);
            logo.Set("logo", intro.Logo).Set("logoStarPoint", logoStart).Set("logoFinalPoint", intro.LogoFinal);
            StartSceneAnimatorPlayButton play = root.Child("PlayAnimator").AddComponent<StartSceneAnimatorPlayButton>();
            intro.PlayButton = root.Child("PlayButton").transform;
            play.Set("playButton", intro.PlayButton);
            intro.Flash = root.Child("Flash").AddComponent<StartSceneFlash>();
            intro.Flash.gameObject.AddComponent<SVGRenderer>();

            intro.Camera = camera;
            Transform cameraStart = root.Child("CameraStart").transform;
            cameraStart.position = new Vector3(0f, 8f, -10f);
            intro.CameraFinal = root.Child("CameraFinal").transform;
            intro.CameraFinal.position = new Vector3(0f, 0f, -10f);
            intro.Dragon = root.Child("Dragon").transform;
            intro.Dragon.position = new Vector3(-4f, 6f, 0f);
            intro.Seat = root.Child("TrainSeat").transform;
            intro.Seat.position = new Vector3(2f, -3f, 0f);
            intro.Slide = Clip(root, "DragonSlide", 2.5f);
            intro.Giant = Clip(root, "Giant", 1f);
            intro.Train = Clip(root, "Train", 1f);

            PetsStartSceneAnimal animal = root.Child("Animal").AddComponent<PetsStartSceneAnimal>();
            intro.NormalFace = animal.gameObject.Child("Normal").AddComponent<SVGRenderer>();
            intro.HappyFace = animal.gameObject.Child("Happy").AddComponent<SVGRenderer>();
            intro.HappyFace.enabled = false;
            animal.Set("normalFace", intro.NormalFace).Set("happyFace", intro.HappyFace);

            intro.Animator = root.AddComponent<PetsStartSceneAnimator>();
            intro.Animator.Set("animatorLogo", logo).Set("animatorPlayButton", play).Set("flash", intro.Flash)
                .Set("dragon", intro.Dragon).Set("camera", intro.Camera)
                .Set("cameraStartPosition", cameraStart).Set("cameraFinalPosition", intro.CameraFinal)
                .Set("dragonSlideAnimation", intro.Slide).Set("trainAnimation", intro.Train).Set("giantAnimation", intro.Giant)
                .Set("animals", new[] { animal }).Set("dragonTrainSeat", intro.Seat);
            return intro;
        }

        /// <summary>Where the Pets start scene's play button sits once the intro is over (world).</summary>
        public static readonly Vector3 PlayButtonPosition = new Vector3(0f, -2f, 0f);

        /// <summary>
        /// The Pets start scene: its flow (StartSceneManager) with the Pets intro as its animator, the play
        /// button (a touch box) and a skip area behind it, and the camera the intro pans.
        /// </summary>
        public static void BuildStartScene()
        {
            GameObject root = new GameObject("PetsStartScene");
            Camera camera = TownEditor.OrthoCamera(root.Child("Main Camera"), true);
            Intro intro = PetsIntro(root, camera.transform);
            intro.PlayButton.position = PlayButtonPosition;
            intro.PlayButton.gameObject.AddComponent<SpriteRenderer>();
            DPRaycastReceiver playReceiver = TownEditor.Touchable(intro.PlayButton.gameObject, new Vector2(3f, 3f));
            DPRaycastReceiver skipReceiver = TownEditor.Touchable(root.Child("SkipArea", new Vector3(0f, 0f, 1f)), new Vector2(18f, 10f));
            // The skip area goes with the camera, so a tap anywhere meets it while the camera pans.
            skipReceiver.transform.SetParent(camera.transform, false);
            skipReceiver.transform.localPosition = new Vector3(0f, 0f, 11f);
            root.AddComponent<StartSceneManager>()
                .Set("globalAnimator", intro.Animator)
                .Set("flash", intro.Flash)
                .Set("playButton", playReceiver)
                .Set("skipArea", skipReceiver);
            TownEditor.Serialize(root);
        }
        #endregion
    }
}
