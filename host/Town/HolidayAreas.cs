// Host: the Holiday game's places with one of each item purpose the Holiday code holds, and the cinema snacks'
// builders. Items are prefabs under GameItems/Holiday/<Scene>/<Item>, placed by the Holiday's default save data
// (Resources/defaultsavedataHoliday.json), as are the places' animals (the shared animal prefab); a place's own
// objects (the ice rink, the frozen cube, the ski run and rack, the beach's plane and sea water) stand in its scene.
// The item builders make the object tree at the origin, with the fields the item's code uses; the Holiday
// tests build their items with them too.
using System.Collections.Generic;
using DRATEREX.Town;
using DRATEREX.Town.Cinema;
using DRATEREX.Town.Core;
using DRATEREX.Town.Holiday;
using SVGImporter;
using UnityEditor.Events;
using UnityEngine;
using UnityEngine.SceneManagement;
using ZenvoRix;

namespace TownHost.Town
{
    public static class HolidayAreas
    {
        /// <summary>The places, by build index (Ship is the Holiday's main area).</summary>
        public static readonly HolidayScenes[] Places =
        {
            HolidayScenes.Ship, HolidayScenes.Desert, HolidayScenes.Beach, HolidayScenes.Mountain, HolidayScenes.Forest,
            HolidayScenes.SwimmingPool
        };

        /// <summary>The Holiday item prefabs, by item id (the items of the default save data).</summary>
        public static readonly int[] HolidayItems =
        {
            Id(HolidayScenes.Ship, (int)HolidayShipItems.ShipCompass),
            Id(HolidayScenes.Ship, (int)HolidayShipItems.TrollyCase01),
            Id(HolidayScenes.Desert, (int)HolidayDesertItems.ClayPot),
            Id(HolidayScenes.Desert, (int)HolidayDesertItems.PotteryColorPot2),
            Id(HolidayScenes.Desert, (int)HolidayDesertItems.PotteryBrush),
            Id(HolidayScenes.Desert, (int)HolidayDesertItems.Hammer),
            Id(HolidayScenes.Desert, (int)HolidayDesertItems.GoldCup),
            Id(HolidayScenes.Desert, (int)HolidayDesertItems.WoodChest),
            Id(HolidayScenes.Desert, (int)HolidayDesertItems.WoodChestCover),
            Id(HolidayScenes.Desert, (int)HolidayDesertItems.DirtBrush),
            Id(HolidayScenes.Desert, (int)HolidayDesertItems.Lotus),
            Id(HolidayScenes.Desert, (int)HolidayDesertItems.LotusLeaf),
            Id(HolidayScenes.Beach, (int)HolidayBeachItems.Beach_coco),
            Id(HolidayScenes.Beach, (int)HolidayBeachItems.Beach_DriftBottleMap),
            Id(HolidayScenes.Beach, (int)HolidayBeachItems.BeachMegaphone),
            Id(HolidayScenes.Beach, (int)HolidayBeachItems.BeachShovel_01),
            Id(HolidayScenes.Beach, (int)HolidayBeachItems.Beach_SandCastle),
            Id(HolidayScenes.Beach, (int)HolidayBeachItems.BeachBall),
            Id(HolidayScenes.Beach, (int)HolidayBeachItems.Beach_Pearls_01),
            Id(HolidayScenes.Beach, (int)HolidayBeachItems.Beach_Conch_01),
            Id(HolidayScenes.Beach, (int)HolidayBeachItems.BeachBucket),
            Id(HolidayScenes.Beach, (int)HolidayBeachItems.Beach_DriftBottle),
            Id(HolidayScenes.Mountain, (int)HolidayMountainItems.SnowManBody),
            Id(HolidayScenes.Mountain, (int)HolidayMountainItems.SnowManHead),
            Id(HolidayScenes.Mountain, (int)HolidayMountainItems.SnowManScarf),
            Id(HolidayScenes.Mountain, (int)HolidayMountainItems.IceHockey),
            Id(HolidayScenes.Mountain, (int)HolidayMountainItems.IceHockeyStick),
            Id(HolidayScenes.Mountain, (int)HolidayMountainItems.Penguin),
            Id(HolidayScenes.Mountain, (int)HolidayMountainItems.RectangleSki),
            Id(HolidayScenes.Mountain, (int)HolidayMountainItems.Snowmobile),
            Id(HolidayScenes.Mountain, (int)HolidayMountainItems.CircleSki),
            Id(HolidayScenes.Forest, (int)HolidayForestItems.WildAnimal),
            Id(HolidayScenes.Forest, (int)HolidayForestItems.Extinguisher),
            Id(HolidayScenes.Forest, (int)HolidayForestItems.ButterflyNet),
            Id(HolidayScenes.Forest, (int)HolidayForestItems.Pot),
            Id(HolidayScenes.SwimmingPool, (int)HolidaySwimmingPoolItems.ShakeCup_01),
            Id(HolidayScenes.SwimmingPool, (int)HolidaySwimmingPoolItems.SwimmingPoolWaterGun),
        };

        /// <summary>Where the desert's brush holder pot stands (world).</summary>
        public static readonly Vector3 BrushHolderPosition = new Vector3(0f, 1f, 0f);

        /// <summary>Where the mountain's ice rink and frozen cube stand (world).</summary>
        public static readonly Vector3 RinkPosition = new Vector3(2.5f, 1.5f, 0f);
        public static readonly Vector2 RinkSize = new Vector2(9f, 3f);
        public static readonly Vector3 FrozenCubePosition = new Vector3(-4f, 1.5f, 0f);

        /// <summary>The wild animal kinds in the places (the forest's bee, the mountain's penguin).</summary>
        public static readonly WildAnimalTypes[] WildAnimals = { WildAnimalTypes.Bee, WildAnimalTypes.Penguin };

        public static int Id(HolidayScenes scene, int item)
        {
            return (int)Games.Holiday + (int)scene + item;
        }

        public static void Register()
        {
            for (int i = 0; i < Places.Length; i++)
            {
                HolidayScenes scene = Places[i];
                HolidayScenes next = Places[(i + 1) % Places.Length];
                Place(scene, 20 + i, () => BuildPlace(scene, next));
            }
            RegisterWildAnimals(WildAnimals);
            // The Holiday's music player prefab (src holds no Holiday subclass of TownMusicPlayer; the plain
            // day/night player is the Street's).
            Resources.Register("HolidayMusicPlayer", Engine.BuildAsset(() =>
            {
                GameObject go = new GameObject("HolidayMusicPlayer");
                TownEditor.Sounds(go, "BGM_Day", "BGM_Night", "BGM_SplashScreen", "BGM_SharedStreet");
                go.AddComponent<DRATEREX.Town.Street.StreetMusicPlayer>();
                return go;
            }));
            foreach (int id in HolidayItems)
            {
                int itemId = id;
                Resources.Register(TownPrefabs.ItemPath(itemId), Engine.BuildAsset(() => BuildHolidayItem(itemId).gameObject));
            }
        }

        /// <summary>Registers a place (entered through the TownLoader, as the game and the host's --scene enter it).</summary>
        private static void Place(HolidayScenes scene, int buildIndex, System.Action build)
        {
            SceneManager.Register(scene.ToString(), buildIndex, build);
        }

        /// <summary>
        /// A place: a Town area with a door to the next place; the desert also has its brush holder, the beach its
        /// boat, sea water and plane, the mountain its rink, frozen cube, ski run and ski rack, the swimming pool its
        /// shake dispenser. The places' animals (the desert's calf, the beach's sailor, the mountain's skier, the
        /// pool's swimmer: the shared animal prefab) are placed by the default save data.
        /// </summary>
        public static void BuildPlace(HolidayScenes scene, HolidayScenes next)
        {
            TownScenes.BuildArea(scene.ToString(), (int)Games.Holiday + (int)next);
            GameObject root = GameObject.Find(scene.ToString());
            LocalSceneManager manager = root.GetComponentInChildren<LocalSceneManager>();
            if (scene == HolidayScenes.Desert)
            {
                HolidayDesertPotteryBrushHolderPot holder = BrushHolder(root, 3);
                holder.transform.position = BrushHolderPosition;
                ((List<ActionArea>)manager.Get("ownedAreas")).Add(holder);
                AnimalSounds(manager);
            }
            if (scene == HolidayScenes.Beach)
            {
                AnimalSounds(manager);
                // The boat and the plane are scene objects (not saved); their seats are the beach's, so a rider is saved.
                BeachOnSeaItem boat = Boat(root);
                boat.transform.position = BoatPosition;
                ((List<Component>)manager.Get("initializeableComponents")).Add(boat);
                ((List<ActionArea>)manager.Get("ownedAreas")).Add(SeaWater(root));
                BeachFlyPlane plane = FlyPlane(root, PlanePosition, PlaneFlyPosition);
                ((List<Component>)manager.Get("initializeableComponents")).Add(plane);
                ((List<ActionArea>)manager.Get("ownedAreas")).Add(((List<ActionArea>)boat.Get("ownedAreas"))[0]);
                ((List<ActionArea>)manager.Get("ownedAreas")).Add(((List<ActionArea>)plane.Get("ownedAreas"))[0]);
                // The surfboard never attaches to an area (BeachSurfboard.TryToAttach), so it is a scene object, not
                // saved: it stays where it is dropped until the beach is loaded again.
                ItemDraggable board = BuildHolidayItem(Id(HolidayScenes.Beach, (int)HolidayBeachItems.SurfBoard));
                board.transform.SetParent(root.transform, false);
                board.transform.position = SurfboardPosition;
                ((List<Component>)manager.Get("initializeableComponents")).Add(board);
                return;
            }
            if (scene == HolidayScenes.SwimmingPool)
            {
                // The pool bar's dispenser fills a cup held under it.
                ((List<ActionArea>)manager.Get("ownedAreas")).Add(CorePurposes.WaterTap(root, ShakeDispenserPosition, ShakeColor));
                AnimalSounds(manager);
                return;
            }
            if (scene == HolidayScenes.Forest)
            {
                // A flower a wild animal can rest in (a slot) and a branch wild animals perch anywhere along.
                ((List<ActionArea>)manager.Get("ownedAreas")).Add(WildAnimalFlower(root));
                ((List<ActionArea>)manager.Get("ownedAreas")).Add(WildAnimalBranch(root));
                return;
            }
            if (scene != HolidayScenes.Mountain) return;

            HolidayMountainSkateArea rink = HockeyRink(root);
            rink.transform.position = RinkPosition;
            rink.GetComponent<BoxCollider2D>().size = RinkSize;
            HolidayMountainFrozenCube cube = FrozenCube(root);
            cube.transform.parent.position = FrozenCubePosition;
            // The ice is touched through a tappable wired to the cube in the inspector.
            GameObject touchArea = (GameObject)cube.Get("TouchArea");
            touchArea.AddComponent<BoxCollider2D>().size = new Vector2(2f, 2f);
            touchArea.AddComponent<DPRaycastReceiver>();
            ObjectTappable tappable = TownEditor.Serialize(touchArea.AddComponent<ObjectTappable>());
            tappable.Set("sortingMode", System.Enum.ToObject(typeof(ObjectTappable).GetNestedType("ObjectTappableSortingMode", System.Reflection.BindingFlags.NonPublic), 0));
            UnityEventTools.AddPersistentListener((DPRaycastHitEvent)tappable.Get("TouchAndReleaseAction"), h => cube.OnTouch());
            ((List<ActionArea>)manager.Get("ownedAreas")).Add(rink);
            ((List<ActionArea>)manager.Get("ownedAreas")).Add(cube);
            ObjectInitializer initializer = Editor(touchArea.AddComponent<ObjectInitializer>());
            ((List<Component>)initializer.Get("initializeableComponents")).Add(tappable);
            ((List<ObjectInitializer>)manager.Get("childInitializers")).Add(initializer);

            AnimalSounds(manager);

            // The ski run: its start (a seated ski dropped there runs down) and its bottom, with the camera's tweener.
            CameraTweenerController tweener = SkiCameraTweener(root, manager.CameraController);
            ((List<Component>)manager.Get("initializeableComponents")).Add(tweener);
            ActionAreaAttachSlot bottom = Area<ActionAreaAttachSlot>(root, "SkiRunBottom", Vector2.zero, SkiRunBottomSize);
            bottom.transform.position = SkiRunBottomPosition;
            HolidayMountainSkiReadyArea start = SkiReadyArea(root, bottom, tweener);
            ((List<ActionArea>)manager.Get("ownedAreas")).Add(bottom);
            ((List<ActionArea>)manager.Get("ownedAreas")).Add(start);
            ((List<ActionArea>)manager.Get("ownedAreas")).Add(SkiRack(root));
        }

