// Host: the Town Core's interactions (jobs J18 to J22) as the Street's main area "Street1" holds them: draggable
// items, one action area of each kind the drops use, tap objects (sun for day and night, clock, tap animations,
// cash register, trash bin), a second camera floor reached by stairs, and IAP locks on a park bench and a door.
// The builders here are the ones the Core tests use, so tests and host share one layout.
using System;
using System.Collections.Generic;
using System.Reflection;
using DRATEREX.Town;
using DRATEREX.Town.Core;
using DRATEREX.Town.Pets;
using SVGImporter;
using TypeReferences;
using UnityEditor.Events;
using UnityEngine;
using ZenvoRix;

namespace TownHost.Town
{
    public static class CorePurposes
    {
        private const BindingFlags Any = BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic;

        /// <summary>Sounds the Core's objects play through the scene's sound player.</summary>
        public static readonly string[] SceneSoundNames =
        {
            "Clock", "OpenLid", "CloseLid", "Destroy", "BBQ", "Bird", "Fan",
            "General_CashRegister_Open", "General_CashRegister_Close", "General_Scanner",
            "DeepSea_WaterSurface_Splash",
        };

        // Where Street1's objects stand (world). The camera starts at the origin: a world point (x, y)
        // is the screen point (960 + 108 x, 540 + 108 y). The kitchen lies left of the start view and
        // the locks and stairs right of it: pan the camera to the floor's left or right end first
        // (camera x = -6.11 or +6.11). Floor 1 lies 10 above floor 0.
        public static readonly Vector3 SunPosition = new Vector3(-6f, 3.5f, 0f);
        public static readonly Vector3 ClockPosition = new Vector3(-4f, 3.5f, 0f);
        public static readonly Vector3 BirdPosition = new Vector3(-2f, 3.5f, 0f);
        public static readonly Vector3 FanPosition = new Vector3(0f, 3.5f, 0f);
        public static readonly Vector3 SlotPosition = new Vector3(-7.5f, 1f, 0f);
        public static readonly Vector3 MultiPointPosition = new Vector3(-5.5f, 1f, 0f);
        public static readonly Vector3 SwapPosition = new Vector3(-3.5f, 1f, 0f);
        public static readonly Vector3 RedirectPosition = new Vector3(-1.5f, 1f, 0f);
        public static readonly Vector3 LinkPosition = new Vector3(0f, 1f, 0f);
        public static readonly Vector3 ShelfPosition = new Vector3(1.5f, 1f, 0f);
        public static readonly Vector3 TrashbinPosition = new Vector3(3f, 1f, 0f);
        public static readonly Vector3 SwapOutPoint = new Vector3(0f, -2.5f, 0f);
        public static readonly Vector3 BallPosition = new Vector3(-7f, -2f, 0f);
        public static readonly Vector3 GiftPosition = new Vector3(-5f, -2f, 0f);
        public static readonly Vector3 BoxPosition = new Vector3(-3f, -2f, 0f);
        public static readonly Vector3 GrillPosition = new Vector3(-14f, 1f, 0f);
        public static readonly Vector3 SausagePosition = new Vector3(-14f, -2f, 0f);
        public static readonly Vector3 CashRegisterPosition = new Vector3(-11f, 1f, 0f);
        public static readonly Vector3 BenchPosition = new Vector3(10f, 1f, 0f);
        public static readonly Vector3 BenchLockPosition = new Vector3(10f, 3f, 0f);
        public static readonly Vector3 LockedDoorPosition = new Vector3(12.5f, 2.5f, 0f);
        public static readonly Vector3 LockedDoorEntrancePosition = new Vector3(12.5f, 0f, 0f);
        public static readonly Vector3 DoorLockPosition = new Vector3(12.5f, 4f, 0f);
        public static readonly Vector3 StairsUpPosition = new Vector3(14f, 1f, 0f);
        public static readonly Vector3 UpperFloorPosition = new Vector3(0f, 10f, 0f);
        public static readonly Vector3 StairsDownPosition = new Vector3(14f, 8f, 0f);
        // Where an item that took the stairs lands (a box on the other floor's floor area).
        public static readonly Vector3 UpperLandingPosition = new Vector3(12f, 7f, 0f);
        public static readonly Vector3 LowerLandingPosition = new Vector3(11f, -2f, 0f);
        // At the floor's left end, on the wall above the kitchen: a dumpling wrapper and its stuffing.
        public static readonly Vector3 WrapperPosition = new Vector3(-13f, 3.5f, 0f);
        public static readonly Vector3 StuffingPosition = new Vector3(-10f, 3.5f, 0f);
        // At the floor's right end: a water tap that fills cups, an empty cup, a pool and a rubber duck.
        public static readonly Vector3 WaterTapPosition = new Vector3(5.5f, 3.5f, 0f);
        public static readonly Vector3 CupPosition = new Vector3(6.5f, -2f, 0f);
        public static readonly Vector3 PoolPosition = new Vector3(7.5f, 1f, 0f);
        public static readonly Vector3 PoolSurfacePosition = new Vector3(7.5f, 1.3f, 0f);
        public static readonly Vector3 DuckPosition = new Vector3(8.5f, -2f, 0f);
        /// <summary>The water the tap pours.</summary>
        public static readonly Color WaterColor = new Color(0.4f, 0.7f, 1f, 1f);
        /// <summary>Where the wall shelf holds the dumpling wrapper and its stuffing (centre and size).</summary>
        public static readonly Vector3 KitchenWallPosition = new Vector3(-11.5f, 3.5f, 0f);
        public static readonly Vector2 KitchenWallSize = new Vector2(4f, 1f);

