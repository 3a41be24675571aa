// Host: the Mall game's areas (MallScenes members, build indexes 30-36), each a Town area (TownScenes.BuildArea)
// with the mall objects its purposes use: the shopping mall's main area (a packed present), the toy store
// (letter cubes to stack into a word), the arcade (the whack-a-mole machine with its coin slot, a coin and the
// hammer; the tickets a round prints lie in its ticket pool), the cinema (a folding seat, the popcorn machine with
// its lever, and the snacks HolidayAreas builds: popcorn bucket, cotton candy, movie tape), the playground (a
// tumbler), the hair salon (a customer built by AnimalPurposes, scissors and a comb), and the pet store (a pet built by
// PetsAreas, fed pet food at its mouth and then pooping from the pool PetsAreas registers, and a brush that grooms it). The areas' camera lets touches pass through drop areas. Every area's
// door leads to the shopping mall, the shopping mall's door to the arcade.
// The shopping mall's violin case, violin and pallet and the cinema's popcorns, bucket and cotton candy are prefabs
// placed by the Mall default save data, so they come back from a save; so are the balloons and the toy
// store's, arcade's, playground's and hair salon's items (MallSavedItems.cs). Items with no Mall item id are scene objects.
// The pet store's items with an item id (its pet too) are such prefabs as well (MallPetStore.cs).
using System.Collections.Generic;
using DRATEREX.Town;
using DRATEREX.Town.Core;
using DRATEREX.Town.Mall;
using SVGImporter;
using UnityEngine;
using UnityEngine.SceneManagement;
using ZenvoRix;

namespace TownHost.Town
{
    public static partial class MallAreas
    {
        /// <summary>Build index of each Mall area (30 on; 40 is the IAP overlay's).</summary>
        public static readonly Dictionary<MallScenes, int> BuildIndexes = new Dictionary<MallScenes, int>
        {
            { MallScenes.ShoppingMall, 30 },
            { MallScenes.ToyStore, 31 },
            { MallScenes.HairSalon, 32 },
            { MallScenes.PetStore, 33 },
            { MallScenes.Cinema, 34 },
            { MallScenes.Arcade, 35 },
            { MallScenes.PlayGround, 36 },
        };

        /// <summary>Where the items stand (world; the area's camera looks at the origin, 1 unit = 108 pixels).</summary>
        public static readonly Vector3 PresentPosition = new Vector3(0f, 0f, 0f);
        public static readonly Vector3 TumblerPosition = new Vector3(0f, 0f, 0f);
        public static readonly Vector3 MoleMachinePosition = new Vector3(-2f, 1f, 0f);
        public static readonly Vector3 CoinSlotPosition = new Vector3(2f, 2f, 0f);
        /// <summary>Cinema: a seat (its tap box, and the place an animal sits above it) and the popcorn machine with its lever.</summary>
        public static readonly Vector3 SeatPosition = new Vector3(4f, 0f, 0f);
        public static readonly Vector3 PopCornMachinePosition = new Vector3(-3f, 0f, 0f);
        public static readonly Vector3 LeverLocal = new Vector3(-2f, 2f, 0f);
        /// <summary>Cinema snacks along the front row: a loose popcorn, the cotton candy and a movie tape.</summary>
        public static readonly Vector3 LoosePopcornPosition = new Vector3(1.6f, -3.5f, 0f);
        public static readonly Vector3 CottonCandyPosition = new Vector3(3f, -3f, 0f);
        public static readonly Vector3 MovieTapePosition = new Vector3(-2.5f, -3f, 0f);
        /// <summary>Letter cubes Z, O and R side by side; each cube takes another on its top (0.75 above it).</summary>
        public static readonly Vector3[] LetterCubePositions = { new Vector3(-3f, 0f, 0f), new Vector3(0f, 0f, 0f), new Vector3(3f, 0f, 0f) };

        /// <summary>Toy store extras below the cubes: a mini toy; the tube holder's attach point above the cubes.</summary>
        public static readonly Vector3 MiniToyPosition = new Vector3(-3f, -3f, 0f);
        public static readonly Vector3 TubeAttachPointPosition = new Vector3(0f, 3f, 0f);

        /// <summary>Shopping mall: a big red balloon below left of the present and a big blue one above left; the magic hat below right, the balloon table above right.</summary>
        public static readonly Vector3 HatBalloonPosition = new Vector3(-3f, -3f, 0f);
        public static readonly Vector3 TableBalloonPosition = new Vector3(-3f, 1f, 0f);
        public static readonly Vector3 MagicHatPosition = new Vector3(3f, -2.5f, 0f);
        public static readonly Vector3 BalloonTablePosition = new Vector3(3f, 2f, 0f);
        /// <summary>Shopping mall: the sky (its top band, left of the pallet, 3 by 1.4) where a big balloon let go floats up to the sky line (y 4.7) and bobs there.</summary>
        public static readonly Vector3 SkyPosition = new Vector3(-3f, 4.2f, 0f);
        public static readonly Vector3 SkyLineLocal = new Vector3(0f, 0.5f, 0f);

        /// <summary>Sounds the mall's places play through the scene's sound player.</summary>
        public static readonly string[] SceneSoundNames =
        {
            "Arcade_Coin_Insert", "Arcade_GameTicket_Give", "WhackAMole_Activate", "WhackAMole_Mole_Hit", "WhackAMole_Mole_Miss", "WhackAMole_Mole_Punch", "Tick", "Hurry",
            "General_Door_Plastic_Swing_Open", "General_Door_Plastic_Swing_Close", "Theater_PopcornMachine", "Theater_PopcornPop",
        };

        /// <summary>Arcade: where the first printed ticket hangs (the outputer's end point).</summary>
        public static readonly Vector3 TicketEndPosition = new Vector3(2f, -0.5f, 0f);

        /// <summary>Static id of the mole machine, as the editor gave it.</summary>
        public const string MoleMachineId = "S-MOLEMACH";

        public static void Register()
        {
            foreach (KeyValuePair<MallScenes, int> pair in BuildIndexes)
            {
                MallScenes scene = pair.Key;
                SceneManager.Register(scene.ToString(), pair.Value, () => BuildMallArea(scene));
            }
            RegisterItems();
            RegisterSavedItems();
            Resources.Register("Managers/LetterBoxManager", BuildLetterBoxManager());
            Resources.Register("Managers/BalloonManager", BuildBalloonManager());
            Resources.Register("Managers/PlucheToyManager", BuildPlucheToyManager());
            // The Mall has no music player class of its own: its areas play the Town's day and night music.
            Resources.Register("MallMusicPlayer", Engine.BuildAsset(() =>
            {
                GameObject go = new GameObject("MallMusicPlayer");
                TownEditor.Sounds(go, "BGM_Day", "BGM_Night", "BGM_SplashScreen", "BGM_SharedStreet");
                go.AddComponent<DRATEREX.Town.Street.StreetMusicPlayer>();
                return go;
            }));
        }

