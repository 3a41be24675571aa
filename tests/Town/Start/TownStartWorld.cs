// Tests: a fresh Town world for the start, save and area tests: the engine emptied, the game's statics
// of the emptied world forgotten (they live across scene loads in a game), the host's scenes and
// prefabs registered, and helpers to play from the start, begin a new run and run until something holds.
using System;
using DRATEREX.Town.Core;
using TownHost.Town;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace TownTests
{
    public sealed class TownStartWorld : IDisposable
    {
        public readonly World World;

        public TownStartWorld()
        {
            World = new World();
            TownTestKit.ForgetStatics();
        }

        /// <summary>A tap on a main UI button's place (seen through the main UI's camera).</summary>
        public static void TapMainUI(Vector3 localPlace)
        {
            Camera uiCamera = MainUI.Instance.GetComponentInChildren<Camera>();
            TownTestKit.Tap(TownEditor.ScreenPoint(uiCamera, TownPrefabs.UIOrigin + localPlace));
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
            SkipIntroAndPlay();
        }

        /// <summary>
        /// In the start scene, a tap skips the intro and a tap on the play button plays; true once the main
        /// area is loaded.
        /// </summary>
        public static bool SkipIntroAndPlay()
        {
            TownTestKit.Tap(new Vector2(Screen.width / 2f, Screen.height / 2f));
            Engine.RunFor(0.5f);
            TownTestKit.Tap(Camera.main, TownScenes.PlayButtonPosition);
            return RunUntil(() => InScene(TownScenes.MainArea));
        }

        /// <summary>
        /// Ends this run as the game would be closed (OnApplicationQuit saves) and begins a new run in
        /// the same data folder: a fresh engine and statics, the host's scenes registered again.
        /// </summary>
        public static void NewRun()
        {
            Engine.SendApplicationMessage("OnApplicationQuit");
            TownTestKit.ResetWorld();
            TownHost.Scenes.RegisterAll();
        }

        /// <summary>The shared folder's save file (the AppLinker stand-in's external storage).</summary>
        public static string SaveFile
        {
            get { return System.IO.Path.Combine(Application.persistentDataPath, "external", "savedata.json"); }
        }

        /// <summary>A finger put down on one world point, moved to another over ten frames, and lifted; then the seconds given.</summary>
        public static void DragWorld(Vector3 from, Vector3 to, float after = 1f)
        {
            TownTestKit.Drag(Camera.main, from, to, 10, 0);
            Engine.RunFor(after);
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
            TownTestKit.ForgetStatics();
        }
    }
}