        // The draggables of Street1 and House1 are prefabs with the ids the Street's item lists give them (shared
        // items such as food, clothes and animals by their SharedType), placed by the Street's default save data.
        public static readonly int BallId = StreetPurposes.Id(StreetScenes.House1, (int)House1Items.Ball1);
        public static readonly int GiftId = StreetPurposes.Id(StreetScenes.House1, (int)House1Items.Box);
        public static readonly int BoxId = StreetPurposes.Id(StreetScenes.House1, (int)House1Items.BigBox);
        public static readonly int SausageId = StreetPurposes.Id(StreetScenes.ChineseNewYear, (int)ChineseNewYearItems.Drumstick);
        public static readonly int CoinId = StreetPurposes.Id(StreetScenes.House1, (int)House1Items.Coin);
        public static readonly int CupId = StreetPurposes.Id(StreetScenes.House1, (int)House1Items.DrinkingGlass);
        public static readonly int DuckId = StreetPurposes.Id(StreetScenes.House1, (int)House1Items.Ball3);
        public static readonly int SockId = StreetPurposes.Id(StreetScenes.House1, (int)House1Items.Paper);
        public static readonly int TeddyId = StreetPurposes.Id(StreetScenes.House1, (int)House1Items.Football);
        public static readonly int ScarfId = StreetPurposes.Id(StreetScenes.House1, (int)House1Items.Towel);
        public static readonly int PortalBallId = StreetPurposes.Id(StreetScenes.House1, (int)House1Items.Ball2);
        public static readonly int FillerBlock1Id = StreetPurposes.Id(StreetScenes.House1, (int)House1Items.SmallPlant1);
        public static readonly int FillerBlock2Id = StreetPurposes.Id(StreetScenes.House1, (int)House1Items.SmallPlant2);
        public static readonly int ShellId = StreetPurposes.Id(StreetScenes.House1, (int)House1Items.Vase);
        public static readonly int RattleId = StreetPurposes.Id(StreetScenes.House1, (int)House1Items.Spoon);
        public static readonly int PotId = StreetPurposes.Id(StreetScenes.House1, (int)House1Items.CookingPan);
        public static readonly int PlateId = StreetPurposes.Id(StreetScenes.House1, (int)House1Items.Plate);
        // The violin is the Street restaurant's (the Street's one instrument).
        public static readonly int ViolinId = StreetPurposes.Id(StreetScenes.Restaurant, (int)RestaurantItems.Violin);
        public const int AnimalId = (int)SharedType.Animal;
        public const int ClothId = (int)SharedType.ItemCloth;
        public const int FoodId = (int)SharedType.ItemFood;
        public const int GlassesId = (int)SharedType.ItemGlasses;
        public const int BookId = (int)SharedType.ItemBook;
        public const int HatId = (int)SharedType.ItemHat;

        /// <summary>The prefabs of Street1's and House1's draggables and of the shared items (Resources GameItems/..., as ItemFactory loads them).</summary>
        public static void RegisterPrefabs()
        {
            PetsAreas.Prefab(BallId, () => Item<ItemDraggable>(null, "Ball", Vector3.zero, null));
            PetsAreas.Prefab(GiftId, () => Item<ItemDraggable>(null, "Gift", Vector3.zero, null));
            PetsAreas.Prefab(BoxId, () => Item<ItemDraggable>(null, "Box", Vector3.zero, null, (go, i) => i.Set("size", ItemDraggableSize.ItemBig)));
            PetsAreas.Prefab(SausageId, () => Item<ItemDraggable>(null, "Sausage", Vector3.zero, null));
            PetsAreas.Prefab(CoinId, () => Item<ItemDraggable>(null, "Coin", Vector3.zero, null));
            PetsAreas.Prefab(CupId, () => Cup(null, "Cup", Vector3.zero, null));
            PetsAreas.Prefab(DuckId, () => Item<ItemDraggable>(null, "Duck", Vector3.zero, null, (go, i) => i.Set("density", ItemDraggableDensity.Float)));
            PetsAreas.Prefab(SockId, () => Item<ItemDraggable>(null, "Sock", Vector3.zero, null));
            PetsAreas.Prefab(TeddyId, () => Item<ItemDraggable>(null, "Teddy", Vector3.zero, null));
            PetsAreas.Prefab(ScarfId, () => Item<ItemDraggable>(null, "Scarf", Vector3.zero, null));
            PetsAreas.Prefab(PortalBallId, () => Item<ItemDraggable>(null, "PortalBall", Vector3.zero, null));
            PetsAreas.Prefab(FillerBlock1Id, () => Item<ItemDraggable>(null, "FillerBlock1", Vector3.zero, null));
            PetsAreas.Prefab(FillerBlock2Id, () => Item<ItemDraggable>(null, "FillerBlock2", Vector3.zero, null));
            PetsAreas.Prefab(ShellId, () => Item<ItemDraggable>(null, "Shell", Vector3.zero, null));
            PetsAreas.Prefab(RattleId, () => Item<ItemDraggable>(null, "CalfRattle", Vector3.zero, null, (go, i) => i.Set("size", ItemDraggableSize.ItemSmall)));
            PetsAreas.Prefab(PotId, () => Item<ItemDraggable>(null, "Pot", Vector3.zero, null));
            PetsAreas.Prefab(PlateId, () => Item<ItemDraggable>(null, "Plate", Vector3.zero, null, (go, i) => i.Set("canCook", false)));
            // Shared items: their kind (food type, costume, hat, book, animal type) comes with their save data, and their
            // looks from the animals' part data and the book data (any area's dock shows the animals of the others).
            Resources.Register(AnimalPurposes.PartsPath, AnimalPurposes.Parts().Manager);
            Resources.Register(AnimalPurposes.BooksPath, AnimalPurposes.Books(SVGAsset.CreatePlaceholder("BookClosed", 0.6f, 0.8f), SVGAsset.CreatePlaceholder("BookOpen", 1.2f, 0.8f)));
            PetsAreas.Prefab(FoodId, () => Food(null, "ItemFood", Vector3.zero, null, FoodItemTypes.Apple, SVGAsset.CreatePlaceholder("Food", 0.8f, 0.8f)));
            PetsAreas.Prefab(ClothId, () => Shirt(null, Vector3.zero, null));
            PetsAreas.Prefab(HatId, () => AnimalPurposes.Hat(null, "ItemHat", Vector3.zero, null, 0));
            PetsAreas.Prefab(GlassesId, () => AnimalPurposes.Glasses(null, "ItemGlasses", Vector3.zero, null, 0));
            PetsAreas.Prefab(BookId, () => AnimalPurposes.Book(null, "ItemBook", Vector3.zero, null));
            PetsAreas.Prefab(ViolinId, () => Item<DRATEREX.Town.Street.StreetRestaurantViolin>(null, "Violin", Vector3.zero, null, (go, v) =>
                v.Set("instrumentType", InstrumentType.Violin).Set("particles", TownEditor.Effect(go, "Notes", TownEditor.Sorting(v)))));
            // The salon's comb combs an animal's hair (its hair area takes it, as the hair changers).
            PetsAreas.Prefab(AnimalId, () => AnimalPurposes.Animal(null, "Animal", Vector3.zero, null, AnimalType.ZenleTix, false, (go, animal) =>
                AcceptTypes(go.GetComponentInChildren<ActionAreaChangeHair>(true), typeof(ItemHairCutter), typeof(ItemHairColorChanger), typeof(DRATEREX.Town.Mall.ShoppingMallHairSalonComb))));
        }