        /// <summary>The sounds a place's animals play, in the scene's sound player.</summary>
        private static void AnimalSounds(LocalSceneManager manager)
        {
            TownEditor.Sounds(manager.SoundPlayer.gameObject.Child("AnimalSounds"), AnimalPurposes.SoundNames);
        }

        /// <summary>Where the swimming pool's shake dispenser stands (world, an area 1.2 x 1.2) and what it pours.</summary>
        public static readonly Vector3 ShakeDispenserPosition = new Vector3(-2f, 1.5f, 0f);
        public static readonly Color ShakeColor = new Color(1f, 0.6f, 0.7f, 1f);

        /// <summary>Where the beach's boat floats (world), above the sand's items.</summary>
        public static readonly Vector3 BoatPosition = new Vector3(2f, 0.5f, 0f);

        /// <summary>The ski run's start (world, an area 1.6 x 1 above the floor) and bottom (a slot 1 x 0.5).</summary>
        public static readonly Vector3 SkiRunStartPosition = new Vector3(-1.4f, -0.5f, 0f);
        public static readonly Vector2 SkiRunStartSize = new Vector2(1.6f, 1f);
        public static readonly Vector3 SkiRunBottomPosition = new Vector3(-3f, -1.6f, 0f);
        public static readonly Vector2 SkiRunBottomSize = new Vector2(1f, 0.5f);

        /// <summary>The run's length (its move clip's) and its sound (no sound file is bundled).</summary>
        public const float SkiRunTime = 2f;
        public const string SkiRunSound = "Mountains_Ski";

        /// <summary>
        /// The camera's tweener for the ski run (the camera eases to the run's view, the place's middle, while a
        /// skier runs) and its blocker, hidden until a run (a tap on it would end the camera's move).
        /// </summary>
        public static CameraTweenerController SkiCameraTweener(GameObject root, CameraController cameraController)
        {
            GameObject go = root.Child("SkiCameraTweener");
            GameObject block = go.Child("Block");
            block.SetActive(false);
            CameraTweenerController tweener = Editor(go.AddComponent<CameraTweenerController>());
            tweener.Set("cameraController", cameraController).Set("block", block);
            return tweener;
        }

        /// <summary>
        /// The ski run's start: an area where a ski with an animal seated (dropped there, or seated there) plays
        /// the run's move clip (2 s) with its sound while the camera eases to the run's view, then is handed to the
        /// run's bottom.
        /// </summary>
        public static HolidayMountainSkiReadyArea SkiReadyArea(GameObject root, ActionArea bottom, CameraTweenerController tweener)
        {
            HolidayMountainSkiReadyArea start = Area<HolidayMountainSkiReadyArea>(root, "SkiRunStart", Vector2.zero, SkiRunStartSize);
            start.transform.position = SkiRunStartPosition;
            AnimationClip run = new AnimationClip { name = "SkiRun", length = SkiRunTime };
            GameObject cameraPoint = root.Child("SkiRunCameraPoint");
            cameraPoint.transform.position = new Vector3(0f, 0f, 0f);
            start.Set("animationClip", run).Set("targetArea", bottom).Set("cameraTargetPoint", cameraPoint.transform)
                .Set("cameraTweenerController", tweener).Set("soundName", SkiRunSound);
            return start;
        }

        /// <summary>The Holiday item prefab of an item id.</summary>
        public static ItemDraggable BuildHolidayItem(int itemId)
        {
            ItemDraggable item;
            if (itemId == Id(HolidayScenes.Ship, (int)HolidayShipItems.ShipCompass)) item = Compass();
            else if (itemId == Id(HolidayScenes.Ship, (int)HolidayShipItems.TrollyCase01)) item = TrollyCase();
            else if (itemId == Id(HolidayScenes.Desert, (int)HolidayDesertItems.ClayPot)) item = PotteryPot();
            else if (itemId == Id(HolidayScenes.Desert, (int)HolidayDesertItems.PotteryColorPot1)) item = ColorPot(1);
            else if (itemId == Id(HolidayScenes.Desert, (int)HolidayDesertItems.PotteryColorPot2)) item = ColorPot(2);
            else if (itemId == Id(HolidayScenes.Desert, (int)HolidayDesertItems.PotteryColorPot3)) item = ColorPot(3);
            else if (itemId == Id(HolidayScenes.Desert, (int)HolidayDesertItems.PotteryBrush)) item = PotteryBrush();
            else if (itemId == Id(HolidayScenes.Desert, (int)HolidayDesertItems.Hammer)) item = Hammer();
            else if (itemId == Id(HolidayScenes.Desert, (int)HolidayDesertItems.GoldCup)) item = GoldCup();
            else if (itemId == Id(HolidayScenes.Desert, (int)HolidayDesertItems.WoodChest)) item = WoodChest();
            else if (itemId == Id(HolidayScenes.Desert, (int)HolidayDesertItems.WoodChestCover)) item = Item<ItemDraggable>("ChestLid", new Vector2(2f, 0.4f));
            else if (itemId == Id(HolidayScenes.Desert, (int)HolidayDesertItems.DirtBrush)) item = DirtBrush();
            else if (itemId == Id(HolidayScenes.Desert, (int)HolidayDesertItems.Lotus)) item = Lotus();
            else if (itemId == Id(HolidayScenes.Desert, (int)HolidayDesertItems.LotusLeaf)) item = LotusLeaf();
            else if (itemId == Id(HolidayScenes.Beach, (int)HolidayBeachItems.Beach_Pearls_01)) item = Pearls();
            else if (itemId == Id(HolidayScenes.Beach, (int)HolidayBeachItems.Beach_Conch_01)) item = Conch();
            else if (itemId == Id(HolidayScenes.Beach, (int)HolidayBeachItems.BeachBucket)) item = SandBucket();
            else if (itemId == Id(HolidayScenes.Beach, (int)HolidayBeachItems.Beach_coco)) item = Coconut();
            else if (itemId == Id(HolidayScenes.Beach, (int)HolidayBeachItems.Beach_DriftBottleMap)) item = DriftBottleMap();
            else if (itemId == Id(HolidayScenes.Beach, (int)HolidayBeachItems.Beach_DriftBottle)) item = DriftBottle();
            else if (itemId == Id(HolidayScenes.Beach, (int)HolidayBeachItems.BeachMegaphone)) item = Megaphone(MegaphoneSound());
            else if (itemId == Id(HolidayScenes.Beach, (int)HolidayBeachItems.BeachShovel_01)) item = Shovel();
            else if (itemId == Id(HolidayScenes.Beach, (int)HolidayBeachItems.Beach_SandCastle)) item = SandCastle();
            else if (itemId == Id(HolidayScenes.Beach, (int)HolidayBeachItems.BeachBall)) item = Volleyball();
            else if (itemId == Id(HolidayScenes.Beach, (int)HolidayBeachItems.SurfBoard)) item = Surfboard(SurfboardSound);
            else if (itemId == Id(HolidayScenes.Mountain, (int)HolidayMountainItems.SnowManBody)) item = SnowmanBody();
            else if (itemId == Id(HolidayScenes.Mountain, (int)HolidayMountainItems.SnowManHead)) item = Item<ItemHolidayMountainSnowManHead>("SnowmanHead", new Vector2(1f, 1f));
            else if (itemId == Id(HolidayScenes.Mountain, (int)HolidayMountainItems.SnowManScarf))
                item = SnowmanScarf(SVGAsset.CreatePlaceholder("scarf"), SVGAsset.CreatePlaceholder("scarf-worn"));
            else if (itemId == Id(HolidayScenes.Mountain, (int)HolidayMountainItems.IceHockey)) item = Puck();
            else if (itemId == Id(HolidayScenes.Mountain, (int)HolidayMountainItems.IceHockeyStick)) item = HockeyStick();
            else if (itemId == Id(HolidayScenes.Mountain, (int)HolidayMountainItems.RectangleSki)) item = RectangleSki();
            else if (itemId == Id(HolidayScenes.Mountain, (int)HolidayMountainItems.Snowmobile)) item = Snowmobile();
            else if (itemId == Id(HolidayScenes.Mountain, (int)HolidayMountainItems.CircleSki)) item = CircleSki();
            else if (itemId == Id(HolidayScenes.Mountain, (int)HolidayMountainItems.Penguin)) item = Penguin();
            else if (itemId == Id(HolidayScenes.Forest, (int)HolidayForestItems.WildAnimal)) item = WildAnimal("Bee", WildAnimalTypes.Bee);
            else if (itemId == Id(HolidayScenes.Forest, (int)HolidayForestItems.ButterflyNet)) item = ButterflyNet();
            else if (itemId == Id(HolidayScenes.Forest, (int)HolidayForestItems.Pot)) item = ForestPot();
            else if (itemId == Id(HolidayScenes.SwimmingPool, (int)HolidaySwimmingPoolItems.ShakeCup_01)) item = ShakeCup();
            else if (itemId == Id(HolidayScenes.SwimmingPool, (int)HolidaySwimmingPoolItems.SwimmingPoolWaterGun))
            {
                // The Street's water gun (the police station's), as its builder makes it.
                item = StreetPurposes.Item<DRATEREX.Town.Street.ItemWaterGun>("WaterGun", StreetPurposes.SetUpWaterGun);
                item.GetComponent<DPRaycastReceiver>().RaycastMode = DPRaycastMode.Raycast2DSorted;
            }
            else item = Extinguisher();
            item.ItemId = itemId;
            ListRenderers(item);
            return item;
        }

