// Stand-in for the Java class com.unity3d.player.UnityPlayer: its currentActivity (a harmless Activity) and
// UnitySendMessage, by which the Java plugins answer a GameObject by name on the next frame.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace AndroidStandIns
{
    [JavaClass("com.unity3d.player.UnityPlayer")]
    public class UnityPlayer
    {
        private static readonly List<Action> queued = new List<Action>();

        /// <summary>The running activity.</summary>
        public static readonly Activity currentActivity = new Activity();

        /// <summary>
        /// Sends a message to a GameObject found by name (GameObject.Find(name).SendMessage(method, message)), at
        /// the start of the next frame on the main thread, as the engine does for its Java side.
        /// </summary>
        public static void UnitySendMessage(string gameObjectName, string methodName, string message)
        {
            RunNextFrame(() =>
            {
                GameObject go = GameObject.Find(gameObjectName);
                if (go == null)
                {
                    Debug.LogWarning("SendMessage: object " + gameObjectName + " not found!");
                    return;
                }
                go.SendMessage(methodName, message, SendMessageOptions.DontRequireReceiver);
            });
        }

        /// <summary>Runs an answer of the Java side at the start of the next frame, on the main thread.</summary>
        public static void RunNextFrame(Action action)
        {
            lock (queued)
            {
                queued.Add(action);
            }
            Engine.OnFrameStart -= RunQueued;
            Engine.OnFrameStart += RunQueued;
        }

        private static void RunQueued()
        {
            Action[] list;
            lock (queued)
            {
                list = queued.ToArray();
                queued.Clear();
            }
            foreach (Action a in list)
            {
                try
                {
                    a();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                }
            }
        }
    }

    /// <summary>An Android activity whose calls are harmless: work posted to the UI thread runs at once.</summary>
    [JavaClass("android.app.Activity")]
    public class Activity
    {
        public void runOnUiThread(AndroidJavaRunnable runnable)
        {
            if (runnable != null) runnable();
        }

        public string getPackageName()
        {
            return Application.identifier;
        }
    }
}