        #region Builders shared with the tests

        /// <summary>
        /// A draggable item as a prefab holds it: box collider, raycast receiver, drag (falling back
        /// to the drag plane), sorted renderers with one SVG renderer, and the item component of type T.
        /// Not initialized: the scene (or the test) initializes it.
        /// </summary>
        public static T Item<T>(GameObject parent, string name, Vector3 position, DPPlane plane, Action<GameObject, T> setUp = null) where T : ItemDraggable
        {
            GameObject go = Make(parent, name);
            go.transform.position = position;
            go.AddComponent<BoxCollider2D>().size = new Vector2(1f, 1f);
            // The item under the finger is the one drawn on top (areas and items are sorting proxies).
            go.AddComponent<DPRaycastReceiver>().RaycastMode = DPRaycastMode.Raycast2DSorted;
            DPDrag2D drag = go.AddComponent<DPDrag2D>();
            if (plane != null) drag.DragAreaController.fallbackPlane = plane;
            SortedRendererController sorted = Sorted(go);
            // Drawn above the areas it stands in front of (they sort at order 0).
            Renderer art = sorted.Renderers[0];
            art.sortingOrder = 1;
            art.GetComponent<SortedRendererData>().BaseSortingOrder = 1;
            T item = TownEditor.Serialize(go.AddComponent<T>());
            item.Set("sortedRendererController", sorted);
            if (setUp != null) setUp(go, item);
            return item;
        }

        /// <summary>Sorted renderers for an object: a controller with one SVG renderer on a child "Art".</summary>
        public static SortedRendererController Sorted(GameObject go)
        {
            SortedRendererController sorted = TownEditor.Serialize(go.AddComponent<SortedRendererController>());
            GameObject art = go.Child("Art");
            SVGRenderer svg = art.AddComponent<SVGRenderer>();
            art.AddComponent<SortedRendererData>().BaseSortingOrder = 0;
            sorted.Renderers.Add(svg.meshRenderer != null ? (Renderer)svg.meshRenderer : art.GetComponent<Renderer>());
            return sorted;
        }

        /// <summary>
        /// An action area of kind T with a box collider of the given size on the "Area" layer; its
        /// filter accepts every size until set otherwise. Not initialized.
        /// </summary>
        public static T Area<T>(GameObject parent, string name, Vector3 position, Vector2 size, Action<GameObject, T> setUp = null) where T : ActionArea
        {
            GameObject go = Make(parent, name);
            go.transform.position = position;
            go.layer = LayerMask.NameToLayer("Area");
            go.AddComponent<BoxCollider2D>().size = size;
            T area = TownEditor.Serialize(go.AddComponent<T>());
            AcceptSizes(area, (ItemDraggableSize)(-1));
            area.Set("itemsSortingMode", Enum.ToObject(NestedEnum(typeof(ActionArea), "ActionAreaSortingMode"), 30));
            if (setUp != null) setUp(go, area);
            return area;
        }

        /// <summary>A child of the parent, or a root object when there is none (as a test builds it).</summary>
        private static GameObject Make(GameObject parent, string name)
        {
            return parent != null ? parent.Child(name) : new GameObject(name);
        }

        private static Type NestedEnum(Type owner, string name)
        {
            return owner.GetNestedType(name, Any);
        }

        /// <summary>The area's filter: by size, accepting the sizes given.</summary>
        public static void AcceptSizes(ActionArea area, ItemDraggableSize sizes)
        {
            area.Set("acceptedItemFilterType", Enum.ToObject(NestedEnum(typeof(ActionArea), "AcceptedItemFilterType"), 1));
            area.Set("acceptedItemSizes", sizes);
        }

        /// <summary>The area's filter: by item class (subclasses included).</summary>
        public static void AcceptTypes(ActionArea area, params Type[] types)
        {
            area.Set("acceptedItemFilterType", Enum.ToObject(NestedEnum(typeof(ActionArea), "AcceptedItemFilterType"), 2));
            List<ClassTypeReference> refs = new List<ClassTypeReference>();
            foreach (Type t in types) refs.Add(new ClassTypeReference(t));
            area.Set("acceptedItemTypes", refs);
        }

        /// <summary>The area's filter: by item id, with the items whose ids are listed.</summary>
        public static void AcceptIds(ActionArea area, List<ItemDraggable> accepted, List<ItemDraggable> excluded = null)
        {
            area.Set("acceptedItemFilterType", Enum.ToObject(NestedEnum(typeof(ActionArea), "AcceptedItemFilterType"), 4));
            area.Set("acceptedItems", accepted);
            area.Set("excludeItems", excluded ?? new List<ItemDraggable>());
        }

        /// <summary>A tappable on a touch box, sorted by its own renderer; its events are set in the inspector.</summary>
        public static T Tappable<T>(GameObject go, Vector2 size) where T : ObjectTappable
        {
            TownEditor.Touchable(go, size);
            T tappable = TownEditor.Serialize(go.AddComponent<T>());
            tappable.Set("sortingMode", Enum.ToObject(NestedEnum(typeof(ObjectTappable), "ObjectTappableSortingMode"), 0));
            return tappable;
        }

        /// <summary>The sun: a tappable whose tap is wired (as in the inspector) to the day/night controller.</summary>
        public static ObjectTappable SunButton(GameObject parent, Vector3 position, DayNightController dayNight)
        {
            GameObject sun = Make(parent, "Sun");
            sun.transform.position = position;
            sun.AddComponent<SVGRenderer>();
            ObjectTappable button = Tappable<ObjectTappable>(sun, new Vector2(1.2f, 1.2f));
            UnityEventTools.AddPersistentListener((DPRaycastHitEvent)button.Get("TouchAndReleaseAction"), h => dayNight.OnTouch());
            return button;
        }

