// Tests: what the Town test worlds (Core, Street, Pets, Holiday), the host-scene tests and the touch tests share:
// entering an area, input lines read as the host reads them, touches on world and screen points, the main camera,
// finding items and scene objects, the sound players and manager prefabs a scene holds, statics forgotten, and a
// save-data round trip.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using DRATEREX.Town;
using DRATEREX.Town.Core;
using TownHost;
using TownHost.Town;
using UnityEngine;
using Xunit;
using ZenvoRix;

namespace TownTests
{
    /// <summary>Helpers the Town test worlds and tests share.</summary>
    public static class TownTestKit
    {
        // Input lines that tests of several files run (screen points; screen = (960 + 108 x, 540 + 108 y) for a
        // world point at the start view), as the README gives them.
        /// <summary>The dock button: the camera goes down by 3.8 to show the dock.</summary>
        public const string OpenDockLines = "touch 96 108\nwait 0.1\nrelease\nwait 1.5";
        /// <summary>
        /// The calf (on the floor, touched at its left, clear of the piglet on the shelf behind it) put back in the open
        /// dock, which also holds the other areas' animals (the Park's cat and kitten, House1's piglet): it is parked at 3.
        /// </summary>
        public const string PutBackLines = "touch 820 626\nwait 0.1\nmove 850 560\nwait 0.1\nmove 906 486\nwait 0.5\nrelease\nwait 1.5";
        /// <summary>Arcade: the coin dragged into the coin slot; the slot slides it in and the round starts.</summary>
        public const string CoinLines = "touch 1176 324\nwait 0.1\nmove 1176 540\nwait 0.1\nmove 1176 756\nwait 0.5\nrelease\nwait 5";
        /// <summary>Pet store: the pet food carried up to the pet's mouth (0.8, -1): the pet eats it (about 1 s after the release, once it has moved into the mouth), and poops 2 s after eating.</summary>
        public const string PetFoodLines = "touch 636 216\nwait 0.1\nmove 800 300\nwait 0.1\nmove 1046 432\nwait 0.1\nrelease\nwait 4";
        /// <summary>Shopping mall: the violin case tapped: it opens (a second tap closes it).</summary>
        public const string ViolinCaseLines = "touch 906 151\nwait 0.1\nrelease\nwait 1";
        /// <summary>Shopping mall (case open): the violin put into the case: it snaps into its pose there.</summary>
        public const string ViolinLines = "touch 1122 173\nwait 0.1\nmove 1030 160\nwait 0.1\nmove 906 151\nwait 0.1\nrelease\nwait 1";
        /// <summary>Playground: the egg's lid put on the egg's top: the egg closes.</summary>
        public const string EggLidLines = "touch 636 162\nwait 0.1\nmove 636 350\nwait 0.1\nmove 636 513\nwait 0.1\nrelease\nwait 1";
        /// <summary>Playground (egg closed): the egg tapped below its lid: it opens (its sound) and the lid comes off.</summary>
        public const string EggTapLines = "touch 636 400\nwait 0.1\nrelease\nwait 1";
        // Park: the input lines that seat the animal in the car (the animal is touched low on its body, right
        // of the toy ball, and carried up until its feet stand on the seat), then drag the car with its rider (tyres turn).
        public const string ParkCarSeatLines = "touch 1035.6 442.8\nwait 0.05\nmove 1035.6 540\nwait 0.05\nmove 1035.6 637.2\nwait 0.05\nmove 1035.6 734.4\nwait 0.05\nmove 1035.6 831.6\nwait 0.05\nmove 1035.6 928.8\nwait 0.05\nrelease\nwait 1";
        /// <summary>Street1: the hat dragged onto Zenle's head.</summary>
        public const string HatLines = "touch 1122 918\nwait 0.1\nmove 1260 720\nwait 0.1\nmove 1392 518\nwait 0.5\nrelease\nwait 1";

        private const BindingFlags Any = BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic;

        /// <summary>
        /// Runs a check in a Town area of a game, entered through TownLoader as the host's --game/--scene enter it;
        /// the game's name is put back afterwards.
        /// </summary>
        public static void InArea(Games game, Enum scene, Action<TownStartWorld> check)
        {
            Games before = TownGameName.GameName;
            TownGameName.GameName = game;
            try
            {
                using (TownStartWorld town = new TownStartWorld())
                {
                    Enter(game, scene);
                    check(town);
                }
            }
            finally
            {
                TownGameName.GameName = before;
            }
        }

        /// <summary>Enters a Town area of a game through TownLoader, as a door or the map does, and lets it settle a second.</summary>
        public static void Enter(Games game, Enum scene)
        {
            TownLoader.LoadSceneWithId((int)game + Convert.ToInt32(scene));
            Assert.True(TownStartWorld.RunUntil(() => TownStartWorld.InScene(scene.ToString())));
            Engine.RunFor(1f);
        }

