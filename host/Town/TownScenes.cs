// Host: the Town's scenes, laid out as the project's scenes hold them, with just the objects the jobs
// use: the start scene ("start", right after the splash), the Street's main area "Street1" with a
// door to "House1", and "House1" with a door back.
using DRATEREX.Town;
using DRATEREX.Town.Core;
using SVGImporter;
using UnityEngine;
using UnityEngine.SceneManagement;
using ZenvoRix;

namespace TownHost.Town
{
    public static class TownScenes
    {
        public const string Start = "start";

        /// <summary>The Street's main area (TownGameName.MainSceneID = Street + Street1).</summary>
        public static readonly string MainArea = StreetScenes.Street1.ToString();

        /// <summary>The second area, behind the main area's door.</summary>
        public static readonly string SecondArea = StreetScenes.House1.ToString();

        /// <summary>Where the start scene's play button sits (world; the camera looks at the origin).</summary>
        public static readonly Vector3 PlayButtonPosition = new Vector3(0f, -2f, 0f);

        /// <summary>Where each area's door entrance and door sit (world).</summary>
        public static readonly Vector3 DoorEntrancePosition = new Vector3(5f, 0f, 0f);
        public static readonly Vector3 DoorPosition = new Vector3(5f, 2.5f, 0f);

        /// <summary>The floor area of each area, where items stand (centre and size).</summary>
        public static readonly Vector3 FloorPosition = new Vector3(0f, -3f, 0f);
        public static readonly Vector2 FloorSize = new Vector2(30f, 4f);

        /// <summary>Where the shared street's portal to House1 sits (world; the map's camera starts at the origin).</summary>
        public static readonly Vector3 SharedStreetPortalPosition = new Vector3(4f, 0f, 0f);

        /// <summary>Where the map's portals to the sister games Mall and Holiday sit (world).</summary>
        public static readonly Vector3 SharedStreetMallPortalPosition = new Vector3(-4f, 0f, 0f);
        public static readonly Vector3 SharedStreetHolidayPortalPosition = new Vector3(0f, 3f, 0f);

        /// <summary>Static ids of the areas' saveable objects, as the editor gave them.</summary>
        public const string DockId = "S-DOCK0001";
        public const string CameraId = "S-CAMERA01";
        public const string DayNightId = "S-DAYNIGHT";
        public const string DoorId = "S-DOOR0001";

        /// <summary>The start scene's build index, right after the splash's.</summary>
        public const int StartBuildIndex = StarterScene.BuildIndex + 1;

        /// <summary>Registers the Town scenes after the splash (the start scene's build index on) and the prefabs.</summary>
        public static void RegisterAll()
        {
            SceneManager.Register(Start, StartBuildIndex, BuildStart);
            SceneManager.Register(MainArea, StartBuildIndex + 1, () => BuildArea(MainArea, (int)Games.Street + (int)StreetScenes.House1));
            SceneManager.Register(SecondArea, StartBuildIndex + 2, () => BuildArea(SecondArea, (int)Games.Street + (int)StreetScenes.Street1));
            SceneManager.Register(TownLoader.SHARED_STREET_SCENE_NAME, StartBuildIndex + 3, BuildSharedStreet);
            HolidayAreas.Register();
            PetsAreas.Register();
            StreetPurposes.Register();
            CorePurposes.RegisterPrefabs();
            TownPrefabs.RegisterAll();
            MallAreas.Register();
        }

