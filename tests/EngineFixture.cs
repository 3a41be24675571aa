// Tests: every test class that runs the engine stand-in joins this collection, since the engine is static.
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

namespace TownTests
{
    [CollectionDefinition("Engine", DisableParallelization = true)]
    public class EngineCollection
    {
    }

    /// <summary>A fresh world for one test: empty engine, own data folder, the host's scenes, the log kept.</summary>
    public sealed class World : IDisposable
    {
        public readonly List<string> Log = new List<string>();

        public World()
        {
            Engine.Reset();
            // The event aggregator keeps its events, and so their subscribers, for the process's life.
            ((System.Collections.IDictionary)typeof(DRATEREX.Base.EventAggregator.DPBaseEventAggregator)
                .GetField("_events", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).GetValue(null)).Clear();
            Application.persistentDataPath = Path.Combine(Path.GetTempPath(), "town-tests-" + Guid.NewGuid().ToString("N"));
            Application.LogToConsole = false;
            Application.logMessageReceived += OnLog;
            TownHost.Scenes.RegisterAll();
        }

        private void OnLog(string condition, string stackTrace, LogType type)
        {
            Log.Add(condition);
        }

        /// <summary>True when some log line contains the text.</summary>
        public bool Logged(string text)
        {
            return Log.Exists(l => l.Contains(text));
        }

        public void Dispose()
        {
            Application.logMessageReceived -= OnLog;
            Engine.Reset();
            try
            {
                Directory.Delete(Application.persistentDataPath, true);
            }
            catch (IOException)
            {
            }
        }
    }
}