        /// <summary>A clock whose hands turn while it is held.</summary>
        public static TownClock Clock(GameObject parent, Vector3 position)
        {
            GameObject go = Make(parent, "Clock");
            go.transform.position = position;
            DPRaycastReceiver receiver = TownEditor.Touchable(go, new Vector2(1.2f, 1.2f));
            return go.AddComponent<TownClock>()
                .Set("hourHand", go.Child("Hour").transform)
                .Set("minuteHand", go.Child("Minute").transform)
                .Set("touchReceiver", receiver)
                .Set("autoSetup", true);
        }

        /// <summary>An SVG frame animation of four placeholder frames on its own renderer.</summary>
        public static StreetSVGAnimator Animator(GameObject go, string name)
        {
            go.AddComponent<SVGRenderer>();
            SVGAsset[] frames = new SVGAsset[4];
            for (int i = 0; i < frames.Length; i++) frames[i] = SVGAsset.CreatePlaceholder(name + i);
            return TownEditor.Serialize(go.AddComponent<StreetSVGAnimator>()).Set("frames", frames);
        }

        /// <summary>A bird that plays its animation and sound once when tapped.</summary>
        public static TownTapPlayAnimation TapPlayAnimation(GameObject parent, Vector3 position)
        {
            GameObject go = Make(parent, "Bird");
            go.transform.position = position;
            DPRaycastReceiver receiver = TownEditor.Touchable(go, new Vector2(1.2f, 1.2f));
            StreetSVGAnimator animator = Animator(go.Child("BirdArt"), "Bird");
            return go.AddComponent<TownTapPlayAnimation>()
                .Set("touchReceiver", receiver)
                .Set("animator", animator)
                .Set("touchSoundName", "Bird");
        }

        /// <summary>A fan that a tap switches on (its animated art shown, its sound looping) and off.</summary>
        public static TownTapToggleAnimation TapToggleAnimation(GameObject parent, Vector3 position)
        {
            GameObject go = Make(parent, "Fan");
            go.transform.position = position;
            DPRaycastReceiver receiver = TownEditor.Touchable(go, new Vector2(1.2f, 1.2f));
            StreetSVGAnimator animator = Animator(go.Child("FanPlaying"), "Fan");
            // It turns until it is switched off.
            animator.wrapMode = DRATEREX.Town.Core.WrapMode.LOOP;
            animator.playOnAwake = false;
            SVGRenderer still = go.Child("FanStill").AddComponent<SVGRenderer>();
            TownTapToggleAnimation toggle = go.AddComponent<TownTapToggleAnimation>()
                .Set("touchReceiver", receiver)
                .Set("animator", animator)
                .Set("normalRender", still)
                .Set("soundName", "Fan")
                .Set("inverseSoundName", string.Empty);
            toggle.Set("animationType", Enum.ToObject(NestedEnum(typeof(TownTapToggleAnimation), "AnimationType"), 1));
            return toggle;
        }

        /// <summary>
        /// A toy cash register: a drawer opened by a tap (DPTapChecker), a two-digit display, the
        /// scan and coin areas given.
        /// </summary>
        public static TownCashRegister CashRegister(GameObject parent, Vector3 position, ActionAreaAttach coinArea, ActionAreaAttach scanArea, out Transform drawer)
        {
            GameObject go = Make(parent, "CashRegister");
            go.transform.position = position;
            GameObject drawerObject = go.Child("Drawer");
            drawer = drawerObject.transform;
            TownEditor.Touchable(drawerObject, new Vector2(2f, 1f));
            DPTapChecker tap = drawerObject.AddComponent<DPTapChecker>();
            TownCashRegister register = go.AddComponent<TownCashRegister>();
            Type displayType = typeof(TownCashRegister).GetNestedType("Display", Any);
            object display = Activator.CreateInstance(displayType, true);
            SVGAsset[] digits = new SVGAsset[10];
            for (int i = 0; i < 10; i++) digits[i] = SVGAsset.CreatePlaceholder("Digit" + i);
            SVGRenderer[] renders = { go.Child("D0").AddComponent<SVGRenderer>(), go.Child("D1").AddComponent<SVGRenderer>() };
            display.Set("numberAssets", digits).Set("numberRenders", renders);
            register.Set("display", display).Set("coinArea", coinArea).Set("scanArea", scanArea).Set("drawerTapCollider", tap)
                .Set("drawer", drawer).Set("drawerOpenOffset", 1f).Set("scanEffect", TownEditor.Effect(go, "Scan", Sorted(go)));
            return register;
        }

        /// <summary>A trash bin whose lid a tap opens and closes, and that opens while an item hovers over it.</summary>
        public static TownTrashbin Trashbin(GameObject parent, Vector3 position, Vector2 size, out Transform lid)
        {
            Transform lidTransform = null;
            TownTrashbin bin = Area<TownTrashbin>(parent, "Trashbin", position, size, (go, b) =>
            {
                lidTransform = go.Child("Lid").transform;
                // A touch box only, in front of the bin's own area: items dropped on the bin do not see it.
                GameObject button = go.Child("LidButton", new Vector3(0f, 0f, -0.1f));
                button.layer = LayerMask.NameToLayer("Ignore Raycast");
                DPRaycastReceiver receiver = TownEditor.Touchable(button, size);
                b.Set("type", TownTrashbin.TrashbinType.ToggleLid).Set("animationTarget", lidTransform).Set("touchReceiver", receiver)
                 .Set("openLidSound", "OpenLid").Set("closeLidSound", "CloseLid").Set("destroySound", "Destroy");
            });
            lid = lidTransform;
            return bin;
        }

        /// <summary>
        /// A lock of kind T (IAPLockArea, IAPLockDoor...) for an IAP item type: a touch box whose tap opens the
        /// store at its access point, its pulsing button and its unlock effect.
        /// </summary>
        public static T Lock<T>(GameObject parent, string name, Vector3 position, IAPItemType type, SaveableObjectStatic owner) where T : IAPLock
        {
            GameObject go = Make(parent, name);
            go.transform.position = position;
            GameObject button = go.Child("Button");
            button.AddComponent<SVGRenderer>();
            T iapLock = Tappable<T>(go, new Vector2(1f, 1f));
            iapLock.Set("iapItemType", type).Set("buttonTweenTransform", button.transform)
                .Set("unlockEffect", TownEditor.Effect(go, "Unlock", Sorted(go)));
            if (owner != null) iapLock.Set("saveableObject", owner);
            UnityEventTools.AddPersistentListener((DPRaycastHitEvent)iapLock.Get("TouchAndReleaseAction"), iapLock.OnButtonPressed);
            return iapLock;
        }

