using System;
using System.Diagnostics;
using System.IO;
using System.Threading;
using UnityEngine;

namespace Tests.Base
{
    /// <summary>
    /// Shared set-up of the Base tests: an empty world with its own data folder, and a frame loop
    /// bounded by wall-clock time (the backend answers in real time, frames run faster).
    /// </summary>
    internal static class BaseTestSupport
    {
        public static string ResetWorld()
        {
            Engine.Reset();
            string folder = Path.Combine(Path.GetTempPath(), "town-base-tests", Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            Application.persistentDataPath = folder;
            return folder;
        }

        /// <summary>Runs frames until the condition holds or the wall-clock limit passes.</summary>
        public static bool RunUntil(Func<bool> condition, double wallSeconds = 20)
        {
            Stopwatch clock = Stopwatch.StartNew();
            while (!condition())
            {
                if (clock.Elapsed.TotalSeconds > wallSeconds) return false;
                Engine.Frame();
                Thread.Sleep(1);
            }
            return true;
        }
    }
}