        /// <summary>A Mall area with its place's objects.</summary>
        public static void BuildMallArea(MallScenes scene)
        {
            string name = scene.ToString();
            MallScenes doorTarget = scene == MallScenes.ShoppingMall ? MallScenes.Arcade : MallScenes.ShoppingMall;
            TownScenes.BuildArea(name, (int)Games.Mall + (int)doorTarget);
            LocalSceneManager manager = Object.FindObjectOfType<LocalSceneManager>();
            GameObject root = manager.transform.parent.gameObject;
            GameObject place = root.Child(name + "Objects");
            List<ObjectInitializer> initializers = (List<ObjectInitializer>)manager.Get("childInitializers");
            // Touches pass through drop areas (layer "Area"), as the game's camera does: an item lying in
            // the floor area is touched, not the floor behind it.
            manager.CameraController.MainCamera.cullingMask = ~(1 << LayerMask.NameToLayer("Area"));
            AddSounds(manager.SoundPlayer.gameObject, SceneSoundNames);
            switch (scene)
            {
                case MallScenes.ShoppingMall:
                    initializers.Add(MakePackable(place, "Present", PresentPosition));
                    PlaceBalloons(place, initializers, (List<ActionArea>)manager.Get("ownedAreas"));
                    ((List<ActionArea>)manager.Get("ownedAreas")).Add(MakePalletStand(place));
                    ((List<ActionArea>)manager.Get("ownedAreas")).Add(MakeSky(place));
                    break;
                case MallScenes.ToyStore:
                    // The letter cubes (default save data) stand in their stand.
                    ((List<ActionArea>)manager.Get("ownedAreas")).Add(MakeStand(place, "LetterCubeStand", LetterCubePositions[1], new Vector2(8f, 0.4f), typeof(ToyStoreLetterCube)));
                    PlaceToyStoreExtras(place, initializers, (List<ActionArea>)manager.Get("ownedAreas"));
                    break;
                case MallScenes.Arcade:
                    // The machine stands in the floor (the floor initializes it, and a printed ticket chain in its outputer is
                    // saved in the scene's hierarchy). The coin, the hammer and the pool's tickets come from the default save
                    // data; the pool and the coin box are the scene's areas.
                    MallArcadeMoleMachine moleMachine = MakeMoleMachine(((List<ActionArea>)manager.Get("ownedAreas"))[0].gameObject, MoleMachinePosition, CoinSlotPosition)
                        .Set("staticDataID", MoleMachineId).Set("uidHelper", manager.GetComponent<SceneUidHelper>());
                    ((List<ActionArea>)manager.Get("ownedAreas")).Add((ActionArea)((MallArcadeTicketOutputer)moleMachine.Get("ticketOutputer")).Get("poolArea"));
                    ((List<ActionArea>)manager.Get("ownedAreas")).Add((ActionArea)((ArcadeCoinAttachArea)moleMachine.Get("coinArea")).Get("coinRecycleArea"));
                    break;
                case MallScenes.Cinema:
                    ObjectInitializer cinema = TownEditor.Serialize(place.AddComponent<ObjectInitializer>());
                    List<Component> cinemaParts = (List<Component>)cinema.Get("initializeableComponents");
                    List<ActionArea> sceneAreas = (List<ActionArea>)manager.Get("ownedAreas");
                    CinemaToggleSeats seat = MakeCinemaSeat(place, SeatPosition);
                    cinemaParts.AddRange(seat.GetComponentsInChildren<ObjectTappable>(true));
                    cinemaParts.Add(seat);
                    sceneAreas.Add((ActionArea)seat.Get("areaToDisable"));
                    PopCornMachine popcorn = MakePopCornMachine(place, PopCornMachinePosition);
                    cinemaParts.AddRange(popcorn.GetComponentsInChildren<ObjectTappable>(true));
                    sceneAreas.Add((ActionArea)popcorn.Get("PopCornPool"));
                    sceneAreas.Add((ActionArea)popcorn.Get("popcornContainer"));
                    initializers.Add(cinema);
                    // The cotton candy machine stands in the floor (the floor initializes it, and a candy stick in
                    // its candy area is saved in the scene's hierarchy); its cotton pool is the scene's.
                    ActionAreaAttach cottonPool;
                    MakeCottonCandyMachine(sceneAreas[0].gameObject, CottonCandyMachinePosition, out cottonPool)
                        .Set("staticDataID", CottonCandyMachineId).Set("uidHelper", manager.GetComponent<SceneUidHelper>());
                    sceneAreas.Add(cottonPool);
                    PlaceCinemaSnacks(place, initializers);
                    break;
                case MallScenes.HairSalon:
                    // Its customer (the shared animal prefab, whose hair area also takes the comb), the scissors (a hair
                    // cutter with its two blades) and the comb (with its comb effect) come from the default save data.
                    break;
                case MallScenes.PlayGround:
                    // The tumbler (default save data) stands in its stand.
                    ((List<ActionArea>)manager.Get("ownedAreas")).Add(MakeStand(place, "TumblerStand", TumblerPosition, new Vector2(1f, 0.4f), typeof(MallPlayGroundTumblerItem)));
                    PlacePlaygroundToys(place, initializers, (List<ActionArea>)manager.Get("ownedAreas"));
                    break;
                case MallScenes.PetStore:
                    PlacePetStore(manager, place, initializers);
                    break;
            }
        }

        /// <summary>
        /// Gives an item what an ItemDraggable takes from its prefab: a collider to be touched, the
        /// drag script (on a plane around it) and the effect manager.
        /// </summary>
        public static T MakeDraggable<T>(string name, Vector3 position, GameObject parent = null) where T : ItemDraggable
        {
            T item = TownEditor.Draggable<T>(name, position, parent);
            TownEditor.Serialize(item.gameObject);
            item.Set("initializeableComponents", new List<Component>());
            item.Set("childInitializers", new List<ObjectInitializer>());
            item.Set("ownedAreas", new List<ActionArea>());
            item.Set("customSounds", new List<SoundInfo>());
            return item;
        }

        /// <summary>A packed present: the packed art shows until the first tap unpacks it.</summary>
        public static ItemPackable MakePackable(GameObject parent, string name, Vector3 position)
        {
            ItemPackable item = MakeDraggable<ItemPackable>(name, position, parent);
            item.Set("packedRender", item.gameObject.Child("Packed").AddComponent<SVGRenderer>())
                .Set("unpackedRender", item.gameObject.Child("Unpacked").AddComponent<SVGRenderer>());
            return item;
        }

        /// <summary>A tumbler with its idle and shake animations.</summary>
        public static MallPlayGroundTumblerItem MakeTumbler(GameObject parent, Vector3 position)
        {
            MallPlayGroundTumblerItem tumbler = MakeDraggable<MallPlayGroundTumblerItem>("Tumbler", position, parent);
            Animation animation = tumbler.gameObject.AddComponent<Animation>();
            foreach (string clipName in new[] { "PlayGroundTumblerIdle", "PlayGroundTumblerShake" })
            {
                AnimationClip clip = new AnimationClip();
                clip.length = 1f;
                clip.isLooping = true;
                animation.AddClip(clip, clipName);
            }
            tumbler.Set("currentAnimation", animation);
            return tumbler;
        }