        /// <summary>A scene object (static save id given by the editor) that owns the areas given.</summary>
        public static SaveableObjectStatic Owner(GameObject parent, string name, string staticId, params ActionArea[] areas)
        {
            SaveableObjectStatic owner = TownEditor.Serialize(Make(parent, name).AddComponent<SaveableObjectStatic>());
            owner.Set("staticDataID", staticId).Set("ownedAreas", new List<ActionArea>(areas));
            return owner;
        }

        #endregion

        #region Street1

        /// <summary>
        /// Adds the Core's objects to a built Street1 (called at the end of TownScenes.BuildArea): each
        /// object is initialized by the scene's LocalSceneManager with its other components.
        /// </summary>
        public static void BuildStreet1(GameObject root)
        {
            LocalSceneManager manager = root.GetComponentInChildren<LocalSceneManager>();
            DPPlane plane = root.GetComponentInChildren<DPPlane>();
            CameraController cameraController = root.GetComponentInChildren<CameraController>();
            DayNightController dayNight = root.GetComponentInChildren<DayNightController>();
            CameraFloorLevelContainer floors = root.GetComponentInChildren<CameraFloorLevelContainer>();
            SceneUidHelper uidHelper = root.GetComponentInChildren<SceneUidHelper>();
            SoundPlayer sceneSounds = (SoundPlayer)manager.Get("soundPlayer");
            ActionAreaAttach floorArea = (ActionAreaAttach)((List<ActionArea>)manager.Get("ownedAreas"))[0];
            TownEditor.Sounds(sceneSounds.gameObject.Child("CoreSounds"), SceneSoundNames);

            GameObject core = root.Child("CorePurposes");
            List<Component> init = new List<Component>();

            // J19 and J21: taps.
            init.Add(SunButton(core, SunPosition, dayNight));
            init.Add(Clock(core, ClockPosition));
            init.Add(TapPlayAnimation(core, BirdPosition));
            init.Add(TapToggleAnimation(core, FanPosition));

            // J18: one area of each kind (those that keep items are the scene's own, so what they hold is saved),
            // and items to drop on them (placed by the default save data).
            List<ActionArea> sceneAreas = new List<ActionArea>();
            sceneAreas.Add(Area<ActionAreaAttachSlot>(core, "Slot", SlotPosition, new Vector2(1.2f, 1.2f)));
            Transform smallPoint = core.Child("MultiPointSmall", MultiPointPosition + new Vector3(-0.3f, 0.3f, 0f)).transform;
            Transform bigPoint = core.Child("MultiPointBig", MultiPointPosition + new Vector3(0.3f, -0.2f, 0f)).transform;
            sceneAreas.Add(MultiPointSlot(core, "MultiPointSlot", MultiPointPosition, new Vector2(1.4f, 1.4f), smallPoint, bigPoint));
            Transform swapOut = core.Child("SwapOutPoint", SwapOutPoint).transform;
            sceneAreas.Add(Area<ActionAreaSwap>(core, "Swap", SwapPosition, new Vector2(1.2f, 1.2f), (go, a) =>
                a.Set("swappingAreas", new[] { new ActionAreaSwap.SwappingAreaSetting { swapArea = floorArea, targetPositionInArea = swapOut } })
                 .Set("backupFallingPoint", swapOut)));
            ActionAreaAttach shelf = Area<ActionAreaAttach>(core, "Shelf", ShelfPosition, new Vector2(1.2f, 1.2f));
            sceneAreas.Add(shelf);
            Transform redirectPoint = core.Child("RedirectPoint", ShelfPosition).transform;
            init.Add(Area<ActionAreaRedirect>(core, "Redirect", RedirectPosition, new Vector2(1.2f, 1.2f), (go, a) => a.Set("redirectPoint", redirectPoint)));
            init.Add(Area<ActionAreaLink>(core, "Link", LinkPosition, new Vector2(1.2f, 1.2f), (go, a) => a.Set("linkedArea", shelf)));
            Transform lid;
            init.Add(Trashbin(core, TrashbinPosition, new Vector2(1.2f, 1.2f), out lid));

            // The kitchen (left of the start view): a grill that cooks, a cash register with its areas.
            sceneAreas.Add(Area<ActionAreaCook>(core, "Grill", GrillPosition, new Vector2(1.6f, 1f), (go, a) => a.Set("canCook", true)));
            ActionAreaAttach coinArea = Area<ActionAreaAttach>(core, "CoinArea", CashRegisterPosition + new Vector3(1.5f, -0.5f, 0f), new Vector2(1f, 1f));
            ActionAreaAttach scanArea = Area<ActionAreaAttach>(core, "ScanArea", CashRegisterPosition + new Vector3(-1.5f, -0.5f, 0f), new Vector2(1f, 1f));
            sceneAreas.Add(coinArea);
            sceneAreas.Add(scanArea);
            Transform drawer;
            TownCashRegister register = CashRegister(core, CashRegisterPosition, coinArea, scanArea, out drawer);
            init.Add(register);
            // The renderers its scan effect sorts above (an item dropped in the scan area plays it).
            init.Add(register.GetComponent<SortedRendererController>());

            // J22 (right of the start view): a park bench behind a lock, a door to House1 behind a lock.
            ActionAreaAttach bench = Area<ActionAreaAttach>(core, "ParkBench", BenchPosition, new Vector2(2f, 1f));
            init.Add(bench);
            SaveableObjectStatic park = Owner(core, "Park", "S-CORE-PARK", bench);
            init.Add(park);
            init.Add(Lock<IAPLockArea>(core, "ParkLock", BenchLockPosition, IAPItemType.StreetPark, park));
            SceneDoorByTweener lockedDoor = LockedDoor(core, uidHelper);
            init.Add(lockedDoor);
            init.Add(Lock<IAPLockDoor>(core, "DoorLock", DoorLockPosition, IAPItemType.StreetSchool, null).Set("sceneDoor", lockedDoor));

            // J21: a second camera floor above, reached by the stairs right of the start view.
            ActionAreaAttach upperFloorArea = Area<ActionAreaAttach>(core, "UpperFloorArea", UpperFloorPosition + new Vector3(0f, -3f, 0f), new Vector2(30f, 4f));
            sceneAreas.Add(upperFloorArea);
            CameraFloorLevel upper = FloorLevel(core, "FloorLevel1", UpperFloorPosition, upperFloorArea);
            init.Add(Area<ActionAreaChangeFloor>(core, "StairsUp", StairsUpPosition, new Vector2(1.2f, 1.2f), (go, a) =>
                a.Set("direction", 1).Set("animalStairsExitPoint", core.Child("StairsUpExit", StairsDownPosition).transform)
                 .Set("animalTargetPosition", Landing(core, "UpperLanding", UpperLandingPosition))));
            init.Add(Area<ActionAreaChangeFloor>(core, "StairsDown", StairsDownPosition, new Vector2(1.2f, 1.2f), (go, a) =>
                a.Set("direction", -1).Set("animalStairsExitPoint", core.Child("StairsDownExit", StairsUpPosition).transform)
                 .Set("animalTargetPosition", Landing(core, "LowerLanding", LowerLandingPosition))));

            // J18 (left end): a stuffing dropped on the wrapper combines into a dumpling (the Street's food data); both
            // stand on a wall shelf.
            sceneAreas.Add(Area<ActionAreaAttach>(core, "KitchenWall", KitchenWallPosition, KitchenWallSize));

            // J18 (right end): a cup held under the tap fills; the duck floats in the pool.
            init.Add(WaterTap(core, WaterTapPosition, WaterColor));
            sceneAreas.Add(Pool(core, "Pool", PoolPosition, new Vector2(2f, 1.2f), core.Child("PoolSurface", PoolSurfacePosition).transform));

            TownEditor.Serialize(core);
            ((List<CameraFloorLevel>)floors.Get("floorLevels")).Add(upper);
            ((List<Component>)manager.Get("initializeableComponents")).AddRange(init);
            ((List<ActionArea>)manager.Get("ownedAreas")).AddRange(sceneAreas);
            AnimalPurposes.BuildStreet1(root);
        }