        #region Editor helpers

        /// <summary>
        /// Gives a component what the editor gives a freshly added script: empty strings, lists and arrays for
        /// its serialized fields of those kinds (never null in a saved scene).
        /// </summary>
        public static T Editor<T>(T component) where T : Component
        {
            for (System.Type t = component.GetType(); t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                foreach (System.Reflection.FieldInfo f in t.GetFields(System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.DeclaredOnly))
                {
                    if (!f.IsPublic && !System.Attribute.IsDefined(f, typeof(SerializeField))) continue;
                    if (f.GetValue(component) != null) continue;
                    if (f.FieldType == typeof(string))
                        f.SetValue(component, string.Empty);
                    else if (f.FieldType.IsArray)
                        f.SetValue(component, System.Array.CreateInstance(f.FieldType.GetElementType(), 0));
                    else if (f.FieldType.IsGenericType && f.FieldType.GetGenericTypeDefinition() == typeof(List<>))
                        f.SetValue(component, System.Activator.CreateInstance(f.FieldType));
                }
            }
            return component;
        }

        /// <summary>A list of placeholder art named prefix0, prefix1...</summary>
        public static List<SVGAsset> Art(string prefix, int count, float width = 1f, float height = 1f)
        {
            List<SVGAsset> list = new List<SVGAsset>();
            for (int i = 0; i < count; i++)
                list.Add(SVGAsset.CreatePlaceholder(prefix + i, width, height));
            return list;
        }

        /// <summary>
        /// A draggable item as placed in a scene: a box collider of the size given, a sorted raycast receiver and
        /// a DPDrag2D, a SortedRendererController, then the item script itself.
        /// </summary>
        public static T Item<T>(string name, Vector2 size) where T : ItemDraggable
        {
            GameObject go = new GameObject(name);
            go.AddComponent<BoxCollider2D>().size = size;
            // Town items take the touch when drawn on top of what else is under the finger.
            go.AddComponent<DPRaycastReceiver>().Set("raycastMode", DPRaycastMode.Raycast2DSorted);
            go.AddComponent<DPDrag2D>();
            SortedRendererController sorting = Editor(go.AddComponent<SortedRendererController>());
            T item = Editor(go.AddComponent<T>());
            item.Set("sortedRendererController", sorting);
            return item;
        }

        /// <summary>
        /// Lists the item's renderers in its SortedRendererController, as the editor does (an item with no
        /// art of its own gets a plain mesh renderer).
        /// </summary>
        public static void ListRenderers(ItemDraggable item)
        {
            List<Renderer> renderers = new List<Renderer>();
            foreach (Renderer r in item.GetComponentsInChildren<Renderer>(true))
            {
                if (r is ParticleSystemRenderer) continue;
                renderers.Add(r);
            }
            if (renderers.Count == 0)
                renderers.Add(item.gameObject.AddComponent<MeshRenderer>());
            // Each renderer draws above the areas it stands in (they sort at order 0), later parts above earlier
            // ones; the editor records each renderer's own order as its base order.
            for (int i = 0; i < renderers.Count; i++)
            {
                Renderer r = renderers[i];
                SVGRenderer svg = r.GetComponent<SVGRenderer>();
                // (An SVG renderer of an inactive part keeps its mesh renderer's order only once awake.)
                if (svg != null) svg.sortingOrder = 1 + i;
                r.sortingOrder = 1 + i;
                SortedRendererData data = r.GetComponent<SortedRendererData>() ?? r.gameObject.AddComponent<SortedRendererData>();
                data.BaseSortingOrder = 1 + i;
            }
            TownEditor.Sorting(item).Set("renderers", renderers);
        }

        /// <summary>
        /// An effect point under a parent: an EffectController whose prefab is one particle system (kept
        /// playing or stopped by the stand-in, nothing drawn).
        /// </summary>
        public static EffectController Effect(GameObject parent, string name, SortedRendererController sorting = null)
        {
            EffectData prefab = Engine.BuildAsset(() =>
            {
                GameObject fx = new GameObject(name + "FX");
                ParticleSystem particles = fx.AddComponent<ParticleSystem>();
                if (fx.GetComponent<ParticleSystemRenderer>() == null) fx.AddComponent<ParticleSystemRenderer>();
                EffectData data = fx.AddComponent<EffectData>();
                data.Set("fx", new FX { particles = new[] { particles } });
                return data;
            });
            GameObject point = parent.Child(name);
            EffectController controller = Editor(point.AddComponent<EffectController>());
            controller.fxPrefab = prefab;
            controller.Set("attachFXpoint", point.transform);
            if (sorting != null)
                controller.Set("sortingRenderer", sorting);
            return controller;
        }

        /// <summary>A frame animation (not playing on awake) on a renderer under a parent.</summary>
        public static StreetSVGAnimator Animation(GameObject parent, string name, int frames, float width = 1f, float height = 1f)
        {
            GameObject go = parent.Child(name);
            go.AddComponent<SVGRenderer>();
            StreetSVGAnimator animator = Editor(go.AddComponent<StreetSVGAnimator>());
            animator.playOnAwake = false;
            animator.Set("frames", Art(name, frames, width, height).ToArray());
            return animator;
        }

        /// <summary>An action area on the "Area" layer under an owner.</summary>
        public static T Area<T>(GameObject owner, string name, Vector2 localPosition, Vector2 size) where T : ActionArea
        {
            GameObject go = owner.Child(name);
            go.layer = LayerMask.NameToLayer("Area");
            go.transform.localPosition = localPosition;
            go.AddComponent<BoxCollider2D>().size = size;
            return Editor(go.AddComponent<T>());
        }

        #endregion

        #region Desert

        /// <summary>Colours a pot's art comes in: 0 is the plain clay, 1 to 3 the colour pots' and brush holders' paints.</summary>
        public const int PotColours = 4;

        /// <summary>The pottery prints: three pattern types in each colour.</summary>
        public static printData Prints(string prefix)
        {
            printData data = new printData { typeList = new List<printColor>() };
            for (int type = 0; type < 3; type++)
                data.typeList.Add(new printColor { colorList = Art(prefix + "-t" + type + "-c", PotColours) });
            return data;
        }

        /// <summary>A pot shape's art: base colours, baked colours, prints, the shaping animation, broken pieces.</summary>
        public static HolidayDesertPotteryPotSVGData PotShape(string name)
        {
            HolidayDesertPotteryPotSVGData shape = new HolidayDesertPotteryPotSVGData
            {
                basicColorList = Art(name + "-colour", PotColours, 2f, 3f),
                bakedBasicColorList = Art(name + "-baked", PotColours, 2f, 3f),
                topPrint = Prints(name + "-top"),
                middlePrint = Prints(name + "-mid"),
                bottomPrint = Prints(name + "-bottom"),
                bakedTopPrint = Prints(name + "-bakedtop"),
                bakedMiddlePrint = Prints(name + "-bakedmid"),
                bakedBottomPrint = Prints(name + "-bakedbottom"),
                creatingSVGList = Art(name + "-creating", 4, 2f, 3f),
                brokenSVGList = new List<printColor>()
            };
            for (int c = 0; c < PotColours; c++)
                shape.brokenSVGList.Add(new printColor { colorList = Art(name + "-broken" + c + "-", 2, 2f, 1f) });
            return shape;
        }

        /// <summary>
        /// The clay pot: body, top, middle and bottom renderers, the shaping animation on the body, a pivot, the
        /// drag and checking colliders, the raw clay art and two shapes (vase, jar).
        /// </summary>
        public static HolidayDesertPotteryPot PotteryPot()
        {
            HolidayDesertPotteryPot pot = Item<HolidayDesertPotteryPot>("Pot", new Vector2(2f, 3f));
            GameObject body = pot.gameObject;
            List<HolidayDesertPotteryPotSVGData> shapes = new List<HolidayDesertPotteryPotSVGData> { PotShape("vase"), PotShape("jar") };
            List<SVGRenderer> renderers = new List<SVGRenderer>();
            foreach (string part in new[] { "Body", "Top", "Middle", "Bottom" })
                renderers.Add(body.Child(part).AddComponent<SVGRenderer>());
            // The shaping animation plays on the body renderer; it waits for the wheel.
            StreetSVGAnimator animator = Editor(renderers[0].gameObject.AddComponent<StreetSVGAnimator>());
            animator.playOnAwake = false;
            animator.Set("frames", shapes[0].creatingSVGList.ToArray());
            // The checking area round the pot: colour pots and brushes hovering it colour and paint the pot, a
            // hammer's hit on it breaks a baked pot. Only the colour pots and brushes (which go back home) drop in it.
            HolidayDesertPotteryPotItemHoveringCheckingArea checking = Area<HolidayDesertPotteryPotItemHoveringCheckingArea>(body, "Checking", Vector2.zero, new Vector2(2.4f, 3.6f));
            checking.Set("parent", pot);
            CorePurposes.AcceptTypes(checking, typeof(HolidayDesertPotteryColorPot), typeof(HolidayDesertPotteryBrush));
            pot.Set("pivot", body.Child("Pivot").transform)
                .Set("creatingAnimator", animator)
                .Set("dragCollider", body.GetComponent<BoxCollider2D>())
                .Set("checkingCollider", checking.GetComponent<BoxCollider2D>())
                .Set("renderList", renderers)
                .Set("mudSVGList", Art("mud", 2, 1.5f, 1f))
                .Set("svgDataList", shapes)
                .Set("ownedAreas", new List<ActionArea> { checking });
            return pot;
        }

