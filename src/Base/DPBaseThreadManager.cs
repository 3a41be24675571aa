using System;
using System.Collections.Generic;
using System.Threading;
using UnityEngine;

namespace DRATEREX.Base
{
    /// <summary>
    /// Runs work on a pool thread and hands results back to the main thread, where the engine's
    /// objects may be touched. Queued actions run in the next frame's Update, in order.
    /// </summary>
    public class DPBaseThreadManager : MonoBehaviour
    {
        #region Members

        private static DPBaseThreadManager instance;

        private static readonly object queueLock = new object();
        private static readonly List<Action> mainThreadQueue = new List<Action>();
        private readonly List<Action> currentActions = new List<Action>();

        #endregion

        #region Public Methods

        /// <summary>
        /// Call from the main thread: it also makes sure the main-thread dispatcher exists, so the
        /// work can queue its results with QueueOnMainThread.
        /// </summary>
        public static void RunAsync(Action action)
        {
            EnsureInstance();
            ThreadPool.QueueUserWorkItem(_ =>
            {
                try
                {
                    action();
                }
                catch (Exception exception)
                {
                    DPLogger.LogError(typeof(DPBaseThreadManager).Name, exception.ToString());
                }
            });
        }

        /// <summary>
        /// Safe to call from any thread.
        /// </summary>
        public static void QueueOnMainThread(Action action)
        {
            lock (queueLock)
            {
                mainThreadQueue.Add(action);
            }
        }

        /// <summary>
        /// Creates the dispatcher if the world has none; call from the main thread.
        /// </summary>
        public static void EnsureInstance()
        {
            if (instance == null)
            {
                var container = new GameObject(typeof(DPBaseThreadManager).Name);
                instance = container.AddComponent<DPBaseThreadManager>();
                DontDestroyOnLoad(container);
            }
        }

        #endregion

        #region Unity Callbacks

        private void Update()
        {
            lock (queueLock)
            {
                currentActions.Clear();
                currentActions.AddRange(mainThreadQueue);
                mainThreadQueue.Clear();
            }

            foreach (var action in currentActions)
            {
                action();
            }
            currentActions.Clear();
        }

        #endregion
    }
}