        /// <summary>The scene's active item of this id (a prefab placed by the save data) that pick takes (the first without one), or null.</summary>
        public static T Item<T>(int itemId, Func<T, bool> pick = null) where T : ItemDraggable
        {
            foreach (ItemBase item in LocalSceneManager.Instance.ActiveItems)
            {
                if (item.ItemId == itemId && item is T && item.gameObject.activeInHierarchy && (pick == null || pick((T)item))) return (T)item;
            }
            return null;
        }

        /// <summary>The scene's animal of this type (the shared animal prefab).</summary>
        public static Animal Animal(AnimalType type)
        {
            return Item<Animal>(CorePurposes.AnimalId, a => a.AnimalVisual.GetAnimalType() == type);
        }

        /// <summary>Input lines as the host reads them: the lines up to a wait act in one frame.</summary>
        public static void Lines(string lines)
        {
            foreach (string raw in lines.Split('\n'))
            {
                string[] p = raw.Trim().Split(' ');
                float x = p.Length > 1 ? float.Parse(p[1], CultureInfo.InvariantCulture) : 0f;
                float y = p.Length > 2 ? float.Parse(p[2], CultureInfo.InvariantCulture) : 0f;
                switch (p[0])
                {
                    case "touch": Input.SimulateTouch(new Vector2(x, y)); break;
                    case "move": Input.SimulateMove(new Vector2(x, y)); break;
                    case "release": Input.SimulateRelease(); break;
                    case "wait": Engine.Frame(); Engine.RunFor(x); break;
                }
            }
        }

        /// <summary>A finger put down on a world point and lifted the next frame, then the frames given to settle.</summary>
        public static void Tap(Camera camera, Vector3 world, int settleFrames = 1)
        {
            Tap(ScreenPoint(camera, world.x, world.y), settleFrames);
        }

        /// <summary>A finger put down on a screen point and lifted the next frame, then the frames given to settle.</summary>
        public static void Tap(Vector2 screen, int settleFrames = 1)
        {
            Input.SimulateTouch(screen);
            Engine.Frame();
            Input.SimulateRelease();
            for (int i = 0; i < settleFrames; i++) Engine.Frame();
        }

        /// <summary>A drag across the screen in steps a tenth of a second apart, as input lines give it.</summary>
        public static void DragScreen(Vector2 from, Vector2 to, float hold = 0.1f, float after = 2f)
        {
            Input.SimulateTouch(from);
            Engine.RunFor(0.1f);
            for (int i = 1; i <= 4; i++)
            {
                Input.SimulateMove(Vector2.Lerp(from, to, i / 4f));
                Engine.RunFor(0.1f);
            }
            Engine.RunFor(hold);
            Input.SimulateRelease();
            Engine.RunFor(after);
        }

        /// <summary>A finger put down on one world point and moved in steps (a frame each) to another, still down.</summary>
        public static void Press(Camera camera, Vector3 from, Vector3 to, int steps)
        {
            Input.SimulateTouch(ScreenPoint(camera, from.x, from.y));
            Engine.Frame();
            for (int i = 1; i <= steps; i++)
            {
                Vector3 p = Vector3.Lerp(from, to, i / (float)steps);
                Input.SimulateMove(ScreenPoint(camera, p.x, p.y));
                Engine.Frame();
            }
        }

        /// <summary>A finger carried from one world point to another in steps and lifted, then the frames given to settle.</summary>
        public static void Drag(Camera camera, Vector3 from, Vector3 to, int steps, int settleFrames = 1)
        {
            Press(camera, from, to, steps);
            Input.SimulateRelease();
            for (int i = 0; i < settleFrames; i++) Engine.Frame();
        }

        /// <summary>Runs frames until the given seconds of game time have passed.</summary>
        public static void Wait(float seconds)
        {
            float end = Time.time + seconds;
            while (Time.time < end) Engine.Frame();
        }

        /// <summary>
        /// Forgets what a game keeps for the process's life (World's reset: the singletons, events and caches) and the
        /// Town's other statics that outlive a scene, left pointing at an emptied world's objects or holding its state.
        /// </summary>
        public static void ForgetStatics()
        {
            World.ForgetProcessState();
            SetStatic(typeof(InvokeHelper), "runner", null);
            SetStatic(typeof(TownLoader), "isLoading", false);
            SetStatic(typeof(TownLoader), "previousSceneName", null);
            SetStatic(typeof(TownLoader), "pauseLoadWhiteScene", false);
            SetStatic(typeof(SaveDataManager), "saveDatabaseCache", null);
            SetStatic(typeof(SaveDataManager), "defaultDatabaseCache", string.Empty);
            // The game a process starts as (a new run of another game is another app).
            SetStatic(typeof(SaveDataManager), "CurrentGameName", LinkerGameGlobalManager.GameName.ToString());
            SetStatic(typeof(ScenePortal), "SwitchScenePortalID", -1);
            typeof(DRATEREX.Town.Street.StreetMusicPlayer).GetProperty("Instance").SetValue(null, null);
            typeof(TownMusicPlayer).GetProperty("IMusicPlayerInsance").SetValue(null, null);
            CameraControllerNavigationItem.ItemQueue.Clear();
            TownGameSettings.DPBaseLaunched = false;
            LinkerGameGlobalManager.CurrentSeason = TownSeason.Normal;
            LinkerGameGlobalManager.TargetPlatform = PlatformType.IOS;
            // The launch's WeChat follow popup would come over whatever a test drives once its image is
            // downloaded; the WeChat test turns it back on.
            LinkerGameGlobalManager.IsFirstWeChatPopUp = false;
        }