        /// <summary>A colour pot of a colour (1 to 3): tipped over a shaped pot it gives the pot that base colour.</summary>
        public static HolidayDesertPotteryColorPot ColorPot(int colorIndex)
        {
            HolidayDesertPotteryColorPot colorPot = Item<HolidayDesertPotteryColorPot>("ColorPot" + colorIndex, new Vector2(1f, 1f));
            GameObject pivot = colorPot.gameObject.Child("Pivot");
            pivot.AddComponent<SVGRenderer>().vectorGraphics = SVGAsset.CreatePlaceholder("colorpot" + colorIndex);
            colorPot.Set("colorIndex", colorIndex).Set("rotatePivot", pivot.transform);
            return colorPot;
        }

        /// <summary>The brush: dipped in a brush holder pot it takes its colour, then paints prints on a shaped pot.</summary>
        public static HolidayDesertPotteryBrush PotteryBrush()
        {
            HolidayDesertPotteryBrush brush = Item<HolidayDesertPotteryBrush>("PotteryBrush", new Vector2(0.6f, 1.4f));
            GameObject pivot = brush.gameObject.Child("Pivot");
            SVGRenderer tip = pivot.AddComponent<SVGRenderer>();
            brush.Set("svgList", Art("brush-c", 3, 0.6f, 1.4f)).Set("svgRender", tip)
                .Set("rotatePivot", pivot.transform).Set("brushPoint", pivot.Child("BrushPoint").transform);
            return brush;
        }

        /// <summary>A brush holder pot of a colour, where a brush dropped takes that colour (a place's own area).</summary>
        public static HolidayDesertPotteryBrushHolderPot BrushHolder(GameObject parent, int colorIndex)
        {
            GameObject holderObject = parent.Child("BrushHolder" + colorIndex);
            holderObject.layer = LayerMask.NameToLayer("Area");
            holderObject.AddComponent<BoxCollider2D>().size = new Vector2(1.2f, 1.2f);
            HolidayDesertPotteryBrushHolderPot holder = Editor(holderObject.AddComponent<HolidayDesertPotteryBrushHolderPot>());
            holder.Set("colorIndex", colorIndex);
            CorePurposes.AcceptTypes(holder, typeof(HolidayDesertPotteryBrush));
            return holder;
        }

        /// <summary>The hammer: held, it swings; each swing that lands on a pot's checking area hits the pot.</summary>
        public static HolidayDesertHammer Hammer()
        {
            HolidayDesertHammer hammer = Item<HolidayDesertHammer>("Hammer", new Vector2(0.8f, 1.2f));
            GameObject pivot = hammer.gameObject.Child("Pivot");
            pivot.AddComponent<SVGRenderer>().vectorGraphics = SVGAsset.CreatePlaceholder("hammer");
            hammer.Set("hammerPivot", pivot.transform).Set("hitPoints", new[] { pivot.Child("HitPoint").transform });
            return hammer;
        }

        /// <summary>The wood chest: an inside area for treasure and a slot for its lid, which shuts the inside away.</summary>
        public static HolidayDesertWoodChest WoodChest()
        {
            HolidayDesertWoodChest chest = Item<HolidayDesertWoodChest>("WoodChest", new Vector2(3f, 1.4f));
            ActionAreaAttach inside = Area<ActionAreaAttach>(chest.gameObject, "Inside", Vector2.zero, new Vector2(2.4f, 1f));
            ActionAreaAttachSlot lidSlot = Area<ActionAreaAttachSlot>(chest.gameObject, "LidSlot", new Vector2(0f, 1.5f), new Vector2(2f, 0.8f));
            chest.Set("coverSlot", lidSlot).Set("itemArea", inside)
                .Set("ownedAreas", new List<ActionArea> { inside, lidSlot });
            return chest;
        }

        /// <summary>The dirt brush: its dust effect (playing while the brush is out) and its wipe sound while moved.</summary>
        public static HolidayDesertDirtBrush DirtBrush()
        {
            HolidayDesertDirtBrush brush = Item<HolidayDesertDirtBrush>("DirtBrush", new Vector2(0.6f, 1.2f));
            brush.gameObject.Child("Art").AddComponent<SVGRenderer>().vectorGraphics = SVGAsset.CreatePlaceholder("dirtbrush", 0.6f, 1.2f);
            brush.Set("dirtEffect", Effect(brush.gameObject, "Dust", TownEditor.Sorting(brush)));
            return brush;
        }

        /// <summary>The looks of the temple lotus flower (0.8 x 0.8, 0.8 x 1.2) and of its leaf (1.6 x 0.6, 2 x 0.8).</summary>
        public static readonly Vector2[] LotusSizes = { new Vector2(0.8f, 0.8f), new Vector2(0.8f, 1.2f) };
        public static readonly Vector2[] LotusLeafSizes = { new Vector2(1.6f, 0.6f), new Vector2(2f, 0.8f) };

        /// <summary>
        /// A temple lotus part: its renderer and drag collider (fitted to the look chosen by index, standing on
        /// its pivot), and its looks.
        /// </summary>
        private static T LotusPart<T>(string name, Vector2[] sizes, int index) where T : HolidayDesertTempleLotus
        {
            T lotus = Item<T>(name, sizes[index]);
            List<SVGAsset> looks = new List<SVGAsset>();
            for (int i = 0; i < sizes.Length; i++)
                looks.Add(SVGAsset.CreatePlaceholder(name.ToLowerInvariant() + i, sizes[i].x, sizes[i].y));
            lotus.Set("svgRender", lotus.gameObject.Child("Art").AddComponent<SVGRenderer>())
                .Set("dragCollider", lotus.GetComponent<BoxCollider2D>()).Set("svgList", looks).Set("index", index);
            return lotus;
        }

        /// <summary>The editor's check of a lotus part (OnValidate): fits its look and collider to its index.</summary>
        private static void Validate(HolidayDesertTempleLotus lotus)
        {
            typeof(HolidayDesertTempleLotus).GetMethod("OnValidate", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).Invoke(lotus, null);
        }

        /// <summary>The temple lotus flower (look 0).</summary>
        public static HolidayDesertTempleLotus Lotus()
        {
            HolidayDesertTempleLotus lotus = LotusPart<HolidayDesertTempleLotus>("Lotus", LotusSizes, 0);
            Validate(lotus);
            return lotus;
        }

        /// <summary>
        /// The temple lotus leaf (look 0): a slot on it (its attach point at 30% of the leaf's height) that takes
        /// items, and of the animals only children.
        /// </summary>
        public static HolidayDesertTempleLotusLeaf LotusLeaf()
        {
            HolidayDesertTempleLotusLeaf leaf = LotusPart<HolidayDesertTempleLotusLeaf>("LotusLeaf", LotusLeafSizes, 0);
            HolidayDesertTempleLotusLeftSlot slot = Area<HolidayDesertTempleLotusLeftSlot>(leaf.gameObject, "LeafSlot", new Vector2(0f, 0.6f), new Vector2(1.4f, 1f));
            GameObject point = leaf.gameObject.Child("SlotPoint");
            slot.Set("slotAttachPoint", point.transform);
            leaf.Set("slotAttachPoint", point.transform).Set("ownedAreas", new List<ActionArea> { slot });
            Validate(leaf);
            return leaf;
        }

        /// <summary>The gold cup: a drinkable with its liquid renderer, empty.</summary>
        public static HolidayDesertGoldCup GoldCup()
        {
            HolidayDesertGoldCup cup = Item<HolidayDesertGoldCup>("GoldCup", new Vector2(0.6f, 0.6f));
            cup.Set("liquidSVG", cup.gameObject.Child("Liquid").AddComponent<SVGRenderer>()).Set("isEmpty", true);
            return cup;
        }

        #endregion

        #region Beach

        /// <summary>Coconut milk's colour.</summary>
        public static readonly Color CoconutMilk = new Color(0.95f, 0.93f, 0.85f, 1f);

        /// <summary>The coconut: closed shell (Packed), open halves with the milk (Unpacked), empty until opened.</summary>
        public static BeachCoconutItem Coconut()
        {
            BeachCoconutItem coconut = Item<BeachCoconutItem>("Coconut", new Vector2(1f, 1f));
            GameObject packed = coconut.gameObject.Child("Packed");
            packed.Child("Shell").AddComponent<SVGRenderer>().vectorGraphics = SVGAsset.CreatePlaceholder("coconut");
            GameObject unpacked = coconut.gameObject.Child("Unpacked");
            unpacked.Child("Halves").AddComponent<SVGRenderer>().vectorGraphics = SVGAsset.CreatePlaceholder("coconut-open");
            SVGRenderer liquid = unpacked.Child("Milk").AddComponent<SVGRenderer>();
            unpacked.SetActive(false);
            coconut.Set("packedObj", packed).Set("unpackedObj", unpacked)
                .Set("liquidSVG", liquid).Set("liquidColor", CoconutMilk).Set("isEmpty", true);
            return coconut;
        }

        /// <summary>The drift-bottle map: its unfold animation, a sparkle, open and close sounds.</summary>
        public static BeachDriftBottleMap DriftBottleMap()
        {
            BeachDriftBottleMap map = Item<BeachDriftBottleMap>("TreasureMap", new Vector2(1f, 1.2f));
            StreetSVGAnimator unfold = Animation(map.gameObject, "MapUnfold", 6);
            EffectController sparkle = Effect(map.gameObject, "MapSparkle", TownEditor.Sorting(map));
            map.Set("mapAnimation", unfold).Set("effect", sparkle)
                .Set("openSoundName", "Beach_Map_Open").Set("closeSoundName", "Beach_Map_Close");
            return map;
        }

        /// <summary>
        /// The drift bottle: a draggable bottle whose slot (the bottle's inside, its attach point at the middle)
        /// takes a folded map at its own size and shrinks anything else put in to 0.45.
        /// </summary>
        public static ItemDraggable DriftBottle()
        {
            ItemDraggable bottle = Item<ItemDraggable>("DriftBottle", new Vector2(0.6f, 1f));
            bottle.gameObject.Child("Art").AddComponent<SVGRenderer>().vectorGraphics = SVGAsset.CreatePlaceholder("driftbottle", 0.6f, 1f);
            BeachDriftBottleAreaSlot inside = Area<BeachDriftBottleAreaSlot>(bottle.gameObject, "Inside", Vector2.zero, new Vector2(0.6f, 1f));
            bottle.Set("ownedAreas", new List<ActionArea> { inside });
            return bottle;
        }

