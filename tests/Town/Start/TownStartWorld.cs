// Tests: a fresh Town world for the start, save and area tests: the engine emptied, the game's statics
// of the emptied world forgotten (they live across scene loads in a game), the host's scenes and
// prefabs registered, and helpers to tap screen points and run until something holds.
using System;
using System.Reflection;
using DRATEREX.Town;
using DRATEREX.Town.Core;
using TownHost.Town;
using UnityEngine;
using UnityEngine.SceneManagement;
using ZenvoRix;

namespace TownTests
{
    public sealed class TownStartWorld : IDisposable
    {
        public readonly World World;

        public TownStartWorld()
        {
            World = new World();
            ForgetStatics();
        }

        /// <summary>
        /// Forgets the singletons and caches of the game that outlive a scene (the engine stand-in's
        /// reset destroys their objects, but plain statics keep pointing at them).
        /// </summary>
        public static void ForgetStatics()
        {
            SetStatic(typeof(DPInput), "initialized", false);
            SetStatic(typeof(DPInput), "instance", null);
            SetStatic(typeof(ItemDraggablePoolManager), "instance", null);
            SetStatic(typeof(IAPManager), "_instance", null);
            SetStatic(typeof(TownLoader), "isLoading", false);
            SetStatic(typeof(TownLoader), "previousSceneName", null);
            SetStatic(typeof(TownLoader), "pauseLoadWhiteScene", false);
            SetStatic(typeof(SaveDataManager), "saveDatabaseCache", null);
            SetStatic(typeof(SaveDataManager), "defaultDatabaseCache", string.Empty);
            SetStatic(typeof(ScenePortal), "SwitchScenePortalID", -1);
            SetStatic(typeof(DRATEREX.Town.Street.StreetMusicPlayer), null, null);
            typeof(DRATEREX.Town.Street.StreetMusicPlayer).GetProperty("Instance").SetValue(null, null);
            typeof(TownMusicPlayer).GetProperty("IMusicPlayerInsance").SetValue(null, null);
            LinkerGameGlobalManager.CurrentSeason = TownSeason.Normal;
            LinkerGameGlobalManager.TargetPlatform = PlatformType.IOS;
            // The launch's WeChat follow popup would come over whatever a test drives once its image is
            // downloaded; the WeChat test turns it back on.
            LinkerGameGlobalManager.IsFirstWeChatPopUp = false;
            ResourceManager.ClearLoadedAssets();
        }

        private static void SetStatic(Type type, string field, object value)
        {
            if (field == null) return;
            FieldInfo f = type.GetField(field, BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public);
            if (f == null) throw new MissingFieldException(type.Name, field);
            f.SetValue(null, value);
        }

        /// <summary>A finger down on a screen point, lifted a frame later.</summary>
        public static void Tap(Vector2 screen)
        {
            Input.SimulateTouch(screen);
            Engine.Frame();
            Input.SimulateRelease();
            Engine.Frame();
        }

        /// <summary>A tap on a world point seen through the main camera.</summary>
        public static void TapWorld(Vector3 world)
        {
            Tap(TownEditor.ScreenPoint(Camera.main, world));
        }

        /// <summary>A tap on a main UI button's place (seen through the main UI's camera).</summary>
        public static void TapMainUI(Vector3 localPlace)
        {
            Camera uiCamera = MainUI.Instance.GetComponentInChildren<Camera>();
            Tap(TownEditor.ScreenPoint(uiCamera, TownPrefabs.UIOrigin + localPlace));
        }

        /// <summary>Runs frames until the condition holds; false after the seconds given.</summary>
        public static bool RunUntil(Func<bool> condition, float seconds = 10f)
        {
            return Engine.RunUntil(condition, seconds);
        }

        /// <summary>True when the active scene is the one named and its load has ended.</summary>
        public static bool InScene(string name)
        {
            return SceneManager.GetActiveScene().name == name && !TownLoader.IsLoading();
        }

        /// <summary>
        /// From the start scene into the main area: a tap skips the intro, a tap on the play button
        /// plays; runs until the main area is loaded.
        /// </summary>
        public static void PlayFromStart()
        {
            SceneManager.LoadScene(TownScenes.Start);
            Engine.Frame();
            Engine.Frame();
            Tap(new Vector2(Screen.width / 2f, Screen.height / 2f));
            Engine.RunFor(0.5f);
            TapWorld(TownScenes.PlayButtonPosition);
            RunUntil(() => InScene(TownScenes.MainArea));
        }

        /// <summary>
        /// Ends this run as the game would be closed (OnApplicationQuit saves) and begins a new run in
        /// the same data folder: a fresh engine and statics, the host's scenes registered again.
        /// </summary>
        public static void NewRun()
        {
            Engine.SendApplicationMessage("OnApplicationQuit");
            Engine.Reset();
            ForgetStatics();
            TownHost.Scenes.RegisterAll();
        }

        /// <summary>The item of the main area with this id, or null.</summary>
        public static ItemDraggable FindItem(int itemId)
        {
            foreach (ItemBase item in LocalSceneManager.Instance.ActiveItems)
            {
                if (item is ItemDraggable && item.ItemId == itemId && item.gameObject.activeInHierarchy) return (ItemDraggable)item;
            }
            return null;
        }

        /// <summary>The shared folder's save file (the AppLinker stand-in's external storage).</summary>
        public static string SaveFile
        {
            get { return System.IO.Path.Combine(Application.persistentDataPath, "external", "savedata.json"); }
        }

        /// <summary>A finger put down on one world point, moved to another over a few frames, and lifted.</summary>
        public static void DragWorld(Vector3 from, Vector3 to, int steps = 10)
        {
            Camera cam = Camera.main;
            Input.SimulateTouch(TownEditor.ScreenPoint(cam, from));
            Engine.Frame();
            for (int i = 1; i <= steps; i++)
            {
                Input.SimulateMove(TownEditor.ScreenPoint(cam, Vector3.Lerp(from, to, i / (float)steps)));
                Engine.Frame();
            }
            Input.SimulateRelease();
            Engine.RunFor(1f);
        }

        /// <summary>A main UI button pressed as a child would: a tap to wobble, a second tap to confirm.</summary>
        public static void PressMainUI(Vector3 localPlace)
        {
            // The buttons slide in a second after a scene is shown, over a second.
            Engine.RunFor(2.5f);
            TapMainUI(localPlace);
            Engine.RunFor(0.3f);
            TapMainUI(localPlace);
        }

        public void Dispose()
        {
            World.Dispose();
            ForgetStatics();
        }
    }
}
