/*
 * Runs a callback after a delay in real seconds, ignoring time scale, by starting a coroutine on
 * one hidden GameObject that is created on first use and kept across scene loads. Invoke stores
 * each pending coroutine under a random id, and CancelInvoke uses that id to stop it. The entry is
 * removed when the callback runs or is cancelled.
 */
#region
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

#endregion

namespace DRATEREX.IAP.Overlay {
    public class DPIAPInvokeHelper : MonoBehaviour {
        private static DPIAPInvokeHelper instance;

        private readonly Dictionary<int, IEnumerator> invokes = new Dictionary<int, IEnumerator>();

        private static DPIAPInvokeHelper Instance {
            get {
                if (instance == null) {
                    instance = new GameObject(typeof(DPIAPInvokeHelper).Name).AddComponent<DPIAPInvokeHelper>();
                    DontDestroyOnLoad(instance.gameObject);
                }

                return instance;
            }
        }

        public void OnDestroy() {
            CancelAllInvokes();
        }

        public static void CancelInvoke(int id) {
            if (Instance.invokes.TryGetValue(id, out var enumerator) && enumerator != null) {
                Instance.StopCoroutine(enumerator);
                Instance.invokes.Remove(id);
            }
        }

        public static void CancelAllInvokes() {
            // Keys are copied first because CancelInvoke removes entries while this loop runs.
            var keys = new List<int>(Instance.invokes.Keys);
            foreach (var c in keys) CancelInvoke(c);

            Instance.invokes.Clear();
        }

        public static int Invoke(Action method, float waitingTime) {
            // A zero or negative delay runs the callback at once and returns -1, which no stored
            // id can equal.
            if (waitingTime <= 0f) {
                method();
                return -1;
            }

            var uniqueID = Instance.GetUniqueID();
            var enumerator = Instance.ExecuteMethodAfterSeconds(method, waitingTime, uniqueID);
            Instance.StartCoroutine(enumerator);
            // Adding after StartCoroutine is fine: the coroutine pauses at its first yield, so its
            // own Remove cannot run before this Add.
            Instance.invokes.Add(uniqueID, enumerator);
            return uniqueID;
        }

        private IEnumerator ExecuteMethodAfterSeconds(Action method, float waitingTime, int id) {
            yield return new WaitForSecondsRealtime(waitingTime);
            method();
            invokes.Remove(id);
        }

        private int GetUniqueID() {
            // Range excludes its upper bound, so ids lie between 0 and int.MaxValue - 1.
            var id = UnityEngine.Random.Range(0, int.MaxValue);
            while (invokes.ContainsKey(id)) id = UnityEngine.Random.Range(0, int.MaxValue);

            return id;
        }
    }
}