        /// <summary>The megaphone's own sound, a one second clip.</summary>
        public static SoundInfo MegaphoneSound()
        {
            SoundInfo shout = ScriptableObject.CreateInstance<SoundInfo>();
            shout.name = "Beach_Megaphone";
            shout.clip = AudioClip.Create("Beach_Megaphone", 44100, 1, 44100, false);
            return shout;
        }

        /// <summary>The megaphone: its sound waves effect and its own sound.</summary>
        public static BeachMegaphoneItem Megaphone(SoundInfo shout)
        {
            BeachMegaphoneItem megaphone = Item<BeachMegaphoneItem>("Megaphone", new Vector2(1f, 0.8f));
            EffectController waves = Effect(megaphone.gameObject, "Waves", TownEditor.Sorting(megaphone));
            megaphone.Set("effect", waves).Set("customSounds", new List<SoundInfo> { shout });
            return megaphone;
        }

        /// <summary>The beach shovel, a plain toy to carry about.</summary>
        public static BeachShovelItem Shovel()
        {
            BeachShovelItem shovel = Item<BeachShovelItem>("BeachShovel", new Vector2(0.6f, 1.2f));
            shovel.gameObject.Child("Art").AddComponent<SVGRenderer>().vectorGraphics = SVGAsset.CreatePlaceholder("shovel", 0.6f, 1.2f);
            return shovel;
        }

        /// <summary>The bucket's sounds as its inspector names them: scooping sand in, pouring it out (no files are bundled).</summary>
        public const string BucketScoopSound = "Beach_Bucket_Scoop";
        public const string BucketCastleSound = "Beach_Bucket_Castle";

        /// <summary>
        /// The sand bucket (1 x 1): its model (tilted to pour), the sand shown when full, a sand spray, its sounds,
        /// and the sand at its mouth, a tap box (1 x 0.4, sorted with the bucket) wired in the inspector to
        /// SetBucketState(true): a tap scoops the bucket full. The lower part drags the bucket.
        /// </summary>
        public static BeachSandBucketItem SandBucket()
        {
            BeachSandBucketItem bucket = Item<BeachSandBucketItem>("SandBucket", new Vector2(1f, 1f));
            GameObject model = bucket.gameObject.Child("Model");
            model.AddComponent<SVGRenderer>().vectorGraphics = SVGAsset.CreatePlaceholder("bucket");
            SVGRenderer sand = model.Child("Sand", new Vector3(0f, 0.35f, 0f)).AddComponent<SVGRenderer>();
            sand.vectorGraphics = SVGAsset.CreatePlaceholder("bucket-sand", 0.9f, 0.3f);
            EffectController spray = Effect(model, "SandSpray", TownEditor.Sorting(bucket));
            ObjectTappable mouth = CorePurposes.Tappable<ObjectTappable>(bucket.gameObject.Child("SandTap", new Vector3(0f, 0.3f, 0f)), new Vector2(1f, 0.4f));
            mouth.Set("sortingMode", System.Enum.ToObject(typeof(ObjectTappable).GetNestedType("ObjectTappableSortingMode", System.Reflection.BindingFlags.NonPublic), 1))
                .Set("sortedRendererControllerType", ObjectTappable.SortedRendererControllerType.External)
                .Set("sortedRendererController", TownEditor.Sorting(bucket)).Set("orderOffset", 1);
            mouth.GetComponent<DPRaycastReceiver>().RaycastMode = DPRaycastMode.Raycast2DSorted;
            UnityEventTools.AddBoolPersistentListener((DPRaycastHitEvent)mouth.Get("TouchAndReleaseAction"), bucket.SetBucketState, true);
            bucket.Set("sandSVG", sand).Set("model", model.transform).Set("particle", spray)
                .Set("scoopSoundName", BucketScoopSound).Set("castleSoundName", BucketCastleSound)
                .Set("initializeableComponents", new List<Component> { mouth });
            return bucket;
        }

        /// <summary>The pearls, a plain item to carry about.</summary>
        public static BeachPearlsItem Pearls()
        {
            BeachPearlsItem pearls = Item<BeachPearlsItem>("Pearls", new Vector2(0.8f, 0.5f));
            pearls.gameObject.Child("Art").AddComponent<SVGRenderer>().vectorGraphics = SVGAsset.CreatePlaceholder("pearls", 0.8f, 0.5f);
            return pearls;
        }

        /// <summary>
        /// The conch: its shell and its sea layer; over a sea water area the layer turns 40% opaque.
        /// </summary>
        public static BeachConchItem Conch()
        {
            BeachConchItem conch = Item<BeachConchItem>("Conch", new Vector2(0.8f, 0.6f));
            conch.gameObject.Child("Shell").AddComponent<SVGRenderer>().vectorGraphics = SVGAsset.CreatePlaceholder("conch", 0.8f, 0.6f);
            GameObject sea = conch.gameObject.Child("Sea");
            SVGRenderer seaArt = sea.AddComponent<SVGRenderer>();
            seaArt.vectorGraphics = SVGAsset.CreatePlaceholder("conch-sea", 0.8f, 0.6f);
            conch.Set("seaSVG", seaArt);
            return conch;
        }

        /// <summary>Where the beach's sea water area lies (world) and its size: items dropped there rest in the water.</summary>
        public static readonly Vector3 SeaWaterPosition = new Vector3(4.3f, 0.6f, 0f);
        public static readonly Vector2 SeaWaterSize = new Vector2(1.4f, 1f);

        /// <summary>The beach's sea water area (an attach area named as the conch looks for it).</summary>
        public static ActionAreaAttach SeaWater(GameObject parent)
        {
            GameObject water = parent.Child("SeaWaterArea");
            water.layer = LayerMask.NameToLayer("Area");
            water.transform.position = SeaWaterPosition;
            water.AddComponent<BoxCollider2D>().size = SeaWaterSize;
            return Editor(water.AddComponent<ActionAreaAttach>());
        }

        /// <summary>Where the beach's sightseeing plane waits (world) and where it flies to with a passenger.</summary>
        public static readonly Vector3 PlanePosition = new Vector3(-4.3f, -0.3f, 0f);
        public static readonly Vector3 PlaneFlyPosition = new Vector3(-4.3f, 1.8f, 0f);

        /// <summary>Static id the editor gave the beach's plane.</summary>
        public const string PlaneId = "S-FLYPLANE";

        /// <summary>
        /// The beach's sightseeing plane (a scene object): the plane itself (4 x 2.2, wings and all; its drag
        /// collider off until it flies) with a seat for one animal (1.6 x 1.2 above the hull, no shake: the plane
        /// has its own flight), its stop point and its flying point. A seated animal flies it up (half size, bobbing)
        /// and it can then be dragged about; it comes back when the animal leaves.
        /// </summary>
        public static BeachFlyPlane FlyPlane(GameObject parent, Vector3 position, Vector3 flyPosition)
        {
            GameObject root = parent.Child("FlyPlane");
            GameObject stop = root.Child("StopAttachPosition");
            stop.transform.position = position;
            GameObject fly = root.Child("FlyAttachPosition");
            fly.transform.position = flyPosition;
            GameObject planeObject = root.Child("Plane");
            planeObject.transform.position = position;
            planeObject.AddComponent<BoxCollider2D>().size = new Vector2(4f, 2.2f);
            planeObject.AddComponent<DPRaycastReceiver>();
            planeObject.AddComponent<DPDrag2D>();
            // A drag on the plane moves the plane, not the camera.
            planeObject.AddComponent<CameraDragBlocker>();
            planeObject.AddComponent<SVGRenderer>().vectorGraphics = SVGAsset.CreatePlaceholder("plane", 4f, 2.2f);

            GameObject seatObject = planeObject.Child("Seat", new Vector3(0f, 0.4f, 0f));
            seatObject.layer = LayerMask.NameToLayer("Area");
            seatObject.AddComponent<BoxCollider2D>().size = new Vector2(1.6f, 1.2f);
            GameObject adult = seatObject.Child("AdultPoint", new Vector3(0f, -0.2f, 0f));
            GameObject child = seatObject.Child("ChildPoint", new Vector3(0f, 0f, 0f));
            DRATEREX.Town.Street.StreetStreet1CarAttachArea seat = TownEditor.Serialize(seatObject.AddComponent<DRATEREX.Town.Street.StreetStreet1CarAttachArea>());
            seat.Set("playShakeAnimation", false).Set("slotAttachPoint", adult.transform).Set("attachPointAdult", adult.transform)
                .Set("attachPointChild", child.transform).Set("dragColliders", new Collider2D[0]);
            CorePurposes.AcceptTypes(seat, typeof(Animal));

            BeachFlyPlane plane = TownEditor.Serialize(root.AddComponent<BeachFlyPlane>());
            plane.Set("staticDataID", PlaneId).Set("animalAttachArea", seat).Set("originalPosition", stop.transform)
                .Set("flyPosition", fly.transform).Set("thePlane", planeObject.transform)
                .Set("ownedAreas", new List<ActionArea> { seat });
            return plane;
        }

        /// <summary>The sand castle, a plain toy to carry about.</summary>
        public static BeachSandCastlesItem SandCastle()
        {
            BeachSandCastlesItem castle = Item<BeachSandCastlesItem>("SandCastle", new Vector2(1.2f, 1f));
            castle.gameObject.Child("Art").AddComponent<SVGRenderer>().vectorGraphics = SVGAsset.CreatePlaceholder("sandcastle", 1.2f, 1f);
            return castle;
        }

        /// <summary>The volleyball's script (an internal class of the Holiday code, so added by its type).</summary>
        public static readonly System.Type VolleyballType = typeof(ItemDraggable).Assembly.GetType("DRATEREX.Town.Holiday.BeachVolleyball");

        /// <summary>
        /// The volleyball: a ball that sounds (Beach_Volleyball) when it settles in an attach area it was dropped
        /// in, such as the floor.
        /// </summary>
        public static ItemDraggable Volleyball()
        {
            GameObject go = new GameObject("Volleyball");
            go.AddComponent<BoxCollider2D>().size = new Vector2(0.8f, 0.8f);
            go.AddComponent<DPRaycastReceiver>().Set("raycastMode", DPRaycastMode.Raycast2DSorted);
            go.AddComponent<DPDrag2D>();
            SortedRendererController sorting = Editor(go.AddComponent<SortedRendererController>());
            ItemDraggable ball = Editor((ItemDraggable)go.AddComponent(VolleyballType));
            ball.Set("sortedRendererController", sorting);
            go.Child("Art").AddComponent<SVGRenderer>().vectorGraphics = SVGAsset.CreatePlaceholder("volleyball", 0.8f, 0.8f);
            return ball;
        }