        /// <summary>
        /// The start scene: its flow (StartSceneManager), the global animator with the logo and the
        /// play button, the flash, the sound helper and a camera.
        /// </summary>
        public static void BuildStart()
        {
            GameObject root = new GameObject("StartScene");
            TownEditor.OrthoCamera(root.Child("Main Camera"), true);

            GameObject sound = root.Child("StartSceneSound");
            TownEditor.Sounds(sound, StartSceneGlobalValues.SoundPlayButton, StartSceneGlobalValues.SoundLogo);
            sound.AddComponent<StartSceneSoundHelper>().Set("soundPlayer", sound.GetComponent<SoundPlayer>());

            GameObject logo = root.Child("Logo");
            GameObject logoArt = logo.Child("LogoArt", new Vector3(0f, 8f, 0f));
            logoArt.AddComponent<SpriteRenderer>();
            StartSceneAnimatorLogo animatorLogo = logo.AddComponent<StartSceneAnimatorLogo>()
                .Set("logo", logoArt.transform)
                .Set("logoStarPoint", logo.Child("LogoStartPoint", new Vector3(0f, 8f, 0f)).transform)
                .Set("logoFinalPoint", logo.Child("LogoFinalPoint", new Vector3(0f, 2f, 0f)).transform);

            GameObject play = root.Child("PlayButton");
            GameObject playArt = play.Child("PlayButtonArt", PlayButtonPosition);
            playArt.AddComponent<SpriteRenderer>();
            DPRaycastReceiver playReceiver = TownEditor.Touchable(playArt, new Vector2(3f, 3f));
            StartSceneAnimatorPlayButton animatorPlay = play.AddComponent<StartSceneAnimatorPlayButton>()
                .Set("playButton", playArt.transform);

            // A tap anywhere (behind the play button) skips the intro.
            DPRaycastReceiver skipReceiver = TownEditor.Touchable(root.Child("SkipArea", new Vector3(0f, 0f, 1f)), new Vector2(18f, 10f));

            GameObject flash = root.Child("Flash");
            flash.Child("FlashArt").AddComponent<SVGRenderer>().enabled = false;
            StartSceneFlash startFlash = flash.AddComponent<StartSceneFlash>();

            StartSceneGlobalAnimator animator = root.Child("GlobalAnimator").AddComponent<StartSceneGlobalAnimator>()
                .Set("animatorLogo", animatorLogo)
                .Set("animatorPlayButton", animatorPlay);

            root.AddComponent<StartSceneManager>()
                .Set("globalAnimator", animator)
                .Set("flash", startFlash)
                .Set("playButton", playReceiver)
                .Set("skipArea", skipReceiver);
            TownEditor.Serialize(root);
        }

        /// <summary>
        /// A Street area: the LocalSceneManager with its camera (CameraController, one floor), the
        /// animal dock, the front plan, the scene builder, day and night, the scene sound player, the drag
        /// plane, a floor area items stand in, and a door to another area.
        /// </summary>
        public static void BuildArea(string sceneName, int doorTargetSceneId)
        {
            GameObject root = new GameObject(sceneName);
            GameObject managerObject = root.Child("LocalSceneManager");
            SceneUidHelper uidHelper = managerObject.AddComponent<SceneUidHelper>();
            SceneUidContainer uidContainer = managerObject.Child("Uids").AddComponent<SceneUidContainer>();
            uidContainer.SceneID = LocationTypeHelper.GetLocationId(sceneName);
            // The scene's sound player: silent until the scene is up.
            SoundPlayer sceneSounds = TownEditor.Sounds(managerObject.Child("SceneSounds").AddComponent<SceneSoundPlayer>().gameObject, "Door_Open", "Door_Close", "AnimalDock", "AnimalDockButton", "DayNight_Day", "DayNight_Night");
            LocalSceneManager manager = managerObject.AddComponent<LocalSceneManager>();

            // The drag plane covers the floor the camera shows.
            DPPlane plane = root.Child("DragPlane").AddComponent<DPPlane>();
            plane.width = 30f;
            plane.height = 10f;

            // The floor area: items dropped on the floor stand here.
            GameObject floorObject = managerObject.Child("FloorArea", FloorPosition);
            floorObject.layer = LayerMask.NameToLayer("Area");
            floorObject.AddComponent<BoxCollider2D>().size = FloorSize;
            ActionAreaAttach floorArea = floorObject.AddComponent<ActionAreaAttach>();

            // Camera and its one floor: the controller moves a rig in the plane of the scene, the
            // camera sits 10 units in front of it.
            GameObject cameraObject = root.Child("CameraRig");
            Camera camera = TownEditor.OrthoCamera(cameraObject.Child("Main Camera"), true);
            GameObject floorLevelObject = root.Child("FloorLevel0");
            BoxCollider2D floorCollider = floorLevelObject.AddComponent<BoxCollider2D>();
            floorCollider.size = new Vector2(30f, 10f);
            floorCollider.enabled = false;
            SpriteRenderer floorArt = floorLevelObject.AddComponent<SpriteRenderer>();
            CameraFloorLevel floorLevel = floorLevelObject.AddComponent<CameraFloorLevel>()
                .Set("floorRelativeRenderer", floorArt)
                .Set("floorCollider", floorCollider);
            floorLevel.floorActionAreaAttach = floorArea;
            floorLevel.OnValidate();
            CameraFloorLevelContainer floorContainer = root.Child("FloorLevels").AddComponent<CameraFloorLevelContainer>();
            CameraController cameraController = Static(cameraObject.AddComponent<CameraController>(), CameraId, uidHelper);
            cameraController.MainCamera = camera;
            cameraController.Set("currentFloorLevel", floorLevel).Set("floorLevelContainer", floorContainer);

            // Day and night.
            GameObject dayNightObject = root.Child("DayNight");
            DayNightController dayNight = Static(dayNightObject.AddComponent<DayNightController>(), DayNightId, uidHelper)
                .Set("cameraController", cameraController)
                .Set("worldCenter", dayNightObject.Child("WorldCenter").transform)
                .Set("dayRender", dayNightObject.Child("DaySky").AddComponent<SVGRenderer>())
                .Set("nightRender", dayNightObject.Child("NightSky").AddComponent<SVGRenderer>())
                .Set("daySound", "DayNight_Day")
                .Set("nightSound", "DayNight_Night");

            // The animal dock with its shelf area and button (Street1's is the animals' dock, AnimalPurposes.BuildStreet1).
            AnimalDock dock = sceneName == MainArea ? null : PlainDock(root, cameraController, camera, sceneSounds, uidHelper);

            ItemDraggableFrontPlan frontPlan = root.Child("FrontPlan").AddComponent<ItemDraggableFrontPlan>();
            frontPlan.Set("frontPlanTransform", frontPlan.transform);
            SceneBuilder builder = root.Child("SceneBuilder").AddComponent<SceneBuilder>()
                .Set("animalDock", dock)
                .Set("dayNightController", dayNight);

            // The door to the other area: open, its entrance takes you there.
            SceneDoorByTweener door = Static(Door(managerObject, "Door", DoorPosition, DoorEntrancePosition, doorTargetSceneId), DoorId, uidHelper);

            Static(manager, "S-" + sceneName.ToUpperInvariant(), uidHelper)
                .Set("dragPlane", plane)
                .Set("animalDock", dock)
                .Set("frontPlan", frontPlan)
                .Set("sceneBuilder", builder)
                .Set("cameraController", cameraController)
                .Set("dayNightController", dayNight)
                .Set("soundPlayer", sceneSounds);

            TownEditor.Serialize(root);
            ((System.Collections.Generic.List<SceneUidContainer>)uidHelper.Get("uidContainers")).Add(uidContainer);
            ((System.Collections.Generic.List<ActionArea>)manager.Get("ownedAreas")).Add(floorArea);
            floorArea.Set("isFloorArea", true);
            ((System.Collections.Generic.List<CameraFloorLevel>)floorContainer.Get("floorLevels")).Add(floorLevel);
            ((System.Collections.Generic.List<ObjectInitializer>)manager.Get("childInitializers")).Add(door);
            if (sceneName == MainArea)
            {
                CorePurposes.BuildStreet1(root);
                SeasonScenery.Build(root, manager);
            }
            if (sceneName == SecondArea) CorePurposes.BuildHouse1(root);
        }

