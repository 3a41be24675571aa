// Stand-in for DOTween: Sequence, a timeline of nested tweens and intervals.
using System.Collections.Generic;
using System.Linq;
using DG.Tweening.Core;
using DG.Tweening.Core.Easing;

namespace DG.Tweening
{
    /// <summary>
    /// A timeline: nested tweens placed at positions (Append, Join, Insert) and
    /// intervals. The sequence's own ease, loops and callbacks apply to the whole timeline.
    /// </summary>
    public sealed class Sequence : Tween
    {
        /// <summary>An element of the timeline: a nested tween.</summary>
        internal sealed class Item
        {
            public float start;
            public float length;
            public Tween tween;
            public int order;
        }

        private readonly List<Item> items = new List<Item>();
        private List<Item> sorted = new List<Item>();
        private float lastInsertTime;
        private float lastTime;
        private int lastLoop;

        internal Sequence()
        {
            tweenType = TweenType.Sequence;
            easeType = Ease.Linear;
        }

        // --- building --------------------------------------------------------------------

        internal void InsertTween(float at, Tween t)
        {
            if (t == null || !t.active || t.isSequenced || ReferenceEquals(t, this)) return;
            TweenManager.MakeSequenced(t);
            t.sequenceParent = this;
            if (t.loops < 0) t.loops = 1;
            float start = at + (t.delayComplete ? 0f : t.delay);
            t.delay = 0f;
            t.elapsedDelay = 0f;
            t.delayComplete = true;
            t.autoKill = false;
            t.isPlaying = true;
            t.isSpeedBased = false;
            float length = t.FullDuration;
            AddItem(new Item { start = start, length = length, tween = t });
            lastInsertTime = at;
            if (start + length > duration) duration = start + length;
        }

        internal void AppendTween(Tween t)
        {
            InsertTween(duration, t);
        }

        internal void JoinTween(Tween t)
        {
            InsertTween(lastInsertTime, t);
        }

        internal void DoAppendInterval(float interval)
        {
            lastInsertTime = duration;
            duration += interval;
        }

        private void AddItem(Item item)
        {
            item.order = items.Count;
            items.Add(item);
            Resort();
        }

        private void Resort()
        {
            sorted = items.OrderBy(i => i.start).ThenBy(i => i.order).ToList();
        }

        // --- playing ---------------------------------------------------------------------

        /// <summary>Timeline time for a loop and position, with the sequence's yoyo and ease.</summary>
        private float TimelineTime(int loop, float pos)
        {
            if (duration <= 0f) return 0f;
            float p = pos / duration;
            if (loopType == LoopType.Yoyo && loop % 2 == 1) p = 1f - p;
            if (easeType != Ease.Linear || easeCurve != null || customEase != null) p = EaseManager.Evaluate(this, p);
            return p * duration;
        }

        internal override void ApplyAt(int previousLoop, int loop, float pos, bool callbacks)
        {
            float t = TimelineTime(loop, pos);
            if (loop < lastLoop)
            {
                MoveTimeline(lastTime, 0f, false);
                lastTime = 0f;
                lastLoop = 0;
            }
            while (lastLoop < loop)
            {
                float end = TimelineTime(lastLoop, duration);
                MoveTimeline(lastTime, end, callbacks);
                if (!active) return;
                lastLoop++;
                if (loopType == LoopType.Yoyo)
                {
                    lastTime = end;
                }
                else
                {
                    MoveTimeline(end, 0f, false);
                    lastTime = 0f;
                }
            }
            MoveTimeline(lastTime, t, callbacks);
            lastTime = t;
        }

        /// <summary>Moves the timeline from one time to another, positioning nested tweens and firing callbacks forward.</summary>
        private void MoveTimeline(float from, float to, bool callbacks)
        {
            Item[] snapshot = sorted.ToArray();
            if (to >= from)
            {
                foreach (Item item in snapshot)
                {
                    if (!active) return;
                    Tween tw = item.tween;
                    if (!tw.active || tw.TargetDestroyed) continue;
                    if (to < item.start) continue;
                    float local = to - item.start;
                    if (local > item.length) local = item.length;
                    if (tw.startupDone && tw.FullPosition == local && (local < item.length || tw.isComplete)) continue;
                    tw.SequencedGoto(local, callbacks);
                }
            }
            else
            {
                for (int k = snapshot.Length - 1; k >= 0; k--)
                {
                    if (!active) return;
                    Item item = snapshot[k];
                    Tween tw = item.tween;
                    if (!tw.active || !tw.startupDone || tw.TargetDestroyed) continue;
                    float local = to - item.start;
                    if (local < 0f) local = 0f;
                    if (local > item.length) local = item.length;
                    if (tw.FullPosition == local && !tw.isComplete) continue;
                    tw.GotoInternal(local, false, false);
                }
            }
        }

        internal override void OnRewound()
        {
            lastTime = 0f;
            lastLoop = 0;
        }

        internal override void OnKilled()
        {
            foreach (Item item in items)
            {
                if (item.tween != null) item.tween.KillSilently();
            }
        }
    }
}