        /// <summary>Where the beach's surfboard (a scene object) lies (world).</summary>
        public static readonly Vector3 SurfboardPosition = new Vector3(-0.25f, -4.2f, 0f);

        /// <summary>The looping sound the surfboard's inspector names (no sound file is bundled).</summary>
        public const string SurfboardSound = "Beach_SurfBoard";

        /// <summary>The surfboard: while it is dragged its two spray effects play and its looping sound sounds.</summary>
        public static BeachSurfboard Surfboard(string soundName)
        {
            BeachSurfboard board = Item<BeachSurfboard>("SurfBoard", new Vector2(2f, 0.5f));
            board.gameObject.Child("Art").AddComponent<SVGRenderer>().vectorGraphics = SVGAsset.CreatePlaceholder("surfboard", 2f, 0.5f);
            SortedRendererController sorting = TownEditor.Sorting(board);
            EffectController left = Effect(board.gameObject, "SprayLeft", sorting);
            left.transform.localPosition = new Vector3(-0.8f, 0f, 0f);
            EffectController right = Effect(board.gameObject, "SprayRight", sorting);
            right.transform.localPosition = new Vector3(0.8f, 0f, 0f);
            board.Set("boardEffect", new[] { left, right }).Set("boardSoundName", soundName);
            return board;
        }

        /// <summary>The boat's dip sound when an animal settles in it.</summary>
        public const string BoatSound = "SwimmingPool_SwimmingRing";

        /// <summary>
        /// The beach's boat (2.4 x 1), an item that stays where it is dropped, under a parent: its seat above the
        /// hull (2 x 1.5) takes animals at two points; the boat can be touched (dragged) only once someone sits in
        /// it, and dips when an animal settles.
        /// </summary>
        public static BeachOnSeaItem Boat(GameObject parent)
        {
            BeachOnSeaItem boat = Item<BeachOnSeaItem>("Boat", new Vector2(2.4f, 1f));
            boat.gameObject.transform.SetParent(parent.transform, false);
            boat.gameObject.Child("Hull").AddComponent<SVGRenderer>().vectorGraphics = SVGAsset.CreatePlaceholder("boat", 2.4f, 1f);
            HolidayBeachBoatAttachArea seat = Area<HolidayBeachBoatAttachArea>(boat.gameObject, "Seat", new Vector2(0f, 0.5f), new Vector2(2f, 1.5f));
            GameObject front = seat.gameObject.Child("SeatPoint1", new Vector3(0.5f, -0.3f, 0f));
            GameObject back = seat.gameObject.Child("SeatPoint2", new Vector3(-0.5f, -0.3f, 0f));
            TownEditor.Serialize(seat);
            seat.Set("slotAttachPoint", front.transform).Set("attachPoint1", front.transform).Set("attachPoint2", back.transform)
                .Set("dragColliders", new Collider2D[] { boat.GetComponent<BoxCollider2D>() }).Set("drag", boat.GetComponent<DPDrag2D>());
            CorePurposes.AcceptTypes(seat, typeof(Animal));
            boat.Set("ownedAreas", new List<ActionArea> { seat });
            ListRenderers(boat);
            return boat;
        }

        #endregion

        #region Mountain

        /// <summary>The snowman's body: a head slot on top, a scarf slot at the neck, a puff of snow.</summary>
        public static ItemHolidayMountainSnowManBody SnowmanBody()
        {
            ItemHolidayMountainSnowManBody body = Item<ItemHolidayMountainSnowManBody>("SnowmanBody", new Vector2(2f, 2f));
            ActionAreaAttachSlot headSlot = Area<ActionAreaAttachSlot>(body.gameObject, "HeadSlot", new Vector2(0f, 2f), new Vector2(1.5f, 1.5f));
            ActionAreaAttachSlot scarfSlot = Area<ActionAreaAttachSlot>(body.gameObject, "ScarfSlot", new Vector2(0f, 1f), new Vector2(1.5f, 1.5f));
            EffectController puff = Effect(body.gameObject, "Puff", TownEditor.Sorting(body));
            body.Set("headSlot", headSlot).Set("scarfSlot", scarfSlot).Set("effect", puff)
                .Set("ownedAreas", new List<ActionArea> { headSlot, scarfSlot });
            return body;
        }

        /// <summary>The scarf: hanging loose or worn.</summary>
        public static ItemHolidayMountainSnowManScarf SnowmanScarf(SVGAsset normal, SVGAsset worn)
        {
            ItemHolidayMountainSnowManScarf scarf = Item<ItemHolidayMountainSnowManScarf>("SnowmanScarf", new Vector2(1f, 0.5f));
            scarf.Set("render", scarf.gameObject.Child("Scarf").AddComponent<SVGRenderer>())
                .Set("svgNormal", normal).Set("svgWeared", worn);
            return scarf;
        }

        /// <summary>The ice rink, an area items glide on.</summary>
        public static HolidayMountainSkateArea HockeyRink(GameObject parent)
        {
            GameObject rinkObject = parent.Child("HockeyRink");
            rinkObject.layer = LayerMask.NameToLayer("Area");
            rinkObject.transform.position = new Vector3(0f, -1f, 0f);
            rinkObject.AddComponent<BoxCollider2D>().size = new Vector2(12f, 4f);
            return Editor(rinkObject.AddComponent<HolidayMountainSkateArea>());
        }

        /// <summary>The puck: two looks, and an area around it that a swung stick enters.</summary>
        public static ItemHolidayMountainIceHockey Puck()
        {
            ItemHolidayMountainIceHockey puck = Item<ItemHolidayMountainIceHockey>("Puck", new Vector2(0.6f, 0.4f));
            puck.Set("svgRender", puck.gameObject.Child("Graphic").AddComponent<SVGRenderer>()).Set("svgList", Art("puck", 2, 0.6f, 0.4f));
            IceHockeyStickCheckArea checkArea = Area<IceHockeyStickCheckArea>(puck.gameObject, "StickCheck", Vector2.zero, new Vector2(1f, 1f));
            checkArea.Set("parent", puck);
            puck.Set("ownedAreas", new List<ActionArea> { checkArea });
            return puck;
        }

        public static ItemHolidayMountainIceHockeyStick HockeyStick()
        {
            return Item<ItemHolidayMountainIceHockeyStick>("HockeyStick", new Vector2(0.5f, 1.5f));
        }

        /// <summary>
        /// The ski's seat: a slot (above the ski) that takes animals only; a seated animal makes the ski huge.
        /// </summary>
        private static T SkiSeat<T>(ItemDraggable ski) where T : HolidayMountainSkiingSlot
        {
            T seat = Area<T>(ski.gameObject, "Seat", new Vector2(0f, 0.5f), new Vector2(2f, 1.5f));
            CorePurposes.AcceptSizes(seat, ItemDraggableSize.Animal);
            ski.Set("slot", seat).Set("originalSize", ItemDraggableSize.ItemBig).Set("size", ItemDraggableSize.ItemBig)
                .Set("ownedAreas", new List<ActionArea> { seat });
            return seat;
        }

        /// <summary>The rectangle ski: two looks (index 0 shown) and a seat an animal sits on.</summary>
        public static ItemHolidayMountainRectangleSki RectangleSki()
        {
            return Ski<ItemHolidayMountainRectangleSki>("RectangleSki", "ski", new Vector2(2.4f, 0.5f));
        }

        /// <summary>The circle ski (a round sled, 1.2 x 0.6): two looks (index 0 shown) and a seat an animal sits on.</summary>
        public static ItemHolidayMountainCircleSki CircleSki()
        {
            return Ski<ItemHolidayMountainCircleSki>("CircleSki", "circleski", new Vector2(1.2f, 0.6f));
        }

        /// <summary>A ski of the size given: two looks named after its art (index 0 shown) and a seat an animal sits on.</summary>
        private static T Ski<T>(string name, string artName, Vector2 size) where T : ItemDraggable
        {
            T ski = Item<T>(name, size);
            SVGRenderer art = ski.gameObject.Child("Graphic").AddComponent<SVGRenderer>();
            List<SVGAsset> looks = Art(artName, 2, size.x, size.y);
            art.vectorGraphics = looks[0];
            ski.Set("svgRender", art).Set("svgList", looks).Set("svgIndex", 0);
            SkiSeat<HolidayMountainSkiingSlot>(ski);
            return ski;
        }

        /// <summary>Where the mountain's ski rack stands (world) and the size of its slot.</summary>
        public static readonly Vector3 SkiRackPosition = new Vector3(1.2f, -0.5f, 0f);
        public static readonly Vector2 SkiRackSize = new Vector2(1.2f, 0.8f);

        /// <summary>
        /// The ski rack, a skiing slot (a ski with a rider is turned away): a circle ski hangs at its own point (0.3
        /// right of the middle), anything else at the slot's point (0.3 left); a ski in it takes no rider.
        /// </summary>
        public static CircleSkiSlotArea SkiRack(GameObject parent)
        {
            CircleSkiSlotArea rack = Area<CircleSkiSlotArea>(parent, "SkiRack", Vector2.zero, SkiRackSize);
            rack.transform.position = SkiRackPosition;
            GameObject point = rack.gameObject.Child("SlotPoint", new Vector3(-0.3f, 0f, 0f));
            GameObject circlePoint = rack.gameObject.Child("CircleSkiPoint", new Vector3(0.3f, 0f, 0f));
            rack.Set("slotAttachPoint", point.transform).Set("circleSkiAttachPoint", circlePoint.transform);
            return rack;
        }

        /// <summary>The snowmobile's sounds: its drag loop, its idle loop after a drag, an animal getting off.</summary>
        public static readonly string[] SnowmobileSounds = { "Mountains_Snowmobile_Drive", "Mountains_Snowmobile_Idle", "Mountains_Snowmobile_Out" };

