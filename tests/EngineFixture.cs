// Tests: every test class that runs the engine stand-in joins this collection, since the engine is static.
using System;
using System.Collections.Generic;
using System.Collections;
using System.IO;
using System.Reflection;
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
            ForgetProcessState();
            Application.persistentDataPath = Path.Combine(Path.GetTempPath(), "town-tests-" + Guid.NewGuid().ToString("N"));
            Application.LogToConsole = false;
            Application.logMessageReceived += OnLog;
            TownHost.Scenes.RegisterAll();
        }

        /// <summary>
        /// A test stands for a fresh start of the game, but the game keeps some state for the process's life:
        /// its singletons, the event aggregator's events (and their subscribers), the loaded-resource cache,
        /// the input's and Flurry's set-up flags, the store's on-screen flag and the WeChat module's static events. Forgets them.
        /// </summary>
        internal static void ForgetProcessState()
        {
            const BindingFlags statics = BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
            foreach (Type type in typeof(DRATEREX.Town.Core.TownLoader).Assembly.GetTypes())
            {
                string ns = type.Namespace ?? "";
                if (type.ContainsGenericParameters || !(ns.StartsWith("DRATEREX") || ns.StartsWith("ZenvoRix") || ns.StartsWith("DPParentsLock") || ns == "")) continue;
                foreach (FieldInfo field in type.GetFields(statics))
                {
                    if (!field.IsInitOnly && !field.IsLiteral && field.FieldType == type && field.Name.TrimStart('_').ToLowerInvariant() == "instance")
                    {
                        field.SetValue(null, null);
                    }
                }
            }
            ((IDictionary)typeof(DRATEREX.Base.EventAggregator.DPBaseEventAggregator).GetField("_events", statics).GetValue(null)).Clear();
            ((IDictionary)typeof(ResourceManager).GetField("_loadedObjects", statics).GetValue(null)).Clear();
            typeof(ZenvoRix.DPInput).GetField("initialized", statics).SetValue(null, false);
            typeof(DRATEREX.Analytics.Core.Platforms.FlurrySDK.FlurryManager).GetField("_isInitialized", statics).SetValue(null, false);
            typeof(DRATEREX.IAP.Overlay.Unity.IAPModuleProxy).GetField("_onScreen", statics).SetValue(null, false);
            foreach (FieldInfo field in typeof(DRATEREX.WeChat.DPWeChat).GetFields(statics))
            {
                if (typeof(Delegate).IsAssignableFrom(field.FieldType)) field.SetValue(null, null);
            }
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