        /// <summary>A letter cube with its art and an area on its top that takes the next cube.</summary>
        public static ToyStoreLetterCube MakeLetterCube(GameObject parent, ToyStoreLetterCube.LetterID letter, Vector3 position)
        {
            ToyStoreLetterCube cube = MakeDraggable<ToyStoreLetterCube>("LetterCube" + letter, position, parent);
            cube.ItemId = (int)Games.Mall + (int)MallScenes.ToyStore + (int)MallToyStoreItems.LetterBox;
            GameObject topObject = cube.gameObject.Child("Top", new Vector3(0f, 0.75f, 0f));
            topObject.layer = LayerMask.NameToLayer("Area");
            topObject.AddComponent<BoxCollider2D>().size = new Vector2(1f, 0.5f);
            ActionAreaAttach top = TownEditor.Serialize(topObject.AddComponent<ActionAreaAttach>());
            top.Set("acceptedItemFilterType", System.Enum.ToObject(typeof(ActionArea).GetNestedType("AcceptedItemFilterType", System.Reflection.BindingFlags.NonPublic), 2));
            ((List<TypeReferences.ClassTypeReference>)top.Get("acceptedItemTypes")).Add(new TypeReferences.ClassTypeReference(typeof(ToyStoreLetterCube)));
            ((List<ActionArea>)cube.Get("ownedAreas")).Add(top);
            cube.Set("svgRenderer", cube.gameObject.Child("Letter").AddComponent<SVGRenderer>()).Set("letter", letter);
            return cube;
        }

        /// <summary>
        /// The toy store's extras below the letter cubes: a mini toy, a tube with the tube holder's attach point
        /// above the cubes (a tube sits in it without its sorting group), and a packed stacking tube stick.
        /// </summary>
        public static void PlaceToyStoreExtras(GameObject place, List<ObjectInitializer> initializers, List<ActionArea> sceneAreas)
        {
            // The mini toy has no item id: a scene object. The tube and the stick come from the default save data.
            initializers.Add(MakeDraggable<ToyStoreMiniToy>("MiniToy", MiniToyPosition, place));
            ToyStoreTubeAttachPoint point = Area<ToyStoreTubeAttachPoint>(place, "TubeAttachPoint", TubeAttachPointPosition, new Vector2(1.5f, 1f));
            CorePurposes.AcceptTypes(point, typeof(ToyStoreTubeItem));
            sceneAreas.Add(point);
        }

        /// <summary>The balloons' art: each colour's small (1 x 1), big (1.5 x 2) and special (2 x 2) look.</summary>
        public static ItemBalloonManager BuildBalloonManager()
        {
            List<ItemBalloonManager.BalloonItemData> data = new List<ItemBalloonManager.BalloonItemData>();
            foreach (BalloonTypeEnum type in System.Enum.GetValues(typeof(BalloonTypeEnum)))
            {
                data.Add(new ItemBalloonManager.BalloonItemData
                {
                    balloonType = type,
                    balloonLevelData = new[]
                    {
                        new ItemBalloonManager.BalloonLevel { balloonLevel = BalloonLevelEnum.Small, svgNormal = SVGAsset.CreatePlaceholder("Balloon" + type + "Small", 1f, 1f) },
                        new ItemBalloonManager.BalloonLevel { balloonLevel = BalloonLevelEnum.Big, svgNormal = SVGAsset.CreatePlaceholder("Balloon" + type + "Big", 1.5f, 2f) },
                        new ItemBalloonManager.BalloonLevel { balloonLevel = BalloonLevelEnum.Special, svgNormal = SVGAsset.CreatePlaceholder("Balloon" + type + "Special", 2f, 2f) },
                    },
                });
            }
            return ScriptableObject.CreateInstance<ItemBalloonManager>().Set("listBalloonItemData", data);
        }

        /// <summary>
        /// A balloon: its art (a body on a hinge), its string, the small box and the big outline (the big
        /// balloon's 1.5 x 2 body above its pivot), and the hand point both hands hold it by.
        /// </summary>
        public static MallFloor4BalloonItem MakeBalloon(GameObject parent, string name, Vector3 position, BalloonTypeEnum type, BalloonLevelEnum level)
        {
            MallFloor4BalloonItem balloon = MakeDraggable<MallFloor4BalloonItem>(name, position, parent);
            GameObject go = balloon.gameObject;
            GameObject body = go.Child("BalloonSVG");
            SVGRenderer art = body.AddComponent<SVGRenderer>();
            body.AddComponent<Rigidbody2D>();
            body.AddComponent<HingeJoint2D>();
            PolygonCollider2D big = go.AddComponent<PolygonCollider2D>();
            big.points = new[] { new Vector2(-0.75f, 0f), new Vector2(0.75f, 0f), new Vector2(0.75f, 2f), new Vector2(-0.75f, 2f) };
            Transform hand = go.Child("HandPoint").transform;
            List<ItemDraggable.AnimalAttachPoint> points = new List<ItemDraggable.AnimalAttachPoint>
            {
                new ItemDraggable.AnimalAttachPoint { attachPoint = hand, handside = AnimalHandSide.Left | AnimalHandSide.Right },
            };
            // A balloon is lighter than air: a diving area (the sky) snaps it up onto its surface, at the float-up speed.
            balloon.Set("density", ItemDraggableDensity.LowerThanWater);
            balloon.Set("balloonType", type).Set("balloonLevel", level).Set("attachHandPoint", hand).Set("balloonSVG", art)
                .Set("balloonStringObj", go.Child("String")).Set("smallCollider", go.GetComponent<BoxCollider2D>()).Set("bigCollider", big)
                .Set("animalAttachPoints", points);
            return balloon;
        }

        /// <summary>
        /// The shopping mall's balloons (a big red and a big blue), the magic hat (a slot that turns a big
        /// balloon special) and the balloon table (it holds big balloons by their string's end).
        /// </summary>
        public static void PlaceBalloons(GameObject place, List<ObjectInitializer> initializers, List<ActionArea> sceneAreas)
        {
            // The balloons (item 20107) come from the default save data: each hangs by its string in a holder where it stands.
            sceneAreas.Add(MakeBalloonTable(place, "RedBalloonHolder", HatBalloonPosition, new Vector2(1f, 0.4f), BalloonHolderAttachLocal));
            sceneAreas.Add(MakeBalloonTable(place, "BlueBalloonHolder", TableBalloonPosition, new Vector2(1f, 0.4f), BalloonHolderAttachLocal));
            Floor4MagicHatArea hat = Area<Floor4MagicHatArea>(place, "MagicHat", MagicHatPosition, new Vector2(1.5f, 1.5f));
            CorePurposes.AcceptTypes(hat, typeof(MallFloor4BalloonItem));
            sceneAreas.Add(hat);
            sceneAreas.Add(MakeBalloonTable(place, "BalloonTable", BalloonTablePosition, new Vector2(2f, 1f), new Vector3(0f, 0.3f, 0f)));
        }