        /// <summary>
        /// The snowmobile: back and front layers (two looks each), a seat between them an animal sits on, and its
        /// sounds.
        /// </summary>
        public static ItemHolidayMountainSnowmobile Snowmobile()
        {
            ItemHolidayMountainSnowmobile snowmobile = Item<ItemHolidayMountainSnowmobile>("Snowmobile", new Vector2(2.4f, 1f));
            SVGRenderer back = snowmobile.gameObject.Child("Back").AddComponent<SVGRenderer>();
            SkiSeat<SnowmobileSlot>(snowmobile);
            SVGRenderer front = snowmobile.gameObject.Child("Front").AddComponent<SVGRenderer>();
            List<SVGAsset> backLooks = Art("snowmobile-back", 2, 2.4f, 1f);
            List<SVGAsset> frontLooks = Art("snowmobile-front", 2, 2.4f, 1f);
            back.vectorGraphics = backLooks[0];
            front.vectorGraphics = frontLooks[0];
            SoundInfo[] sounds = new SoundInfo[SnowmobileSounds.Length];
            for (int i = 0; i < sounds.Length; i++)
            {
                sounds[i] = ScriptableObject.CreateInstance<SoundInfo>();
                sounds[i].name = SnowmobileSounds[i];
                sounds[i].clip = AudioClip.Create(SnowmobileSounds[i], 44100, 1, 44100, false);
            }
            snowmobile.Set("backSvgRender", back).Set("frontSvgRender", front).Set("backSvgList", backLooks).Set("frontSvgList", frontLooks)
                .Set("svgIndex", 0).Set("dragStartSound", sounds[0]).Set("dragEndSound", sounds[1]).Set("dragAnimalOutSound", sounds[2]);
            return snowmobile;
        }

        /// <summary>
        /// The frozen cube in its ice block: a slot that freezes what is dropped in, its idle and break
        /// animations and the touch area shown while something is frozen.
        /// </summary>
        public static HolidayMountainFrozenCube FrozenCube(GameObject parent)
        {
            GameObject block = parent == null ? new GameObject("IceBlock") : parent.Child("IceBlock");
            block.transform.position = new Vector3(-2f, -1f, 0f);
            GameObject cubeObject = block.Child("FrozenCube");
            cubeObject.layer = LayerMask.NameToLayer("Area");
            cubeObject.AddComponent<BoxCollider2D>().size = new Vector2(2f, 2f);
            HolidayMountainFrozenCube cube = Editor(cubeObject.AddComponent<HolidayMountainFrozenCube>());
            StreetSVGAnimator idle = Animation(cubeObject, "Ice", 3, 2f, 2f);
            idle.gameObject.SetActive(false);
            StreetSVGAnimator breaking = Animation(cubeObject, "IceBreak", 8, 2f, 2f);
            GameObject touchArea = cubeObject.Child("TouchArea");
            touchArea.SetActive(false);
            cube.Set("idleAnimation", idle).Set("breakAnimation", breaking).Set("TouchArea", touchArea);
            return cube;
        }

        #endregion

        #region Forest and wild animals

        /// <summary>
        /// Frames of the penguin's active animation (the others have three): it holds still at frame 32 while its
        /// bubble swells and shrinks twice, then goes on.
        /// </summary>
        public const int PenguinActiveFrames = 40;

        /// <summary>
        /// Registers the WildAnimalManager asset under its Resources path: per kind two idle frames (played once)
        /// and three active frames (the penguin forty; looped twice), art named Kind-idle0, Kind-active0...
        /// </summary>
        public static WildAnimalManager RegisterWildAnimals(params WildAnimalTypes[] types)
        {
            // The manager asset of an earlier world is forgotten, as a fresh start would.
            typeof(WildAnimalManager).GetField("instance", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).SetValue(null, null);
            WildAnimalManager manager = ScriptableObject.CreateInstance<WildAnimalManager>();
            List<WildAnimalManager.WildAnimalData> list = new List<WildAnimalManager.WildAnimalData>();
            foreach (WildAnimalTypes type in types)
            {
                list.Add(new WildAnimalManager.WildAnimalData
                {
                    type = type,
                    idleAnimations = new List<WildAnimalManager.WildAnimalAnimationData>
                    {
                        new WildAnimalManager.WildAnimalAnimationData { SVGList = Art(type + "-idle", 2), loopTimes = 1 }
                    },
                    activeAnimations = new List<WildAnimalManager.WildAnimalAnimationData>
                    {
                        new WildAnimalManager.WildAnimalAnimationData { SVGList = Art(type + "-active", type == WildAnimalTypes.Penguin ? PenguinActiveFrames : 3, 1.5f, 1f), loopTimes = 2 }
                    },
                    treatPosition = new Vector3(0f, 0.5f, 0f)
                });
            }
            manager.Set("listWildAnimalData", list);
            Resources.Register("Managers/WildAnimalManager", manager);
            return manager;
        }

        /// <summary>
        /// A wild animal: its visual with the frame animator on it, catch collider, treat point, kind. (Its art is
        /// picked by its own OnValidate, or when its save data is applied.)
        /// </summary>
        public static ItemWildAnimal WildAnimal(string name, WildAnimalTypes type)
        {
            return WildAnimal<ItemWildAnimal>(name, type);
        }

        /// <summary>The mountain's penguin: a wild animal with its bubble (a frame animation above its head).</summary>
        public static ItemHolidayMountainPenguin Penguin()
        {
            ItemHolidayMountainPenguin penguin = WildAnimal<ItemHolidayMountainPenguin>("Penguin", WildAnimalTypes.Penguin);
            StreetSVGAnimator bubble = Animation(penguin.gameObject, "Bubble", 4, 0.5f, 0.5f);
            bubble.transform.localPosition = new Vector3(0.3f, 0.7f, 0f);
            return penguin.Set("bubbleAnimation", bubble);
        }

        private static T WildAnimal<T>(string name, WildAnimalTypes type) where T : ItemWildAnimal
        {
            T animal = Item<T>(name, Vector2.one);
            GameObject visual = animal.gameObject.Child("Visual");
            SVGRenderer renderer = visual.AddComponent<SVGRenderer>();
            StreetSVGAnimator animator = Editor(visual.AddComponent<StreetSVGAnimator>());
            animator.playOnAwake = false;
            animator.Set("frames", new[] { SVGAsset.CreatePlaceholder("unset") });
            animal.Set("wildAnimalType", type)
                .Set("visual", renderer)
                .Set("svgAnimation", animator)
                .Set("treatPoint", animal.gameObject.Child("Treat").transform);
            // Its catch checking area (sized as the animal's own box): a butterfly net hovering it catches it.
            WildAnimalCatchCheckingArea catching = Area<WildAnimalCatchCheckingArea>(animal.gameObject, "Catch", Vector2.zero, Vector2.one);
            catching.Set("wildAnimal", animal);
            animal.Set("catchingCheckCollider", catching.GetComponent<BoxCollider2D>())
                .Set("ownedAreas", new List<ActionArea> { catching });
            return animal;
        }

        /// <summary>
        /// The butterfly net: its catch point at the net's ring (up and right of the handle) and the net's bag, an
        /// area the caught animals go in (three at most).
        /// </summary>
        public static ItemHolidayButterflyNet ButterflyNet()
        {
            ItemHolidayButterflyNet net = Item<ItemHolidayButterflyNet>("ButterflyNet", new Vector2(0.6f, 2f));
            net.gameObject.Child("Art").AddComponent<SVGRenderer>().vectorGraphics = SVGAsset.CreatePlaceholder("butterflynet", 0.6f, 2f);
            GameObject catchPoint = net.gameObject.Child("CatchPoint");
            catchPoint.transform.localPosition = new Vector3(0.3f, 0.6f, 0f);
            HolidayButterflyArea bag = Area<HolidayButterflyArea>(net.gameObject, "Bag", new Vector2(0.3f, 0.6f), new Vector2(0.6f, 0.6f));
            net.Set("catchPoint", catchPoint.transform).Set("catchArea", bag)
                .Set("ownedAreas", new List<ActionArea> { bag });
            return net;
        }

        /// <summary>Where the forest's flower (a slot one wild animal rests in) and branch stand (world).</summary>
        public static readonly Vector3 WildAnimalFlowerPosition = new Vector3(-1f, 1.5f, 0f);
        public static readonly Vector2 WildAnimalFlowerSize = new Vector2(1.2f, 1.2f);
        public static readonly Vector3 WildAnimalBranchPosition = new Vector3(2.5f, 1.5f, 0f);
        public static readonly Vector2 WildAnimalBranchSize = new Vector2(3f, 0.6f);

        /// <summary>
        /// The forest's flower: a slot that takes only an unwrapped wild animal, which rests on its top (its attach
        /// point 0.4 up from the middle).
        /// </summary>
        public static ActionAreaSlotForWildAnimal WildAnimalFlower(GameObject parent)
        {
            ActionAreaSlotForWildAnimal flower = Area<ActionAreaSlotForWildAnimal>(parent, "WildAnimalFlower", Vector2.zero, WildAnimalFlowerSize);
            flower.transform.position = WildAnimalFlowerPosition;
            flower.gameObject.Child("FlowerArt").AddComponent<SVGRenderer>().vectorGraphics = SVGAsset.CreatePlaceholder("flower", 1.2f, 1.2f);
            GameObject point = flower.gameObject.Child("Top");
            point.transform.localPosition = new Vector3(0f, 0.4f, 0f);
            return flower.Set("slotAttachPoint", point.transform);
        }

        /// <summary>The forest's branch: an attach area that takes only unwrapped wild animals, anywhere along it.</summary>
        public static ActionAreaForWildAnimal WildAnimalBranch(GameObject parent)
        {
            ActionAreaForWildAnimal branch = Area<ActionAreaForWildAnimal>(parent, "WildAnimalBranch", Vector2.zero, WildAnimalBranchSize);
            branch.transform.position = WildAnimalBranchPosition;
            branch.gameObject.Child("BranchArt").AddComponent<SVGRenderer>().vectorGraphics = SVGAsset.CreatePlaceholder("branch", 3f, 0.6f);
            return branch;
        }

        /// <summary>The forest pot's water colour before any food tints it.</summary>
        public static readonly Color PotWater = new Color(0.6f, 0.8f, 1f, 1f);