        /// <summary>An area's plain animal dock: its shelf area (which takes animals only) and button.</summary>
        private static AnimalDock PlainDock(GameObject root, CameraController cameraController, Camera camera, SoundPlayer sceneSounds, SceneUidHelper uidHelper)
        {
            GameObject dockObject = root.Child("AnimalDock", new Vector3(0f, -4.5f, 0f));
            TownEditor.Touchable(dockObject, new Vector2(17f, 1f));
            GameObject dockAreaObject = dockObject.Child("DockArea");
            dockAreaObject.layer = LayerMask.NameToLayer("Area");
            dockAreaObject.AddComponent<BoxCollider2D>().size = new Vector2(17f, 1f);
            AnimalDockArea dockArea = dockAreaObject.AddComponent<AnimalDockArea>();
            GameObject dockButtonObject = dockObject.Child("DockButton", new Vector3(-8f, 0.5f, 0f));
            SVGRenderer dockButtonArt = dockButtonObject.AddComponent<SVGRenderer>();
            AnimalDockButton dockButton = dockButtonObject.AddComponent<AnimalDockButton>()
                .Set("svgRender", dockButtonArt)
                .Set("scaleCurve", AnimationCurve.Linear(0f, 1f, 1f, 1f));
            AnimalDock dock = Static(dockObject.AddComponent<AnimalDock>(), DockId, uidHelper)
                .Set("cameraController", cameraController)
                .Set("targetCamera", camera)
                .Set("soundPlayer", sceneSounds)
                .Set("animalDockArea", dockArea)
                .Set("animalDockButton", dockButton);
            TownEditor.Serialize(dockObject);
            ((System.Collections.Generic.List<ActionArea>)dock.Get("ownedAreas")).Add(dockArea);
            dockArea.Set("acceptedItemFilterType", System.Enum.ToObject(typeof(ActionArea).GetNestedType("AcceptedItemFilterType", System.Reflection.BindingFlags.NonPublic), 2));
            ((System.Collections.Generic.List<TypeReferences.ClassTypeReference>)dockArea.Get("acceptedItemTypes")).Add(new TypeReferences.ClassTypeReference(typeof(Animal)));
            return dock;
        }