        /// <summary>An emptied engine with the statics forgotten.</summary>
        public static void ResetWorld()
        {
            Engine.Reset();
            ForgetStatics();
        }

        /// <summary>An orthographic main camera at (0, 0, -10) looking along +z, 10 units high.</summary>
        public static Camera MakeCamera()
        {
            GameObject go = new GameObject("Main Camera");
            go.tag = "MainCamera";
            go.transform.position = new Vector3(0f, 0f, -10f);
            Camera cam = go.AddComponent<Camera>();
            cam.orthographic = true;
            cam.orthographicSize = 5f;
            return cam;
        }

        public static Vector2 ScreenPoint(Camera cam, float x, float y)
        {
            Vector3 p = cam.WorldToScreenPoint(new Vector3(x, y, 0f));
            return new Vector2(p.x, p.y);
        }

        /// <summary>The component T of the scene object of this name.</summary>
        public static T Find<T>(string name) where T : Component
        {
            return GameObject.Find(name).GetComponent<T>();
        }

        /// <summary>The scene manager's front plan (where a carried item is drawn), initialized.</summary>
        public static ItemDraggableFrontPlan MakeFrontPlan(GameObject sceneObject)
        {
            ItemDraggableFrontPlan frontPlan = sceneObject.Child("FrontPlan").AddComponent<ItemDraggableFrontPlan>();
            frontPlan.Set("frontPlanTransform", frontPlan.transform);
            frontPlan.Initialize();
            return frontPlan;
        }

        /// <summary>Sets a static field (a singleton the last test's world left behind).</summary>
        public static void SetStatic(Type type, string field, object value)
        {
            type.GetField(field, BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Static).SetValue(null, value);
        }

        /// <summary>A sound player with one list ("Sounds") of looping placeholder sounds, initialized.</summary>
        public static SoundPlayer MakePlayer(GameObject owner, string[] soundNames)
        {
            SoundPlayer player = owner.AddComponent<SoundPlayer>();
            PetsAreas.AddSounds(owner, "Sounds", soundNames);
            player.Initialize();
            return player;
        }

        /// <summary>The item sound manager (its own player knows the sounds), made the singleton; returns its player.</summary>
        public static SoundPlayer MakeItemSoundManager(string[] soundNames)
        {
            GameObject itemSoundObject = new GameObject("ItemSoundManager");
            SoundPlayer itemSounds = MakePlayer(itemSoundObject, soundNames);
            ItemSoundManager itemSoundManager = itemSoundObject.AddComponent<ItemSoundManager>();
            itemSoundManager.Initialize();
            SetStatic(typeof(ItemSoundManager), "_instance", itemSoundManager);
            return itemSounds;
        }

        /// <summary>A sound player with a general list (the sounds given, looping) and an empty custom list, initialized.</summary>
        public static SoundPlayer MakeSoundPlayer(GameObject go, params string[] soundNames)
        {
            SoundList general = go.Child("General").AddComponent<SoundList>();
            general.sounds = TownEditor.LoopingSounds(soundNames);
            go.Child("Custom").AddComponent<SoundList>();
            SoundPlayer player = go.AddComponent<SoundPlayer>();
            player.Initialize();
            return player;
        }

        /// <summary>The item sound manager's prefab (Resources "Managers/ItemSoundManager") knowing the sounds given.</summary>
        public static ItemSoundManager ItemSoundManagerPrefab(string[] soundNames)
        {
            return Engine.BuildAsset(() =>
            {
                GameObject go = new GameObject("ItemSoundManager");
                SoundList general = go.Child("General").AddComponent<SoundList>();
                general.sounds = TownEditor.LoopingSounds(soundNames);
                go.Child("Custom").AddComponent<SoundList>();
                go.AddComponent<SoundPlayer>();
                return go.AddComponent<ItemSoundManager>();
            });
        }

        /// <summary>The items' visual-effects prefab (Resources "Managers/VisualEffectsManager"), as the host builds it.</summary>
        public static ItemDraggableVisualEffects VisualEffectsPrefab()
        {
            return Engine.BuildAsset(() => TownEditor.VisualEffects<ItemDraggableVisualEffects>(new GameObject("VisualEffectsManager")));
        }

        /// <summary>Writes save data as the game's storage does (types by name) and reads it back.</summary>
        public static SaveData RoundTrip(SaveData data)
        {
            string path = System.IO.Path.GetTempFileName();
            DataStorage.StoreObjectToFile(new List<SaveData> { data }, path);
            string json = System.IO.File.ReadAllText(path);
            System.IO.File.Delete(path);
            object read;
            Xunit.Assert.True(DataStorage.LoadObjectFromString(json, typeof(List<SaveData>), out read), json);
            return ((List<SaveData>)read)[0];
        }
    }
}