        /// <summary>
        /// The shopping mall's sky (a float-in-sky area over the top band): only a big unwrapped balloon is taken; it
        /// floats up onto the sky line (its surface) and bobs there, and is saved there. It has no destroy point
        /// (canDestory off): a balloon let go stays in the sky.
        /// </summary>
        public static ActionAreaFloatInSky MakeSky(GameObject place)
        {
            ActionAreaFloatInSky sky = Area<ActionAreaFloatInSky>(place, "Sky", SkyPosition, new Vector2(3f, 1.4f));
            CorePurposes.AcceptTypes(sky, typeof(MallFloor4BalloonItem));
            return sky.Set("seaSurface", sky.gameObject.Child("SkyLine", SkyLineLocal).transform).Set("canDestory", false);
        }

        /// <summary>The letter cube art, one placeholder a letter, in letter order.</summary>
        public static LetterBoxManager BuildLetterBoxManager()
        {
            SVGAsset[] letters = new SVGAsset[26];
            for (int i = 0; i < letters.Length; i++)
            {
                letters[i] = SVGAsset.CreatePlaceholder("LetterBox" + (char)('A' + i));
            }
            return ScriptableObject.CreateInstance<LetterBoxManager>().Set("boxSVGs", letters);
        }

        private static SoundInfo Sound(string name)
        {
            SoundInfo info = ScriptableObject.CreateInstance<SoundInfo>();
            info.name = name;
            info.clip = AudioClip.Create(name, 44100, 1, 44100, false);
            return info;
        }

        /// <summary>A sound list of placeholder clips added under a sound player (read when the player initializes).</summary>
        public static SoundList AddSounds(GameObject owner, string[] soundNames)
        {
            SoundList list = owner.Child("MallSounds").AddComponent<SoundList>();
            SoundInfo[] sounds = new SoundInfo[soundNames.Length];
            for (int i = 0; i < soundNames.Length; i++)
            {
                sounds[i] = Sound(soundNames[i]);
            }
            list.sounds = sounds;
            list.poolSize = 4;
            return list;
        }

        /// <summary>
        /// The whack-a-mole machine: three moles (each named "Mole" with a "TapArea" the hammer hits),
        /// the 20 s round timer, the coin slot (with its notice, the coin's end point and the box the
        /// coins drop into) and the ticket outputer.
        /// </summary>
        public static MallArcadeMoleMachine MakeMoleMachine(GameObject parent, Vector3 position, Vector3 coinSlotPosition)
        {
            GameObject machineObject = parent.Child("MoleMachine");
            machineObject.transform.position = position;
            MallArcadeMoleMachine machine = machineObject.AddComponent<MallArcadeMoleMachine>();
            machine.Set("initializeableComponents", new List<Component>()).Set("childInitializers", new List<ObjectInitializer>())
                .Set("ownedAreas", new List<ActionArea>());
            MallArcadeTimer timer = TownEditor.Serialize(machineObject.Child("Timer").AddComponent<MallArcadeTimer>());
            timer.timeOverCallback = new UnityEngine.Events.UnityEvent();
            timer.Set("countDownSound", Sound("Tick")).Set("lastFiveSecondsSound", Sound("Hurry"));
            AddTimerDisplays(timer, machineObject);

            GameObject slotObject = machineObject.Child("CoinSlot");
            slotObject.transform.position = coinSlotPosition;
            slotObject.layer = LayerMask.NameToLayer("Area");
            slotObject.AddComponent<BoxCollider2D>().size = new Vector2(1f, 1f);
            ArcadeCoinAttachArea coinArea = TownEditor.Serialize(slotObject.AddComponent<ArcadeCoinAttachArea>());
            // (Right of the ticket outputer's end, so a used coin never lies under the printed tickets.)
            GameObject recycleObject = machineObject.Child("CoinBox", new Vector3(5.5f, -1.5f, 0f));
            // The box the slot drops used coins into: an area, so a coin is placed inside its bounds.
            recycleObject.layer = LayerMask.NameToLayer("Area");
            recycleObject.AddComponent<BoxCollider2D>().size = new Vector2(1f, 0.5f);
            ActionAreaAttach recycleArea = TownEditor.Serialize(recycleObject.AddComponent<ActionAreaAttach>());
            GameObject noticeObject = slotObject.Child("CoinNotice");
            CoinNotice notice = TownEditor.Serialize(noticeObject.AddComponent<CoinNotice>())
                .Set("arrow", noticeObject.Child("Arrow", new Vector3(-1f, 0f, 0f)).AddComponent<SVGRenderer>())
                .Set("coin", TownEditor.Serialize(noticeObject.Child("Coin").AddComponent<EffectController>()));
            AcceptAllSizes(coinArea);
            AcceptAllSizes(recycleArea);
            coinArea.Set("coinRecycleArea", recycleArea)
                .Set("moveEndPoint", slotObject.Child("CoinEnd", new Vector3(0f, -0.5f, 0f)).transform)
                .Set("coinNotice", notice);

            GameObject outputObject = machineObject.Child("TicketOutput", new Vector3(4f, -1f, 0f));
            outputObject.AddComponent<BoxCollider2D>().size = new Vector2(1f, 1f);
            MallArcadeTicketOutputer outputer = TownEditor.Serialize(outputObject.AddComponent<MallArcadeTicketOutputer>())
                .Set("ticketMoveStartPoint", outputObject.Child("Start").transform)
                .Set("ticketMoveEndPoint", outputObject.Child("End", new Vector3(0f, -0.5f, 0f)).transform)
                .Set("poolArea", TownEditor.Serialize(machineObject.Child("TicketPool", new Vector3(30f, 0f, 0f)).AddComponent<ActionAreaAttach>()));

            // The ticket pool: the tickets the outputer prints (items 20702, placed by the default save data) lie in
            // the pool (off screen) until printed; its box holds them where they lie.
            ActionAreaAttach ticketPool = (ActionAreaAttach)outputer.Get("poolArea");
            BoxCollider2D poolBox = ticketPool.gameObject.AddComponent<BoxCollider2D>();
            poolBox.size = new Vector2(4f, 1f);
            poolBox.offset = new Vector2(1.5f, 0f);
            ticketPool.gameObject.layer = LayerMask.NameToLayer("Area");

            List<MallArcadeMoleMachineItemMole> moles = new List<MallArcadeMoleMachineItemMole>();
            for (int i = 0; i < 3; i++)
            {
                GameObject moleObject = machineObject.Child("Mole");
                moleObject.transform.position = position + new Vector3(i * 2f - 2f, 0f, 0f);
                moleObject.Child("TapArea").AddComponent<BoxCollider2D>().size = new Vector2(1f, 1f);
                MallArcadeMoleMachineItemMole mole = moleObject.AddComponent<MallArcadeMoleMachineItemMole>();
                mole.Set("parent", machine)
                    .Set("frameAnimator", moleObject.AddComponent<SVGFrameAnimator>())
                    .Set("effectList", new List<StreetSVGAnimator>())
                    .Set("initializeableComponents", new List<Component>())
                    .Set("childInitializers", new List<ObjectInitializer>());
                moles.Add(mole);
            }
            // The timer's time-over event calls the machine (as the inspector links it).
            UnityEditor.Events.UnityEventTools.AddPersistentListener(timer.timeOverCallback, machine.OnTimeOver);
            machine.Set("timer", timer).Set("coinArea", coinArea).Set("ticketOutputer", outputer).Set("moleList", moles);
            List<ObjectInitializer> children = (List<ObjectInitializer>)machine.Get("childInitializers");
            foreach (MallArcadeMoleMachineItemMole mole in moles) children.Add(mole);
            ((List<Component>)machine.Get("initializeableComponents")).Add(machineObject.GetComponentInChildren<MallArcadeNumberController>());
            children.Add(notice);
            List<ActionArea> areas = (List<ActionArea>)machine.Get("ownedAreas");
            areas.Add(coinArea);
            // The coin box and the ticket pool are the scene's (BuildMallArea), so what lies in them is saved with the scene.
            areas.Add(outputer);
            return machine;
        }