        /// <summary>House1: the toilet (an item dropped in is flushed away).</summary>
        public static readonly Vector3 ToiletPosition = new Vector3(-3.5f, 1f, 0f);
        /// <summary>House1: the toy box (an attach area whose items are kept inside its box).</summary>
        public static readonly Vector3 ToyBoxPosition = new Vector3(-1f, 1f, 0f);
        public static readonly Vector3 ToyBoxInsidePosition = new Vector3(-1f, 2.5f, 0f);
        public static readonly Vector2 ToyBoxInsideSize = new Vector2(1.6f, 0.4f);
        /// <summary>House1: the clothes hanger, its hook, and where the item it held falls (a rug, which a falling item skips).</summary>
        public static readonly Vector3 HangerPosition = new Vector3(1.5f, 1f, 0f);
        public static readonly Vector3 HangerHookPosition = new Vector3(1.5f, 2f, 0f);
        public static readonly Vector3 HangerFallPosition = new Vector3(3f, -2.5f, 0f);
        public static readonly Vector3 SockPosition = new Vector3(-3.5f, -1.5f, 0f);
        public static readonly Vector3 TeddyPosition = new Vector3(-1f, -1.5f, 0f);
        public static readonly Vector3 ShirtPosition = new Vector3(1.5f, -1.5f, 0f);
        public static readonly Vector3 ScarfPosition = new Vector3(3f, -1.5f, 0f);
        /// <summary>House1: a door portal (an area the door owns: an item dropped in it goes through the door) and the ball to drop.</summary>
        public static readonly Vector3 DoorPortalPosition = new Vector3(3.5f, 1.5f, 0f);
        public static readonly Vector3 PortalBallPosition = new Vector3(-2.25f, -1.5f, 0f);
        /// <summary>House1: a random filler (hands its items to the shelf when the scene is up), its shelf and the shelf's places.</summary>
        public static readonly Vector3 FillerPosition = new Vector3(-4f, 3.5f, 0f);
        public static readonly Vector3 FillerShelfPosition = new Vector3(-2.5f, 3.5f, 0f);
        public static readonly Vector3[] FillerShelfPlaces = { new Vector3(-3f, 3.5f, 0f), new Vector3(-2f, 3.5f, 0f) };
        /// <summary>House1: a deep-sea link (an item dropped on it first moves into the sea bed, then the bed takes it), the bed and the shell to drop.</summary>
        public static readonly Vector3 DeepSeaLinkPosition = new Vector3(0.25f, 1f, 0f);
        public static readonly Vector3 SeaBedPosition = new Vector3(1f, 3.5f, 0f);
        public static readonly Vector2 SeaBedSize = new Vector2(2f, 1f);
        public static readonly Vector3 ShellPosition = new Vector3(0.25f, -1.5f, 0f);
        /// <summary>House1: a portal that strips an animal's hands (ActionAreaAttachPortalDropItems); the calf, holding a
        /// rattle, starts in a filler that hands it to the portal when the scene is up; the rattle drops to the floor height.</summary>
        public static readonly Vector3 CalfPortalPosition = new Vector3(-5f, 2.2f, 0f);
        public static readonly Vector3 CalfPortalDropPosition = new Vector3(-5f, -2.5f, 0f);
        /// <summary>Where to touch the calf in the portal (its body), and the slot that takes only a child animal (ActionAreaAttachChildAnimal).</summary>
        public static readonly Vector3 CalfTouchPosition = new Vector3(-4.5f, 3.5f, 0f);
        public static readonly Vector3 CalfSlotPosition = new Vector3(-5f, -1.3f, 0f);
        public static readonly Vector3 CalfSlotDropPosition = new Vector3(-4.5f, 0f, 0f);
        /// <summary>House1: a cooking slot (ActionAreaSlotCook, on), a pot that cooks in it and a plate that cannot cook.</summary>
        public static readonly Vector3 StovePosition = new Vector3(-2.25f, -0.3f, 0f);
        public static readonly Vector3 PotPosition = new Vector3(-2.25f, -3f, 0f);
        public static readonly Vector3 PlatePosition = new Vector3(-1f, -3f, 0f);
        /// <summary>House1: a treatment area (ActionAreaForTreatment) and two bandage patches (first-aid treat tools; one patch at a time).</summary>
        public static readonly Vector3 TreatmentPosition = new Vector3(0.75f, -0.4f, 0f);
        public static readonly Vector3 Patch1Position = new Vector3(0.25f, -3f, 0f);
        public static readonly Vector3 Patch2Position = new Vector3(1.5f, -3f, 0f);

