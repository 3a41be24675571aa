// Stand-in for DOTween: the list of running tweens and the hidden updater object that advances them on
// the player loop.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace DG.Tweening.Core
{
    /// <summary>Hidden component (on a DontDestroyOnLoad object made on the first tween) that advances every tween each frame.</summary>
    public class DOTweenComponent : MonoBehaviour
    {
        private void Update()
        {
            TweenManager.Update(Time.deltaTime, Time.unscaledDeltaTime);
        }
    }

    /// <summary>Keeps the free (not sequenced) tweens and advances them.</summary>
    internal static class TweenManager
    {
        private static readonly List<Tween> tweens = new List<Tween>();
        private static DOTweenComponent updater;
        private static bool hadUpdater;

        /// <summary>Registers a new tween; makes the updater if there is none (or the world was reset).</summary>
        internal static void Add(Tween t)
        {
            EnsureUpdater();
            tweens.Add(t);
        }

        internal static void EnsureUpdater()
        {
            CheckWorldReset();
            if (updater != null) return;
            GameObject go = new GameObject("[DOTween]");
            updater = go.AddComponent<DOTweenComponent>();
            if (go.isAsset)
            {
                // Made while a prefab was being built: an asset never runs, so try again on the next tween.
                updater = null;
                return;
            }
            UnityEngine.Object.DontDestroyOnLoad(go);
            hadUpdater = true;
        }

        /// <summary>When the engine's world was emptied (Engine.Reset), the tweens of the old world go with it.</summary>
        private static void CheckWorldReset()
        {
            if (!hadUpdater || updater != null) return;
            foreach (Tween old in tweens.ToArray()) old.KillSilently();
            tweens.Clear();
            hadUpdater = false;
        }

        /// <summary>Takes a tween out of the free list when it is nested in a sequence.</summary>
        internal static void MakeSequenced(Tween t)
        {
            t.isSequenced = true;
            tweens.Remove(t);
        }

        /// <summary>Advances every free tween: scaled delta, or unscaled for independent-update tweens.</summary>
        internal static void Update(float deltaTime, float unscaledDeltaTime)
        {
            float scale = DOTween.timeScale;
            foreach (Tween t in tweens.ToArray())
            {
                if (!t.active || t.isSequenced) continue;
                if (DOTween.useSafeMode && t.TargetDestroyed)
                {
                    t.KillSilently();
                    continue;
                }
                if (!t.isPlaying) continue;
                try
                {
                    t.Advance((t.isIndependentUpdate ? unscaledDeltaTime : deltaTime) * scale);
                }
                catch (Exception e)
                {
                    if (!DOTween.useSafeMode) throw;
                    Debug.LogWarning("DOTween: a tween was killed after an error while updating it: " + e.Message);
                    t.KillSilently();
                }
            }
            tweens.RemoveAll(t => !t.active || t.isSequenced);
        }

        /// <summary>Free tweens whose target or id is the given object.</summary>
        internal static List<Tween> Filter(object targetOrId)
        {
            CheckWorldReset();
            return tweens.Where(t => t.active && !t.isSequenced && Matches(t, targetOrId)).ToList();
        }

        internal static bool Matches(Tween t, object targetOrId)
        {
            if (targetOrId == null) return false;
            if (ReferenceEquals(t.target, targetOrId)) return true;
            if (t.id != null && t.id.Equals(targetOrId)) return true;
            if (t.stringId != null && targetOrId is string s && s == t.stringId) return true;
            if (targetOrId is int i && t.intId == i) return true;
            return false;
        }
    }
}