        /// <summary>Tickets in the arcade machine's ticket pool (a round prints 1 to 3).</summary>
        public const int TicketsInPool = 6;

        /// <summary>
        /// A game ticket, 0.5 high (its art's top edge 0.5 above its middle): its slot, which takes the next ticket of
        /// a chain, hangs at its attach point, which lies at the fold point (its middle) when folded and at the
        /// unfold point (one ticket lower) when unfolded.
        /// </summary>
        public static MallArcadeTicketItem MakeTicket(GameObject parent, Vector3 position)
        {
            MallArcadeTicketItem ticket = MakeDraggable<MallArcadeTicketItem>("Ticket", position, parent);
            ticket.ItemId = (int)Games.Mall + (int)MallScenes.Arcade + (int)MallArcadeItems.GameTicket;
            SVGRenderer art = ticket.gameObject.Child("TicketArt").AddComponent<SVGRenderer>();
            art.vectorGraphics = SVGAsset.CreatePlaceholder("GameTicket", 1f, 1f);
            Transform fold = ticket.gameObject.Child("FoldPoint").transform;
            Transform unfold = ticket.gameObject.Child("UnfoldPoint", new Vector3(0f, -0.5f, 0f)).transform;
            GameObject attach = ticket.gameObject.Child("AttachPoint", new Vector3(0f, -0.5f, 0f));
            GameObject slotObject = attach.Child("TicketSlot");
            slotObject.layer = LayerMask.NameToLayer("Area");
            slotObject.AddComponent<BoxCollider2D>().size = new Vector2(1f, 0.5f);
            MallArcadeTicketItemTicketSlot slot = TownEditor.Serialize(slotObject.AddComponent<MallArcadeTicketItemTicketSlot>());
            AcceptAllSizes(slot);
            ((List<ActionArea>)ticket.Get("ownedAreas")).Add(slot);
            ticket.Set("svgRender", art).Set("foldPoint", fold).Set("unfoldPoint", unfold).Set("attachPoint", attach.transform).Set("ticketSlot", slot);
            return ticket;
        }

        /// <summary>A frame animation of two placeholder frames, played once when asked.</summary>
        private static StreetSVGAnimator Animator(GameObject parent, string name)
        {
            return StreetPurposes.Frames(parent.Child(name), name, 2);
        }

        /// <summary>A tap box whose tap calls the action given (linked as in the inspector).</summary>
        private static ObjectTappable TapBox(GameObject go, Vector2 size, System.Action onTap)
        {
            ObjectTappable tap = CorePurposes.Tappable<ObjectTappable>(go, size);
            tap.Set("sortingRenderer", go.AddComponent<SpriteRenderer>());
            UnityEditor.Events.UnityEventTools.AddPersistentListener((DPRaycastHitEvent)tap.Get("TouchAndReleaseAction"), h => onTap());
            return tap;
        }

        /// <summary>An area on the "Area" layer with a box of the size given.</summary>
        private static T Area<T>(GameObject parent, string name, Vector3 localPosition, Vector2 size) where T : ActionArea
        {
            GameObject go = parent.Child(name, localPosition);
            go.layer = LayerMask.NameToLayer("Area");
            go.AddComponent<BoxCollider2D>().size = size;
            return TownEditor.Serialize(go.AddComponent<T>());
        }

        /// <summary>
        /// A cinema seat: folded up (closed) it shows its open animation's art and its "open" tap box; folded
        /// down its closed tap box. Both taps toggle it; the seat area above it, when someone sits, keeps it down.
        /// </summary>
        public static CinemaToggleSeats MakeCinemaSeat(GameObject parent, Vector3 position)
        {
            GameObject seatObject = parent.Child("CinemaSeat", position);
            CinemaToggleSeats seat = TownEditor.Serialize(seatObject.AddComponent<CinemaToggleSeats>());
            GameObject openCollider = seatObject.Child("OpenCollider");
            GameObject closedCollider = seatObject.Child("ClosedCollider");
            TapBox(openCollider, new Vector2(1.5f, 1.5f), seat.Toggle);
            TapBox(closedCollider, new Vector2(1.5f, 1.5f), seat.Toggle);
            ActionAreaAttach sitArea = Area<ActionAreaAttach>(seatObject, "SitArea", new Vector3(0f, 1.2f, 0f), new Vector2(1.5f, 1f));
            seat.Set("isClose", true).Set("openCollider", openCollider).Set("closedCollider", closedCollider)
                .Set("openAnimation", Animator(seatObject, "OpenAnimation")).Set("closedAnimation", Animator(seatObject, "ClosedAnimation"))
                .Set("areaToDisable", sitArea);
            return seat;
        }

