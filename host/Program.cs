// Host: the start. Plays the engine's part: registers the scenes, runs the player loop, feeds input from
// standard input and prints the engine log.
using System;
using System.Collections.Concurrent;
using System.Globalization;
using System.Threading;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace TownHost
{
    public static class Program
    {
        private const string Usage =
            "usage: dotnet run --project host [-- [--game Street|Mall|Holiday|Pets] [--scene NAME]]\n" +
            "  --game NAME   which of the Town's sister games this run is (default Street)\n" +
            "  --scene NAME  start at a named scene instead of the boot scene and splash (behind the licence check)\n" +
            "input lines: touch X Y | move X Y | release | key NAME down|up | popup N | qa | wechat ID | wait SECONDS | quit\n" +
            "  popup N       press button N of the Android native popup on screen (0 the first, 1 the second)\n" +
            "  qa            QATestUIController.Instance.ToggleQAUI(): open or close the QA test panel, as a tester would\n" +
            "  wechat ID     in WeChat, the user (open id ID) follows the game's account and authorizes the subscription";

        /// <summary>
        /// Arguments are read left to right, and a later --scene or --game replaces an earlier one.
        /// A --scene or --game with no value after it is ignored.
        /// </summary>
        public static int Main(string[] args)
        {
            string scene = null;
            for (int i = 0; i < args.Length; i++)
            {
                if (args[i] == "--scene" && i + 1 < args.Length) scene = args[++i];
                else if (args[i] == "--game" && i + 1 < args.Length)
                {
                    // Enum.Parse is case-sensitive, so the name must match Usage's spelling. The
                    // game must be set before AreaId runs, because AreaId reads it.
                    DRATEREX.Town.Core.TownGameName.GameName = (DRATEREX.Town.Core.Games)Enum.Parse(typeof(DRATEREX.Town.Core.Games), args[++i]);
                }
                else if (args[i] == "--help")
                {
                    Console.WriteLine(Usage);
                    return 0;
                }
            }

            Engine.Reset();
            Backend.BackendServer.Start();
            // The scenes must be registered before any load below. With no --scene, build index 0,
            // the boot scene, starts the run.
            Scenes.RegisterAll();
            int areaId = AreaId(scene);
            if (scene == null) SceneManager.LoadScene(0);
            else if (areaId != 0) DRATEREX.Town.Core.TownLoader.LoadSceneWithId(areaId);
            else SceneManager.LoadScene(scene);

            BlockingCollection<string> lines = new BlockingCollection<string>();
            // Console.ReadLine blocks, so lines are read on a thread of their own, which keeps the
            // frame loop running. At end of input, CompleteAdding lets IsCompleted turn true once
            // the queue is drained.
            Thread reader = new Thread(() =>
            {
                string line;
                while ((line = Console.ReadLine()) != null) lines.Add(line);
                lines.CompleteAdding();
            });
            // As a background thread, it does not keep the process alive after Main returns.
            reader.IsBackground = true;
            reader.Start();

            // With piped input, frames run back to back with no sleep; from a console, each frame
            // sleeps FrameStep seconds.
            bool realTime = !Console.IsInputRedirected;
            float waitUntil = 0f;
            float endAt = float.MaxValue;
            while (!Engine.QuitRequested && Time.unscaledTime < endAt)
            {
                string line;
                // Lines are taken only once waitUntil is reached, and every command but wait
                // returns 0. For "touch 960 540", "wait 0.5", "release", the first two run in one
                // frame, and release waits until unscaledTime passes the wait's end.
                while (Time.unscaledTime >= waitUntil && lines.TryTake(out line))
                {
                    waitUntil = Command(line);
                }
                // After input ends and any wait passes, the run goes on for 10 more seconds of
                // unscaled time, unless Application.Quit ends it first. The MaxValue test sets the
                // end only once.
                if (lines.IsCompleted && Time.unscaledTime >= waitUntil && endAt == float.MaxValue)
                {
                    endAt = Time.unscaledTime + 10f;
                }
                Engine.Frame();
                if (realTime) Thread.Sleep((int)(Engine.FrameStep * 1000));
            }
            Backend.BackendServer.Stop();
            Console.WriteLine("Host: the run ended" + (Engine.QuitRequested ? " (Application.Quit)." : "."));
            return 0;
        }

        // The scene id of a Town area of this run's game by its scene name, 0 for other scenes. An area is
        // entered through TownLoader, as the game enters it, so that its LocalSceneManager is initialized.
        private static int AreaId(string scene)
        {
            // Candidate ids are the game's enum value plus 100, 200 and so on up to 9900. The
            // first one whose scene name matches wins, and a null scene skips the search.
            int game = (int)DRATEREX.Town.Core.TownGameName.GameName;
            for (int value = 100; value < 10000 && scene != null; value += 100)
            {
                if (DRATEREX.Town.Core.TownLoader.GetSceneName(game + value) == scene) return game + value;
            }
            return 0;
        }

        // Runs one input line; returns the game time until which the next lines wait.
        private static float Command(string line)
        {
            // Removing empty entries keeps extra spaces from shifting the arguments.
            string[] parts = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (parts.Length == 0) return 0f;
            try
            {
                switch (parts[0])
                {
                    case "touch":
                        Input.SimulateTouch(new Vector2(Number(parts[1]), Number(parts[2])));
                        break;
                    case "move":
                        Input.SimulateMove(new Vector2(Number(parts[1]), Number(parts[2])));
                        break;
                    case "release":
                        Input.SimulateRelease();
                        break;
                    case "key":
                        // "key Space" with no third word counts as down, and any third word other
                        // than "down" counts as up.
                        Input.SimulateKey((KeyCode)Enum.Parse(typeof(KeyCode), parts[1]), parts.Length < 3 || parts[2] == "down");
                        break;
                    case "popup":
                        PressNativePopup(int.Parse(parts[1], CultureInfo.InvariantCulture));
                        break;
                    case "qa":
                        QATestUIController.Instance.ToggleQAUI();
                        break;
                    case "wechat":
                        Backend.BackendServer.SetWeChatFollowing(parts[1], true);
                        AndroidStandIns.WeChatHelper.TestUserConfirms(parts[1]);
                        break;
                    case "wait":
                        // The wait is returned as an absolute unscaled time, not a duration.
                        return Time.unscaledTime + Number(parts[1]);
                    case "quit":
                        Application.Quit();
                        break;
                    default:
                        Console.WriteLine("Host: unknown input '" + line + "'.\n" + Usage);
                        break;
                }
            }
            catch (Exception e) when (e is IndexOutOfRangeException || e is FormatException || e is ArgumentException)
            {
                Console.WriteLine("Host: bad input '" + line + "'.\n" + Usage);
            }
            return 0f;
        }

        // Presses a button of the Android native popup on screen, as the user of the device would, and
        // says which dialog and button it was.
        private static void PressNativePopup(int button)
        {
            var shown = AndroidStandIns.UnityToAndroidBridge.Shown;
            if (shown.Count > 0)
            {
                // The most recently shown dialog is reported. Button 0 is named by its Yes text
                // and any other number by its No text, and the press is passed to the bridge even
                // when no dialog is shown.
                var dialog = shown[shown.Count - 1];
                Console.WriteLine("Host: native popup '" + dialog.Title + "' (" + dialog.Message + "): pressed " + button +
                                  " '" + (button == 0 ? dialog.Yes : dialog.No) + "'.");
            }
            AndroidStandIns.UnityToAndroidBridge.TestPressButton(button);
        }

        private static float Number(string text)
        {
            // The invariant culture makes "0.5" parse the same on every locale.
            return float.Parse(text, CultureInfo.InvariantCulture);
        }
    }
}
