// Stand-in for DOTween: the DOTweenPath component (waypoints set up in the inspector; moves its object
// along them when autoPlay is on) with its controls.
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    /// <summary>
    /// A path drawn in the inspector: world (or local, when isLocal) waypoints, path type and mode.
    /// On Awake it makes a path tween that moves this object through the waypoints; with autoPlay
    /// off (set it so for a path that is only read as data) the tween waits paused for DOPlay.
    /// </summary>
    public class DOTweenPath : DG.Tweening.Core.ABSAnimationComponent
    {
        public float delay;
        public float duration = 1f;
        public Ease easeType = Ease.OutQuad;
        public AnimationCurve easeCurve = new AnimationCurve(new Keyframe(0f, 0f), new Keyframe(1f, 1f));
        public int loops = 1;
        public string id = "";
        public LoopType loopType = LoopType.Restart;
        public bool isLocal;
        public bool autoPlay = true;
        public bool autoKill = true;
        public bool relative;
        public PathType pathType = PathType.Linear;
        public PathMode pathMode = PathMode.Full3D;
        public int pathResolution = 10;
        public List<Vector3> wps = new List<Vector3>();

        private void Awake()
        {
            if (wps == null || wps.Count == 0) return;
            CreateTween();
        }

        private void OnDestroy()
        {
            if (tween != null && tween.IsActive()) tween.Kill();
            tween = null;
        }

        /// <summary>Makes the path tween from the fields (killing a previous one).</summary>
        public override void CreateTween()
        {
            if (tween != null && tween.IsActive()) tween.Kill();
            Vector3[] points = wps.ToArray();
            Tween t = isLocal
                ? (Tween)transform.DOLocalPath(points, duration, pathType, pathMode, pathResolution)
                : transform.DOPath(points, duration, pathType, pathMode, pathResolution);
            t.SetRelative(relative).SetDelay(delay).SetLoops(loops, loopType).SetAutoKill(autoKill);
            if (isSpeedBased) t.SetSpeedBased();
            if (easeType == Ease.INTERNAL_Custom) t.SetEase(easeCurve);
            else t.SetEase(easeType);
            if (!string.IsNullOrEmpty(id)) t.SetId(id);
            HookEvents(t);
            tween = t;
            if (!autoPlay) t.Pause();
            if (onTweenCreated != null) onTweenCreated.Invoke();
        }

        protected override bool CanCreateTween
        {
            get { return wps != null && wps.Count > 0; }
        }
    }
}