        /// <summary>
        /// Adds the Core's area kinds that Street1 does not hold to a built House1 (called at the end of
        /// TownScenes.BuildArea): a toilet (ActionAreaToilet), a toy box (ActionAreaAttachRedirect), a
        /// clothes hanger (ActionAreaClothesHanger) whose old item falls on a rug (ActionAreaRejectSwapItem),
        /// and items to drop on them.
        /// </summary>
        public static void BuildHouse1(GameObject root)
        {
            LocalSceneManager manager = root.GetComponentInChildren<LocalSceneManager>();
            DPPlane plane = root.GetComponentInChildren<DPPlane>();
            GameObject core = root.Child("CoreAreaKinds");
            List<Component> init = new List<Component>();
            // The areas that keep items are the scene's own (what they hold is saved); the items are placed by the
            // default save data.
            List<ActionArea> sceneAreas = new List<ActionArea>();

            init.Add(Area<ActionAreaToilet>(core, "Toilet", ToiletPosition, new Vector2(1.2f, 1.2f)));
            // The toy box keeps what is dropped in it inside its box (only the box's bounds are read).
            BoxCollider2D inside = core.Child("ToyBoxInside", ToyBoxInsidePosition).AddComponent<BoxCollider2D>();
            inside.size = ToyBoxInsideSize;
            inside.enabled = false;
            sceneAreas.Add(Area<ActionAreaAttachRedirect>(core, "ToyBox", ToyBoxPosition, new Vector2(1.2f, 1.2f), (go, a) =>
                a.Set("redirectArea", inside).Set("allowWrappedItem", false)));
            Transform hook = core.Child("HangerHook", HangerHookPosition).transform;
            Transform fall = core.Child("HangerFallPoint", HangerFallPosition).transform;
            sceneAreas.Add(Area<ActionAreaClothesHanger>(core, "Hanger", HangerPosition, new Vector2(1.2f, 1.2f), (go, a) =>
                a.Set("slotAttachPoint", hook).Set("swappingAreas", new ActionAreaSwap.SwappingAreaSetting[0]).Set("backupFallingPoint", fall)));
            init.Add(Area<ActionAreaRejectSwapItem>(core, "Rug", HangerFallPosition, new Vector2(1.2f, 0.6f)));

            // A door portal owned by the door back to Street1: an item dropped in it goes through the door with it.
            SceneDoorBase door = root.GetComponentInChildren<SceneDoorBase>();
            ActionAreaDoorPortal portal = Area<ActionAreaDoorPortal>(core, "DoorPortal", DoorPortalPosition, new Vector2(1f, 1f));
            ((List<ActionArea>)door.Get("ownedAreas")).Add(portal);
            // The door finds where in Street1 a carried item lands in Street1's uid container (as the editor
            // flags a door area): the door from House1 lands items at Street1's top level.
            SceneUidHelper uidHelper = root.GetComponentInChildren<SceneUidHelper>();
            int street1 = (int)Games.Street + (int)StreetScenes.Street1;
            SceneUidContainer street1Uids = door.gameObject.Child("Street1Uids").AddComponent<SceneUidContainer>();
            street1Uids.SceneID = street1;
            street1Uids.Set("uids", new List<string> { street1.ToString() })
                .Set("doorAreaIDs", new List<DoorAreaID> { new DoorAreaID(TownScenes.MainArea, street1.ToString(), (int)Games.Street + (int)StreetScenes.House1) });
            ((List<SceneUidContainer>)uidHelper.Get("uidContainers")).Add(street1Uids);

            // A random filler: two blocks start in it; when the scene is up it hands them to the shelf's places.
            ActionAreaAttach fillerShelf = Area<ActionAreaAttach>(core, "FillerShelf", FillerShelfPosition, new Vector2(2f, 1f));
            sceneAreas.Add(fillerShelf);
            Transform[] places = new Transform[FillerShelfPlaces.Length];
            for (int i = 0; i < places.Length; i++) places[i] = core.Child("FillerPlace" + i, FillerShelfPlaces[i]).transform;
            ActionAreaRandomFiller filler = Area<ActionAreaRandomFiller>(core, "RandomFiller", FillerPosition, new Vector2(1f, 1f), (go, a) =>
                a.Set("areasToFill", new[] { new ActionAreaRandomFiller.FillAreaData { area = fillerShelf, amount = places.Length, targetPositions = places } }));
            sceneAreas.Add(filler);

            // A deep-sea link: the shell dropped on it moves into the sea bed above and is attached there when it arrives.
            ActionAreaAttach seaBed = Area<ActionAreaAttach>(core, "SeaBed", SeaBedPosition, SeaBedSize);
            sceneAreas.Add(seaBed);
            ActionAreaLinkDeepSea deepSea = Area<ActionAreaLinkDeepSea>(core, "DeepSeaLink", DeepSeaLinkPosition, new Vector2(0.8f, 1f), (go, a) =>
                a.Set("linkedArea", seaBed).Set("repositionMode", ActionAreaLinkRepositionMode.ToInside));
            init.Add(deepSea);

            // A portal that strips an animal's hands: the calf, a rattle in its right hand, starts in a filler that
            // hands it to the portal when the scene is up; the portal drops the rattle at its drop point's height.
            ActionAreaAttachPortalDropItems calfPortal = Area<ActionAreaAttachPortalDropItems>(core, "CalfPortal", CalfPortalPosition, new Vector2(0.2f, 0.2f), (go, a) =>
                a.Set("desiredDropPostion", core.Child("CalfPortalDropPoint", CalfPortalDropPosition).transform));
            sceneAreas.Add(calfPortal);
            ActionAreaRandomFiller calfFiller = Area<ActionAreaRandomFiller>(core, "CalfFiller", CalfPortalPosition, new Vector2(0.2f, 0.2f), (go, a) =>
                a.Set("areasToFill", new[] { new ActionAreaRandomFiller.FillAreaData { area = calfPortal, amount = 1, targetPositions = new[] { calfPortal.transform } } }));
            sceneAreas.Add(calfFiller);
            // A slot that takes only a child animal (its own filters are skipped).
            sceneAreas.Add(Area<ActionAreaAttachChildAnimal>(core, "CalfSlot", CalfSlotPosition, new Vector2(1f, 1f), (go, a) =>
                a.Set("slotAttachPoint", go.transform)));

            // A cooking slot that is on: what is put in cooks, unless it (or what it holds) cannot cook.
            sceneAreas.Add(Area<ActionAreaSlotCook>(core, "Stove", StovePosition, new Vector2(1f, 0.6f), (go, a) =>
                a.Set("canCook", true).Set("cookingSound", "BBQ").Set("slotAttachPoint", go.transform)));

            // A treatment area (as on a pet's wound): a treat tool's centre goes to its treat point; one bandage patch at a time.
            sceneAreas.Add(Area<ActionAreaForTreatment>(core, "Treatment", TreatmentPosition, new Vector2(1.2f, 0.6f), (go, a) =>
                a.Set("attachPoint", go.Child("TreatPoint").transform).Set("isSlot", false)));
            // Its two bandage patches (the first-aid centre's) come from the default save data.

            TownEditor.Serialize(core);
            ((List<Component>)manager.Get("initializeableComponents")).AddRange(init);
            ((List<ActionArea>)manager.Get("ownedAreas")).AddRange(sceneAreas);
        }