        /// <summary>
        /// The popcorn machine: a pool of four popcorns (items), the container they pop into (the drop area),
        /// the lever (a tap box with its pull and fail animations), the door and the popcorn background.
        /// </summary>
        public static PopCornMachine MakePopCornMachine(GameObject parent, Vector3 position)
        {
            GameObject machineObject = parent.Child("PopCornMachine", position);
            PopCornMachine machine = TownEditor.Serialize(machineObject.AddComponent<PopCornMachine>());
            ActionAreaAttach pool = Area<ActionAreaAttach>(machineObject, "PopCornPool", new Vector3(0f, 2.5f, 0f), new Vector2(2f, 1f));
            // Its four popcorns (items 20601) are placed in the pool by the default save data.
            PopCornArea container = Area<PopCornArea>(machineObject, "PopCornContainer", new Vector3(0f, 0.5f, 0f), new Vector2(2f, 1f));
            container.Set("machine", machine);
            GameObject door = machineObject.Child("Door");
            BoxCollider2D doorOpen = door.AddComponent<BoxCollider2D>();
            BoxCollider2D doorClosed = door.Child("Closed").AddComponent<BoxCollider2D>();
            GameObject lever = machineObject.Child("Lever", LeverLocal);
            TapBox(lever, new Vector2(1f, 1f), machine.toggleLever);
            machine.Set("leverAnimation", Animator(lever, "LeverAnimation")).Set("leverFailAnimation", Animator(lever, "LeverFailAnimation"))
                .Set("doorAnimation", Animator(door, "DoorAnimation")).Set("openCollider", doorOpen).Set("closedCollider", doorClosed)
                .Set("dropArea", container.GetComponent<Collider2D>()).Set("popcornContainer", container).Set("PopCornPool", pool)
                .Set("popCornBG", machineObject.Child("PopCornBG").transform)
                .Set("popCornPositions", new[] { new Vector3(0f, 0f, 0f), new Vector3(0f, 0.2f, 0f), new Vector3(0f, 0.4f, 0f), new Vector3(0f, 0.6f, 0f) });
            return machine;
        }

        /// <summary>
        /// The cinema's snacks (HolidayAreas' builders), placed as scene objects: the popcorn bucket with a loose
        /// popcorn beside it, the cotton candy (a candy food: its looks are added to the food data when it has none)
        /// and a movie tape. Each is an item initialized by the scene.
        /// </summary>
        public static void PlaceCinemaSnacks(GameObject place, List<ObjectInitializer> initializers)
        {
            CandyFood();
            // The bucket, the loose popcorn and the cotton candy are placed by the default save data;
            // the movie tape has no Mall item id: it stays a scene object.
            ItemDraggable tape = HolidayAreas.MovieTape("MovieTape", MovieType.None);
            HolidayAreas.ListRenderers(tape);
            tape.transform.SetParent(place.transform, false);
            tape.transform.position = MovieTapePosition;
            initializers.Add(tape);
        }

        /// <summary>The cotton candy's looks in the food data (a candy food), added when the data has none for it.</summary>
        private static void CandyFood()
        {
            FoodManager food = FoodManager.Instance;
            List<SVGAsset> looks = HolidayAreas.Art("CottonCandy", 3, 1f, 2f);
            if (food == null)
            {
                HolidayAreas.RegisterCottonCandyFood(looks);
            }
            else if (((List<FoodManager.FoodItemData>)food.Get("foodItemData")).FindIndex(d => d.foodType == FoodItemTypes.Candy) < 0)
            {
                List<FoodManager.BaseFoodSVGData> svgs = new List<FoodManager.BaseFoodSVGData>();
                for (int i = 0; i < looks.Count; i++)
                    svgs.Add(new FoodManager.BaseFoodSVGData { id = i, foodSVG = looks[i], foodColor = Color.white, rotationConfig = new List<ItemRotationConfig>() });
                ((List<FoodManager.FoodItemData>)food.Get("foodItemData")).Add(new FoodManager.FoodItemData { foodType = FoodItemTypes.Candy, foodSVGs = svgs });
            }
        }

        /// <summary>A cinema snack as its prefab holds it: HolidayAreas' builder, its renderers listed.</summary>
        private static ItemDraggable Snack(ItemDraggable item)
        {
            HolidayAreas.ListRenderers(item);
            return item;
        }

        /// <summary>Pet store: the pet's mouth, 1 up and 0.8 right of its feet.</summary>
        public static readonly Vector3 PetMouthLocal = new Vector3(0.8f, 1f, 0f);

        /// <summary>
        /// A pet store pet: PetsAreas' pet (its art from the PetVisualManager PetsAreas registers; its mouth, a box
        /// on the "Area" layer that takes pet food, toys and bowls, and its wear places set up as the prefab holds
        /// them, PetMouthAndWearPlaces).
        /// </summary>
        public static ItemPet MakeStorePet(GameObject parent, Vector3 position)
        {
            ItemPet pet = PetsAreas.Pet("Pet", position, parent);
            pet.ItemId = PetsAreas.PetId;
            return pet;
        }

        /// <summary>
        /// The pet store: its pet (PetsAreas' prefab), a packet of unwrapped pet food and a grooming brush with
        /// its effect are placed by the default save data with the store's other items; the scene
        /// holds the food's looks, the poop bin, the shelves and the items with no item id. The pet's poop pool
        /// is filled when its save data is applied.
        /// </summary>
        public static void PlacePetStore(LocalSceneManager manager, GameObject place, List<ObjectInitializer> initializers)
        {
            PlacePetStoreTools(manager, place, initializers);
        }

        /// <summary>An area's filter: by size, every size.</summary>
        private static void AcceptAllSizes(ActionArea area)
        {
            System.Type filter = typeof(ActionArea).GetNestedType("AcceptedItemFilterType", System.Reflection.BindingFlags.NonPublic);
            area.Set("acceptedItemFilterType", System.Enum.ToObject(filter, 1)).Set("acceptedItemSizes", (ItemDraggableSize)(-1));
        }

        /// <summary>
        /// The hammer: held by its grip (the touch box), it swings its head 70 degrees down towards the
        /// machine while dragged and hits a mole under one of its two hit points, which lie past the grip
        /// (at the swing's end about 1 right and 1.2 below the grip, and 0.5 right and 1.4 below).
        /// </summary>
        public static ItemMoleMachineHammer MakeHammer(GameObject parent, Vector3 position)
        {
            ItemMoleMachineHammer hammer = MakeDraggable<ItemMoleMachineHammer>("Hammer", position, parent);
            GameObject head = hammer.gameObject.Child("HammerHead");
            hammer.Set("hammer", head.transform)
                .Set("hitPoints", new[] { head.Child("HitPoint", new Vector3(1.5f, 0.5f, 0f)).transform, head.Child("HitPointLow", new Vector3(1.5f, 0f, 0f)).transform });
            return hammer;
        }

        // Round seven (mall7rest): the shopping mall's violin case and pallet, the playground's egg, drumstick and jigsaw.

        /// <summary>Shopping mall: the pallet above the present.</summary>
        public static readonly Vector3 PalletPosition = new Vector3(0f, 3f, 0f);
        /// <summary>The pallet's item area (on its deck) and its slot (at its right end), local to the pallet.</summary>
        public static readonly Vector3 PalletItemAreaLocal = new Vector3(0f, 0.6f, 0f);
        public static readonly Vector3 PalletSlotLocal = new Vector3(1.8f, 0.4f, 0f);