        /// <summary>
        /// The forest pot (1.6 x 1.2) on its camp stove: the water, two bubble animations (played once each time
        /// they restart), the cooking area inside that takes food, and the stove's knob beside it (0.5 x 0.5),
        /// a tap box wired in the inspector to the pot's Toggle(true): a tap lights the stove and the water
        /// bubbles; lifting the pot off its place puts it out.
        /// </summary>
        public static ItemHolidayForestPot ForestPot()
        {
            ItemHolidayForestPot pot = Item<ItemHolidayForestPot>("ForestPot", new Vector2(1.6f, 1.2f));
            pot.gameObject.Child("Body").AddComponent<SVGRenderer>().vectorGraphics = SVGAsset.CreatePlaceholder("forestpot", 1.6f, 1.2f);
            SVGRenderer water = pot.gameObject.Child("Water", new Vector3(0f, 0.4f, 0f)).AddComponent<SVGRenderer>();
            water.vectorGraphics = SVGAsset.CreatePlaceholder("forestpot-water", 1.4f, 0.3f);
            List<StreetSVGAnimator> bubbles = new List<StreetSVGAnimator>();
            for (int i = 0; i < 2; i++)
            {
                StreetSVGAnimator bubble = Animation(pot.gameObject, "Bubble" + i, 4, 0.4f, 0.4f);
                bubble.transform.localPosition = new Vector3(-0.3f + 0.6f * i, 0.5f, 0f);
                bubble.loops = 1;
                bubbles.Add(bubble);
            }
            ActionAreaAttach cookArea = Area<ActionAreaAttach>(pot.gameObject, "CookArea", new Vector2(0f, 0.4f), new Vector2(1.4f, 0.6f));
            CorePurposes.AcceptTypes(cookArea, typeof(ItemConsumable));
            ObjectTappable knob = CorePurposes.Tappable<ObjectTappable>(pot.gameObject.Child("StoveKnob", new Vector3(-1.1f, 0f, 0f)), new Vector2(0.5f, 0.5f));
            // The knob sorts with the pot (its controller, one order above), so it takes the touch over the floor.
            knob.Set("sortingMode", System.Enum.ToObject(typeof(ObjectTappable).GetNestedType("ObjectTappableSortingMode", System.Reflection.BindingFlags.NonPublic), 1))
                .Set("sortedRendererControllerType", ObjectTappable.SortedRendererControllerType.External)
                .Set("sortedRendererController", TownEditor.Sorting(pot)).Set("orderOffset", 1);
            knob.GetComponent<DPRaycastReceiver>().RaycastMode = DPRaycastMode.Raycast2DSorted;
            UnityEventTools.AddBoolPersistentListener((DPRaycastHitEvent)knob.Get("TouchAndReleaseAction"), pot.Toggle, true);
            pot.Set("cookArea", cookArea).Set("waterSVGs", new List<SVGRenderer> { water }).Set("cookingAnimations", bubbles)
                .Set("defaultColor", PotWater).Set("ownedAreas", new List<ActionArea> { cookArea })
                .Set("initializeableComponents", new List<Component> { knob });
            return pot;
        }

        /// <summary>The fire extinguisher: idle and spraying looks and the foam effect.</summary>
        public static ItemHolidayForestExtinguisher Extinguisher()
        {
            ItemHolidayForestExtinguisher extinguisher = Item<ItemHolidayForestExtinguisher>("Extinguisher", new Vector2(0.6f, 1.2f));
            GameObject idle = extinguisher.gameObject.Child("Idle");
            idle.AddComponent<SVGRenderer>().vectorGraphics = SVGAsset.CreatePlaceholder("extinguisher");
            GameObject running = extinguisher.gameObject.Child("Running");
            running.AddComponent<SVGRenderer>().vectorGraphics = SVGAsset.CreatePlaceholder("extinguisher-spraying");
            EffectController spray = Effect(extinguisher.gameObject, "Foam", TownEditor.Sorting(extinguisher));
            extinguisher.Set("svgIdle", idle).Set("svgRunning", running).Set("effect", spray);
            return extinguisher;
        }

        #endregion

        #region Swimming pool

        /// <summary>
        /// The shake cup (0.6 x 0.9), empty: the cup, its liquid and its shake renderers (the shake hidden), and the
        /// blender button on its side (0.4 x 0.4), a tap box wired in the inspector to the cup's FillShake(): a tap
        /// turns the drink in the cup into a shake of its colour (a new fill or a drink turns it back).
        /// </summary>
        public static SwimmingPoolShakeCup ShakeCup()
        {
            SwimmingPoolShakeCup cup = Item<SwimmingPoolShakeCup>("ShakeCup", new Vector2(0.6f, 0.9f));
            cup.gameObject.Child("Cup").AddComponent<SVGRenderer>().vectorGraphics = SVGAsset.CreatePlaceholder("shakecup", 0.6f, 0.9f);
            SVGRenderer liquid = cup.gameObject.Child("Liquid").AddComponent<SVGRenderer>();
            liquid.vectorGraphics = SVGAsset.CreatePlaceholder("shakecup-liquid", 0.5f, 0.6f);
            SVGRenderer shake = cup.gameObject.Child("Shake").AddComponent<SVGRenderer>();
            shake.vectorGraphics = SVGAsset.CreatePlaceholder("shakecup-shake", 0.5f, 0.8f);
            shake.enabled = false;
            ObjectTappable blender = CorePurposes.Tappable<ObjectTappable>(cup.gameObject.Child("Blender", new Vector3(0.55f, 0f, 0f)), new Vector2(0.4f, 0.4f));
            // The button sorts with the cup (one order above), so it takes the touch over the floor.
            blender.Set("sortingMode", System.Enum.ToObject(typeof(ObjectTappable).GetNestedType("ObjectTappableSortingMode", System.Reflection.BindingFlags.NonPublic), 1))
                .Set("sortedRendererControllerType", ObjectTappable.SortedRendererControllerType.External)
                .Set("sortedRendererController", TownEditor.Sorting(cup)).Set("orderOffset", 1);
            blender.GetComponent<DPRaycastReceiver>().RaycastMode = DPRaycastMode.Raycast2DSorted;
            UnityEventTools.AddVoidPersistentListener((DPRaycastHitEvent)blender.Get("TouchAndReleaseAction"), cup.FillShake);
            cup.Set("liquidSVG", liquid).Set("shakeSVG", shake).Set("isEmpty", true)
                .Set("initializeableComponents", new List<Component> { blender });
            return cup;
        }

        #endregion

        #region Ship

        /// <summary>The ship's compass: its needle's spin animation.</summary>
        public static HolidayShipCompass Compass()
        {
            HolidayShipCompass compass = Item<HolidayShipCompass>("Compass", new Vector2(1f, 1f));
            compass.Set("animator", Animation(compass.gameObject, "CompassNeedle", 12));
            return compass;
        }

        /// <summary>
        /// The trolley case: a closed look and an open look (lid up, inside shown), and its inside, an area that
        /// holds items and works only while the case is open (a tap opens and shuts it).
        /// </summary>
        public static HolidayShipTrollyCase TrollyCase()
        {
            HolidayShipTrollyCase trollyCase = Item<HolidayShipTrollyCase>("TrollyCase", new Vector2(2f, 1.5f));
            SVGRenderer closed = trollyCase.gameObject.Child("Closed").AddComponent<SVGRenderer>();
            closed.vectorGraphics = SVGAsset.CreatePlaceholder("trollycase-closed", 2f, 1.5f);
            SVGRenderer open = trollyCase.gameObject.Child("Open").AddComponent<SVGRenderer>();
            open.vectorGraphics = SVGAsset.CreatePlaceholder("trollycase-open", 2f, 2.5f);
            SVGRenderer lid = trollyCase.gameObject.Child("Lid").AddComponent<SVGRenderer>();
            lid.vectorGraphics = SVGAsset.CreatePlaceholder("trollycase-lid", 2f, 1f);
            ActionAreaAttach inside = Area<ActionAreaAttach>(trollyCase.gameObject, "Inside", Vector2.zero, new Vector2(1.6f, 1f));
            trollyCase.Set("opennedRenders", new[] { open, lid }).Set("closedRenders", new[] { closed })
                .Set("ownedAreas", new List<ActionArea> { inside });
            return trollyCase;
        }

        #endregion

        #region Cinema snacks (the Mall's cinema: MallScenes.Cinema, MallCinemaItems)

        /// <summary>The popcorn bucket: three slots along its rim that popcorns fill.</summary>
        public static CinemaPopcornBucket PopcornBucket()
        {
            CinemaPopcornBucket bucket = Item<CinemaPopcornBucket>("PopcornBucket", new Vector2(2f, 2f));
            List<ActionArea> slots = new List<ActionArea>();
            for (int i = 0; i < 3; i++)
                slots.Add(Area<ActionAreaAttachSlot>(bucket.gameObject, "Slot" + i, new Vector2(-0.6f + 0.6f * i, 1f), new Vector2(0.5f, 0.5f)));
            bucket.Set("ownedAreas", slots);
            return bucket;
        }

        public static ItemDraggable Popcorn(string name)
        {
            return Item<ItemDraggable>(name, new Vector2(0.4f, 0.4f));
        }

        /// <summary>
        /// Registers the FoodManager asset with the cotton candy's looks (whole first, then bitten, then the bare
        /// stick) under its Resources path.
        /// </summary>
        public static FoodManager RegisterCottonCandyFood(List<SVGAsset> looks)
        {
            FoodManager food = ScriptableObject.CreateInstance<FoodManager>();
            List<FoodManager.BaseFoodSVGData> svgs = new List<FoodManager.BaseFoodSVGData>();
            for (int i = 0; i < looks.Count; i++)
                svgs.Add(new FoodManager.BaseFoodSVGData { id = i, foodSVG = looks[i], foodColor = Color.white });
            food.Set("foodItemData", new List<FoodManager.FoodItemData>
            {
                new FoodManager.FoodItemData { foodType = FoodItemTypes.Candy, foodSVGs = svgs }
            });
            typeof(FoodManager).GetField("instance", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).SetValue(null, null);
            Resources.Register("Managers/FoodManager", food);
            return food;
        }

        /// <summary>The cotton candy: a candy food whose look is one of the food data's, here the bare stick.</summary>
        public static CinemaCottonCandy CottonCandy(SVGAsset look, int lookIndex)
        {
            CinemaCottonCandy candy = Item<CinemaCottonCandy>("CottonCandy", new Vector2(1f, 2f));
            SVGRenderer visual = candy.gameObject.Child("Candy").AddComponent<SVGRenderer>();
            visual.vectorGraphics = look;
            candy.Set("visual", visual);
            candy.SetFoodType(FoodItemTypes.Candy);
            candy.FoodSVGIndex = lookIndex;
            return candy;
        }

        /// <summary>A movie tape of a movie kind.</summary>
        public static CinemaMovieTape MovieTape(string name, DRATEREX.Town.Mall.MovieType type)
        {
            CinemaMovieTape tape = Item<CinemaMovieTape>(name, Vector2.one);
            tape.Set("type", type);
            return tape;
        }

        #endregion
    }
}
