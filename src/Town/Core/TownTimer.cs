/*
 * Runs countdown timers that call back when they expire, and lets timers be stopped, paused and
 * resumed by integer id. The static methods create one hidden GameObject on first use and keep it
 * across scene loads. Every call goes through that single instance. Timers move between a running
 * dictionary, which Update counts down, and an on-hold dictionary, which is frozen. When the
 * application resumes after a pause, running timers are shortened by the real time spent paused,
 * while held timers keep their remaining time.
 */
using UnityEngine;
using System.Collections.Generic;

namespace DRATEREX.Town.Core
{
    public class TownTimer : MonoBehaviour
    {
        static TownTimer _instance;

        /// <summary>
        /// Creates the host object lazily on first access, so no scene setup is needed before
        /// StartTimer.
        /// </summary>
        static TownTimer Instance
        {
            get
            {
                if (_instance == null)
                {
                    GameObject timerObj = new GameObject("TownTimer");
                    _instance = timerObj.AddComponent<TownTimer>();
                    DontDestroyOnLoad(timerObj);
                }

                return _instance;
            }
        }

        class Timer
        {
            public float Countdown;
            public System.Action Callback;

            public Timer(float countdown, System.Action callback)
            {
                Countdown = countdown;
                Callback = callback;
            }
        }

        Dictionary<int, Timer> runningTimers = new Dictionary<int, Timer>();
        Dictionary<int, Timer> onHoldTimers = new Dictionary<int, Timer>();
        /// <summary>
        /// Update fills this with a copy of the running timers each frame. Callbacks can then start
        /// or stop timers without changing the collection being iterated.
        /// </summary>
        Dictionary<int, Timer> tempDic;

        /// <summary>
        /// Holds the real time at which the application paused. It is null while the application is
        /// not paused.
        /// </summary>
        float? holdOnTime;

        /// <summary>
        /// Returns the new timer's id. When autoStart is false, the timer waits on hold until
        /// ResumeTimer is called with that id.
        /// </summary>
        public static int StartTimer(float time, System.Action callback, bool autoStart = true)
        {
            return Instance._Start(new Timer(time, callback), autoStart);
        }

        /// <summary>
        /// Returns the countdown left when the timer is removed, which may be at or below zero. For
        /// an unknown id, it returns 0.
        /// </summary>
        public static float StopTimer(int id)
        {
            return Instance._Stop(id);
        }

        public static void PauseTimer(int id)
        {
            Instance._Pause(id);
        }

        public static void ResumeTimer(int id)
        {
            Instance._Resume(id);
        }

        int _Start(Timer timer, bool autoStart)
        {
            int newId = GetNewID();

            if (autoStart)
            {
                runningTimers.Add(newId, timer);
            }
            else
            {
                onHoldTimers.Add(newId, timer);
            }

            return newId;
        }

        float _Stop(int id)
        {
            float remainingTime = 0f;

            if (runningTimers.ContainsKey(id))
            {
                remainingTime = runningTimers[id].Countdown;
                runningTimers.Remove(id);
            }
            else if (onHoldTimers.ContainsKey(id))
            {
                remainingTime = onHoldTimers[id].Countdown;
                onHoldTimers.Remove(id);
            }

            return remainingTime;
        }

        void _Pause(int id)
        {
            Timer t;
            if (runningTimers.TryGetValue(id, out t))
            {
                runningTimers.Remove(id);
                onHoldTimers.Add(id, t);
            }
        }

        void _Resume(int id)
        {
            Timer t;
            if (onHoldTimers.TryGetValue(id, out t))
            {
                onHoldTimers.Remove(id);
                runningTimers.Add(id, t);
            }
        }

        int GetNewID()
        {
            // Picks random ids from 0 to 9999 until it finds one that neither dictionary holds, so
            // two live timers never share an id.
            int newId = -1;
            do
            {
                newId = Random.Range(0, 10000);
            } while (runningTimers.ContainsKey(newId) || onHoldTimers.ContainsKey(newId));

            return newId;
        }

        void OnApplicationPause(bool pause)
        {
            if (pause)
            {
                holdOnTime = Time.realtimeSinceStartup;
            }
            else
            {
                 if (holdOnTime != null)
                {
                    // Example: a pause that starts at 10.0 s real time and ends at 14.5 s gives
                    // 4.5. A running timer with 6 s left then has 1.5 s left.
                    float holdDuration = Time.realtimeSinceStartup - holdOnTime.Value;
                    holdOnTime = null;

                    foreach(Timer t in this.runningTimers.Values)
                    {
                        t.Countdown -= holdDuration;
                    }
                }
            }
        }

        void Update()
        {
            tempDic = new Dictionary<int, Timer>(runningTimers);

            foreach (KeyValuePair<int, Timer> timer in tempDic)
            {
                // A timer fires on the first frame after its countdown has reached zero or below.
                // Example: with 0.05 s left and 0.033 s frames, the countdown goes to 0.017, then
                // to -0.016, and the callback runs on the third frame.
                if (timer.Value.Countdown > 0)
                {
                    timer.Value.Countdown -= Time.deltaTime;
                }
                else
                {
                    Timer t = timer.Value;

                    // The timer is removed before its callback runs, so the callback can start a
                    // new timer with no clash.
                    runningTimers.Remove(timer.Key);

                    if (t.Callback != null)
                    {
                        t.Callback();
                        t.Callback = null;
                    }
                }
            }
        }
    }
} // namespace DRATEREX.Town.Core