        /// <summary>Playground: the dinosaur egg's top (local), a jigsaw piece and its slot.</summary>
        public static readonly Vector3 EggTopLocal = new Vector3(0f, 0.75f, 0f);
        public static readonly Vector3 JigsawPiecePosition = new Vector3(-3f, 2.5f, 0f);
        public static readonly Vector3 JigsawSlotPosition = new Vector3(3f, 2.5f, 0f);

        /// <summary>
        /// The violin case: closed it shows its closed art and takes touches on its closed box; a tap opens it
        /// (open art, the open box) and lets its inner area take a violin, which snaps to its pose there.
        /// The two reference boxes give the touch box its size and are never touched themselves.
        /// </summary>
        public static MallFloor4VionlinBoxItem MakeViolinCase(GameObject parent, Vector3 position)
        {
            MallFloor4VionlinBoxItem box = MakeDraggable<MallFloor4VionlinBoxItem>("ViolinCase", position, parent);
            box.ItemId = (int)Games.Mall + (int)MallScenes.ShoppingMall + (int)MallShoppingMallItems.UkeleleBox;
            GameObject go = box.gameObject;
            go.GetComponent<BoxCollider2D>().size = new Vector2(2f, 1f);
            BoxCollider2D closedBox = go.Child("ClosedBox").AddComponent<BoxCollider2D>();
            closedBox.size = new Vector2(2f, 1f);
            closedBox.enabled = false;
            BoxCollider2D openBox = go.Child("OpenBox").AddComponent<BoxCollider2D>();
            openBox.size = new Vector2(2f, 1.4f);
            openBox.offset = new Vector2(0f, 0.2f);
            openBox.enabled = false;
            SVGRenderer closedArt = go.Child("Closed").AddComponent<SVGRenderer>();
            closedArt.vectorGraphics = SVGAsset.CreatePlaceholder("ViolinCaseClosed", 2f, 1f);
            SVGRenderer openArt = go.Child("Open").AddComponent<SVGRenderer>();
            openArt.vectorGraphics = SVGAsset.CreatePlaceholder("ViolinCaseOpen", 2f, 1.4f);
            MallFloor4VionlinBoxArea inside = Area<MallFloor4VionlinBoxArea>(go, "Inside", Vector3.zero, new Vector2(1.8f, 0.8f));
            CorePurposes.AcceptTypes(inside, typeof(DRATEREX.Town.Street.StreetRestaurantViolin));
            ((List<ActionArea>)box.Get("ownedAreas")).Add(inside);
            box.Set("closeSVG", closedArt).Set("openSVG", openArt).Set("openBoxCollider", openBox).Set("closeBoxCollider", closedBox).Set("isOpen", false);
            return box;
        }

        /// <summary>A violin (an instrument that plays its notes' particles in an animal's hands).</summary>
        public static DRATEREX.Town.Street.StreetRestaurantViolin MakeViolin(GameObject parent, Vector3 position)
        {
            DRATEREX.Town.Street.StreetRestaurantViolin violin = MakeDraggable<DRATEREX.Town.Street.StreetRestaurantViolin>("Violin", position, parent);
            violin.ItemId = (int)Games.Mall + (int)MallScenes.ShoppingMall + (int)MallShoppingMallItems.Ukelele;
            violin.Set("particles", TownEditor.Effect(violin.gameObject, "Notes"));
            return violin;
        }

        /// <summary>
        /// A pallet: items (presents, a violin) stand on its deck, the deck's item area, which its body's link
        /// area also leads to; or the violin case sits in the slot at its right end. Either side closes the other.
        /// </summary>
        public static ItemPallet MakePallet(GameObject parent, Vector3 position)
        {
            ItemPallet pallet = MakeDraggable<ItemPallet>("Pallet", position, parent);
            pallet.ItemId = (int)Games.Mall + (int)MallScenes.ShoppingMall + (int)MallShoppingMallItems.Pallet;
            GameObject go = pallet.gameObject;
            go.GetComponent<BoxCollider2D>().size = new Vector2(2.4f, 0.5f);
            ActionAreaAttach deck = Area<ActionAreaAttach>(go, "Deck", PalletItemAreaLocal, new Vector2(2f, 0.8f));
            CorePurposes.AcceptTypes(deck, typeof(ItemPackable), typeof(DRATEREX.Town.Street.StreetRestaurantViolin));
            ActionAreaLink linker = Area<ActionAreaLink>(go, "DeckLink", Vector3.zero, new Vector2(2.4f, 0.5f));
            CorePurposes.AcceptTypes(linker, typeof(ItemPackable), typeof(DRATEREX.Town.Street.StreetRestaurantViolin));
            linker.Set("linkedArea", deck);
            ActionAreaAttachSlot slot = Area<ActionAreaAttachSlot>(go, "PalletSlot", PalletSlotLocal, new Vector2(1f, 1f));
            CorePurposes.AcceptTypes(slot, typeof(MallFloor4VionlinBoxItem));
            List<ActionArea> owned = (List<ActionArea>)pallet.Get("ownedAreas");
            owned.Add(deck);
            owned.Add(linker);
            owned.Add(slot);
            pallet.Set("palletSlot", slot).Set("itemArea", deck).Set("itemAreaLinker", linker);
            return pallet;
        }

        /// <summary>
        /// A dinosaur egg of the type given: the slot on its top takes a lid of the same type (and closes the egg),
        /// the area inside holds a small dinosaur while it is open.
        /// </summary>
        public static MallPlayGroundEggItem MakeEgg(GameObject parent, Vector3 position, PetEggTypeEnum type)
        {
            MallPlayGroundEggItem egg = MakeDraggable<MallPlayGroundEggItem>("Egg" + type, position, parent);
            egg.ItemId = (int)Games.Mall + (int)MallScenes.PlayGround + (int)MallPlayGroundItems.PetEgg01 + 2 * (int)type;
            GameObject go = egg.gameObject;
            go.GetComponent<BoxCollider2D>().size = new Vector2(1f, 1.2f);
            ActionAreaAttach inside = Area<ActionAreaAttach>(go, "PetArea", Vector3.zero, new Vector2(0.8f, 0.8f));
            CorePurposes.AcceptTypes(inside, typeof(MallPlayGroundSmallDinosaurItem));
            MallPlayGroundCombineEggArea top = Area<MallPlayGroundCombineEggArea>(go, "EggTop", EggTopLocal, new Vector2(1f, 0.5f));
            CorePurposes.AcceptTypes(top, typeof(MallPlayGroundEggTopItem));
            top.Set("petEggItem", egg);
            List<ActionArea> owned = (List<ActionArea>)egg.Get("ownedAreas");
            owned.Add(inside);
            owned.Add(top);
            egg.Set("petEggType", type).Set("petArea", inside).Set("eggTopArea", top);
            return egg;
        }