        /// <summary>
        /// The shared street map: its camera (stops for the four games, borders, white mask), a
        /// portal into this game's House1 and portals to the sister games Mall and Holiday, the trees,
        /// and its sound player.
        /// </summary>
        public static void BuildSharedStreet()
        {
            GameObject root = new GameObject(TownLoader.SHARED_STREET_SCENE_NAME);
            TownEditor.Sounds(root.Child("SharedStreetSounds"));

            GameObject rig = root.Child("SharedStreetCamera");
            TownEditor.OrthoCamera(rig.Child("Main Camera"), true);
            Transform[] stops = new Transform[4];
            for (int i = 0; i < stops.Length; i++)
            {
                stops[i] = root.Child("CameraStop" + (i + 1), new Vector3(i * 30f, 0f, 0f)).transform;
            }

            SharedStreetPortal portal = MapPortal(root, "PortalHouse1", SharedStreetPortalPosition, (int)Games.Street + (int)StreetScenes.House1);
            // The sister games' portals: their main areas, opened in their own apps (or their store pages).
            SharedStreetPortal mallPortal = MapPortal(root, "PortalMall", SharedStreetMallPortalPosition, TownGameName.GetMainSceneID(Games.Mall));
            SharedStreetPortal holidayPortal = MapPortal(root, "PortalHoliday", SharedStreetHolidayPortalPosition, TownGameName.GetMainSceneID(Games.Holiday));

            rig.AddComponent<SharedStreetCamera>()
                .Set("leftBoarder", root.Child("LeftBorder", new Vector3(-10f, 0f, 0f)).transform)
                .Set("rightBoarder", root.Child("RightBorder", new Vector3(100f, 0f, 0f)).transform)
                .Set("cameraStopPoints", stops)
                .Set("portals", new[] { portal, mallPortal, holidayPortal })
                .Set("whiteMask", rig.Child("WhiteMask").AddComponent<SVGRenderer>());
            root.Child("Trees").AddComponent<TreeAnimation>();
            root.AddComponent<SharedStreet>();
            TownEditor.Serialize(root);
        }

        /// <summary>A portal of the map into an area (a scene id), with its zoom-in point and a tap checker.</summary>
        private static SharedStreetPortal MapPortal(GameObject root, string name, Vector3 position, int sceneId)
        {
            GameObject portalObject = root.Child(name, position);
            PortalInfo info = new PortalInfo();
            info.SceneID = sceneId;
            info.Set("zoomInPoint", portalObject.Child("ZoomInPoint").transform);
            GameObject tapObject = portalObject.Child("Tap");
            DPRaycastReceiver tapReceiver = TownEditor.Touchable(tapObject, new Vector2(3f, 3f));
            tapObject.AddComponent<DPTapChecker>().Set("receiver", tapReceiver);
            return portalObject.AddComponent<SharedStreetPortal>().Set("portalInfo", info);
        }

        /// <summary>
        /// A door to another area as an area holds it, open: its open and closed leaves, and an entrance (under
        /// the holder, named after the door) that takes you there. Its static id is the caller's.
        /// </summary>
        public static SceneDoorByTweener Door(GameObject holder, string name, Vector3 position, Vector3 entrancePosition, int targetSceneId)
        {
            GameObject doorObject = holder.Child(name, position);
            GameObject doorOpen = doorObject.Child("DoorOpen", new Vector3(1.5f, 0f, 0f));
            GameObject doorClosed = doorObject.Child("DoorClosed");
            GameObject entrance = holder.Child(name + "Entrance", entrancePosition);
            // Touch boxes only: items carried over them do not see them.
            doorOpen.layer = doorClosed.layer = entrance.layer = LayerMask.NameToLayer("Ignore Raycast");
            return doorObject.AddComponent<SceneDoorByTweener>()
                .Set("targetSceneID", targetSceneId)
                .Set("isOpen", true)
                .Set("soundOpening", "Door_Open")
                .Set("soundClosing", "Door_Close")
                .Set("receiverDoorOpen", TownEditor.Touchable(doorOpen, new Vector2(1f, 1f)))
                .Set("receiverDoorClosed", TownEditor.Touchable(doorClosed, new Vector2(1f, 1f)))
                .Set("receiverEntrance", TownEditor.Touchable(entrance, new Vector2(1.5f, 2f)));
        }

        /// <summary>A static saveable object with the id the editor gave it.</summary>
        private static T Static<T>(T saveable, string id, SceneUidHelper uidHelper) where T : SaveableObjectStatic
        {
            return saveable.Set("staticDataID", id).Set("uidHelper", uidHelper);
        }
    }
}