        /// <summary>The shirt (a wearable of the animals' second costume, hung by its hanger point): the shared cloth item's prefab.</summary>
        public static ItemWearable Shirt(GameObject parent, Vector3 position, DPPlane plane)
        {
            return Item<ItemWearable>(parent, "Shirt", position, plane, (go, w) =>
                w.Set("costumeType", AnimalCostumeType.Costume2).Set("visual", go.Child("ShirtArt").AddComponent<SVGRenderer>())
                 .Set("hangerAttachPoint", go.Child("HangerPoint", new Vector3(0f, 0.4f, 0f)).transform));
        }

        /// <summary>A slot with a point for small items and one for big items.</summary>
        public static ActionAreaAttachSlotMultiPoint MultiPointSlot(GameObject parent, string name, Vector3 position, Vector2 size, Transform smallPoint, Transform bigPoint)
        {
            return Area<ActionAreaAttachSlotMultiPoint>(parent, name, position, size, (go, a) =>
            {
                Type settingType = typeof(ActionAreaAttachSlotMultiPoint).GetNestedType("ActionAreaAttachSlotMultiPointSettings", Any);
                Type listType = typeof(List<>).MakeGenericType(settingType);
                System.Collections.IList settings = (System.Collections.IList)Activator.CreateInstance(listType);
                settings.Add(Activator.CreateInstance(settingType, true).Set("acceptedItemSizes", ItemDraggableSize.ItemSmall).Set("slotAttachPoint", smallPoint));
                settings.Add(Activator.CreateInstance(settingType, true).Set("acceptedItemSizes", ItemDraggableSize.ItemBig).Set("slotAttachPoint", bigPoint));
                a.Set("attachPointSettings", settings).Set("slotAttachPoint", go.transform);
            });
        }

        /// <summary>Where an item that took the stairs may land: a disabled box (only its bounds are read).</summary>
        private static BoxCollider2D Landing(GameObject parent, string name, Vector3 position)
        {
            BoxCollider2D box = parent.Child(name, position).AddComponent<BoxCollider2D>();
            box.size = new Vector2(2f, 1f);
            box.enabled = false;
            return box;
        }

        /// <summary>A food of the given type (a consumable) with its own combine area, as the Street's dumpling foods are built.</summary>
        public static ItemConsumable Food(GameObject parent, string name, Vector3 position, DPPlane plane, FoodItemTypes type, SVGAsset art)
        {
            return Item<ItemConsumable>(parent, name, position, plane, (go, food) => StreetPurposes.SetUpFood<ActionAreaCombineFood>(go, food, type, art));
        }

        /// <summary>An empty cup (a drinkable item): its liquid is a renderer of its own, hidden while empty.</summary>
        public static ItemDrinkable Cup(GameObject parent, string name, Vector3 position, DPPlane plane)
        {
            return Item<ItemDrinkable>(parent, name, position, plane, (go, cup) =>
                cup.Set("isEmpty", true).Set("isConsumable", true).Set("liquidSVG", go.Child("Liquid").AddComponent<SVGRenderer>()));
        }

        /// <summary>A tap: an area that fills a drinkable held over it with its colour (it keeps no item).</summary>
        public static ActionAreaFillItemDrinkable WaterTap(GameObject parent, Vector3 position, Color color)
        {
            return Area<ActionAreaFillItemDrinkable>(parent, "WaterTap", position, new Vector2(1.2f, 1.2f), (go, a) =>
                a.Set("fillItself", false).Set("liquidColor", color));
        }

        /// <summary>A pool (a diving area): floating items dropped in it settle at most at its surface and bob.</summary>
        public static ActionAreaDiving Pool(GameObject parent, string name, Vector3 position, Vector2 size, Transform surface)
        {
            return Area<ActionAreaDiving>(parent, name, position, size, (go, a) => a.Set("seaSurface", surface));
        }

        /// <summary>A camera floor level: its extent (a disabled box), its art and its floor area.</summary>
        public static CameraFloorLevel FloorLevel(GameObject parent, string name, Vector3 position, ActionAreaAttach floorArea)
        {
            GameObject go = parent.Child(name, position);
            BoxCollider2D collider = go.AddComponent<BoxCollider2D>();
            collider.size = new Vector2(30f, 10f);
            collider.enabled = false;
            CameraFloorLevel level = TownEditor.Serialize(go.AddComponent<CameraFloorLevel>())
                .Set("floorRelativeRenderer", go.AddComponent<SpriteRenderer>())
                .Set("floorCollider", collider);
            level.floorActionAreaAttach = floorArea;
            level.OnValidate();
            return level;
        }

        /// <summary>A second door to House1, as BuildArea builds its door, for the door lock.</summary>
        private static SceneDoorByTweener LockedDoor(GameObject parent, SceneUidHelper uidHelper)
        {
            SceneDoorByTweener door = TownScenes.Door(parent, "LockedDoor", LockedDoorPosition, LockedDoorEntrancePosition,
                (int)Games.Street + (int)StreetScenes.House1);
            return TownEditor.Serialize(door).Set("staticDataID", "S-CORE-DOOR").Set("uidHelper", uidHelper);
        }

        #endregion
    }
}