        /// <summary>An egg's lid of the type given.</summary>
        public static MallPlayGroundEggTopItem MakeEggLid(GameObject parent, Vector3 position, PetEggTypeEnum type)
        {
            MallPlayGroundEggTopItem lid = MakeDraggable<MallPlayGroundEggTopItem>("EggLid" + type, position, parent);
            lid.ItemId = (int)Games.Mall + (int)MallScenes.PlayGround + (int)MallPlayGroundItems.PetEggTop01 + 2 * (int)type;
            lid.GetComponent<BoxCollider2D>().size = new Vector2(1f, 0.5f);
            return lid.Set("petEggType", type);
        }

        /// <summary>A jigsaw piece of the type and index given, its art one of the jigsaw types' placeholders.</summary>
        public static MallPlayGroundJigsawItem MakeJigsawPiece(GameObject parent, Vector3 position, JigsawTypeEnum type, int index)
        {
            MallPlayGroundJigsawItem piece = MakeDraggable<MallPlayGroundJigsawItem>("JigsawPiece" + index, position, parent);
            piece.ItemId = (int)Games.Mall + (int)MallScenes.PlayGround + (int)MallPlayGroundItems.RedDinosaurJigSaw01 + index;
            List<JigsawItemType> assets = new List<JigsawItemType>();
            foreach (JigsawTypeEnum t in System.Enum.GetValues(typeof(JigsawTypeEnum)))
            {
                assets.Add(new JigsawItemType { jigsawType = t, jigsawSVG = SVGAsset.CreatePlaceholder("Jigsaw" + t + index) });
            }
            return piece.Set("jigsawType", type).Set("jigsawIndex", index)
                .Set("jigsawRenderer", piece.gameObject.Child("JigsawArt").AddComponent<SVGRenderer>()).Set("jigsawItemAsset", assets.ToArray());
        }

        /// <summary>The jigsaw board's slot of the index given (its class is the assembly's own: added by its type).</summary>
        public static ActionAreaAttachSlot MakeJigsawSlot(GameObject parent, Vector3 position, int index)
        {
            GameObject go = parent.Child("JigsawSlot" + index, position);
            go.layer = LayerMask.NameToLayer("Area");
            go.AddComponent<BoxCollider2D>().size = new Vector2(1.2f, 1.2f);
            ActionAreaAttachSlot slot = TownEditor.Serialize((ActionAreaAttachSlot)go.AddComponent(typeof(MallPlayGroundJigsawItem).Assembly.GetType("DRATEREX.Town.Mall.PlayGroundJigsawAreaSlot")));
            CorePurposes.AcceptTypes(slot, typeof(MallPlayGroundJigsawItem));
            slot.Set("jigsawIndex", index);
            return slot;
        }

        /// <summary>The playground's egg with its lid, the drumstick (a plain draggable), a jigsaw piece and its slot.</summary>
        public static void PlacePlaygroundToys(GameObject place, List<ObjectInitializer> initializers, List<ActionArea> sceneAreas)
        {
            // The egg, its lid, the drumstick and the piece come from the default save data; the piece stands in its stand.
            sceneAreas.Add(MakeStand(place, "JigsawPieceStand", JigsawPiecePosition, new Vector2(1f, 0.4f), typeof(MallPlayGroundJigsawItem)));
            sceneAreas.Add(MakeJigsawSlot(place, JigsawSlotPosition, 0));
        }
    
        // Persistence (mallsave): the Mall's draggable items as the Pets and Holiday areas hold theirs: a prefab
        // for each item id (Resources GameItems/Mall/<Scene>/<Item>, as ItemFactory loads them), placed by the
        // Mall default save data (Resources/defaultsavedataMall.json), so a saved
        // item is rebuilt from its prefab on the next load and no scene copy stands beside it.

        /// <summary>
        /// The pallet's stand above the present (a static area: the floor ends at y -1): it holds the pallet (only)
        /// where it stands, so the default save data can place it there; touches pass through it as through any area.
        /// </summary>
        public static ActionAreaAttach MakePalletStand(GameObject place)
        {
            ActionAreaAttach stand = Area<ActionAreaAttach>(place, "PalletStand", PalletPosition, new Vector2(2.4f, 0.6f));
            CorePurposes.AcceptTypes(stand, typeof(ItemPallet));
            return stand;
        }

        /// <summary>A Mall item id (game + scene + item).</summary>
        public static int Id(MallScenes scene, int item)
        {
            return (int)Games.Mall + (int)scene + item;
        }

        public static readonly int ViolinCaseId = Id(MallScenes.ShoppingMall, (int)MallShoppingMallItems.UkeleleBox);
        public static readonly int ViolinId = Id(MallScenes.ShoppingMall, (int)MallShoppingMallItems.Ukelele);
        public static readonly int PalletId = Id(MallScenes.ShoppingMall, (int)MallShoppingMallItems.Pallet);
        public static readonly int PopCornId = Id(MallScenes.Cinema, (int)MallCinemaItems.PopCorn);
        public static readonly int PopCornBoxId = Id(MallScenes.Cinema, (int)MallCinemaItems.PopCornBox);
        public static readonly int CottonCandyId = Id(MallScenes.Cinema, (int)MallCinemaItems.CotonCandyStick1);

        /// <summary>The Mall items' prefabs, built with the areas' own builders (PetsAreas.Prefab gives each its id).</summary>
        private static void RegisterItems()
        {
            PetsAreas.Prefab(ViolinCaseId, () => MakeViolinCase(null, Vector3.zero));
            PetsAreas.Prefab(ViolinId, () => MakeViolin(null, Vector3.zero));
            PetsAreas.Prefab(PalletId, () => MakePallet(null, Vector3.zero));
            PetsAreas.Prefab(PopCornId, () => Snack(HolidayAreas.Popcorn("PopCorn")));
            PetsAreas.Prefab(PopCornBoxId, () => Snack(HolidayAreas.PopcornBucket()));
            PetsAreas.Prefab(CottonId, () => MakeCotton(null, Vector3.zero));
            PetsAreas.Prefab(CottonCandyId, () =>
            {
                CandyFood();
                ItemDraggable stick = Snack(HolidayAreas.CottonCandy(FoodManager.GetFoodItemData(FoodItemTypes.Candy).foodSVGs[0].foodSVG, 0));
                AddCottonSlot(stick);
                return stick;
            });
            PetsAreas.Prefab(PlucheToyId, () => MakePlucheToy(null, Vector3.zero));
            PetsAreas.Prefab(MilkBottleId, () => MakeMilkBottle(null, Vector3.zero));
            PetsAreas.Prefab(WalkerDinosaurId, () => MakeWalkerDinosaur());
            PetsAreas.Prefab(FlyerDinosaurId, () => MakeFlyerDinosaur());
            PetsAreas.Prefab(PetBedId, () => MakePetBed(null, Vector3.zero));
            PetsAreas.Prefab(ShaverId, () => MakeShaver(null, Vector3.zero));
            PetsAreas.Prefab(HairSprayId, () => MakeHairSpray(null, Vector3.zero, HairSprayColour));
            PetsAreas.Prefab(BottleSprayId, () => MakeBottleSpray(null, Vector3.zero));
            RegisterPetStoreItems();
        }
    }
}
