// Stand-in for DOTween: the DOTweenAnimation component (a tween set up in the inspector, made on Awake)
// with its play/pause/restart/kill controls.
using System;
using System.Reflection;
using UnityEngine;
using UnityEngine.Events;

namespace DG.Tweening.Core
{
    /// <summary>What a DOTweenAnimation animates.</summary>
    public enum DOTweenAnimationType
    {
        None,
        Move,
        LocalMove,
        Rotate,
        LocalRotate,
        Scale,
        Color,
        Fade,
        Text,
        PunchPosition,
        PunchRotation,
        PunchScale,
        ShakePosition,
        ShakeRotation,
        ShakeScale,
        CameraAspect,
        CameraBackgroundColor,
        CameraFieldOfView,
        CameraOrthoSize,
        CameraPixelRect,
        CameraRect,
        UIWidthHeight
    }

    /// <summary>Base of the inspector-driven animation components.</summary>
    public abstract class ABSAnimationComponent : MonoBehaviour
    {
        public bool isSpeedBased;
        public UnityEvent onStart = new UnityEvent();
        public UnityEvent onPlay = new UnityEvent();
        public UnityEvent onUpdate = new UnityEvent();
        public UnityEvent onStepComplete = new UnityEvent();
        public UnityEvent onComplete = new UnityEvent();
        public UnityEvent onTweenCreated = new UnityEvent();
        public UnityEvent onRewind = new UnityEvent();

        /// <summary>The tween this component made (null before Awake or after it was killed).</summary>
        [NonSerialized] public Tween tween;

        /// <summary>Makes the tween from the fields (killing a previous one).</summary>
        public abstract void CreateTween();

        /// <summary>True when the fields describe a tween that can be made.</summary>
        protected abstract bool CanCreateTween { get; }

        private bool EnsureTween()
        {
            if (tween != null && tween.IsActive()) return true;
            if (!CanCreateTween) return false;
            CreateTween();
            return tween != null;
        }

        public void DOPause()
        {
            if (tween != null) tween.Pause();
        }

        /// <summary>Restarts the tween (remade if it was killed, e.g. auto-killed on completion).</summary>
        public void DORestart(bool fromHere = false)
        {
            if (fromHere && tween != null && tween.IsActive())
            {
                tween.Kill();
                tween = null;
            }
            // A killed or never-made tween is made again here before restarting, as long as
            // CanCreateTween allows it. DOTween's own DORestart does not remake it and only
            // reports the missing tween.
            if (EnsureTween()) tween.Restart();
        }

        public void DOKill()
        {
            if (tween != null) tween.Kill();
            tween = null;
        }

        /// <summary>Hooks the component's UnityEvents to the tween's callbacks.</summary>
        protected void HookEvents(Tween t)
        {
            t.onStart += () => { if (onStart != null) onStart.Invoke(); };
            t.onPlay += () => { if (onPlay != null) onPlay.Invoke(); };
            t.onUpdate += () => { if (onUpdate != null) onUpdate.Invoke(); };
            t.onStepComplete += () => { if (onStepComplete != null) onStepComplete.Invoke(); };
            t.onComplete += () => { if (onComplete != null) onComplete.Invoke(); };
            t.onRewind += () => { if (onRewind != null) onRewind.Invoke(); };
        }
    }
}

namespace DG.Tweening
{
    /// <summary>
    /// A tween configured as serialized fields (type, target, end value, duration, ease, loops...).
    /// The tween is made on Awake and plays by itself when autoPlay is set. Restarting after an
    /// auto-killed tween finished makes it again.
    /// </summary>
    public class DOTweenAnimation : DG.Tweening.Core.ABSAnimationComponent
    {
        public float delay;
        public float duration = 1f;
        public Ease easeType = Ease.OutQuad;
        public AnimationCurve easeCurve = new AnimationCurve(new Keyframe(0f, 0f), new Keyframe(1f, 1f));
        public LoopType loopType = LoopType.Restart;
        public int loops = 1;
        public string id = "";
        public bool isRelative;
        public bool isFrom;
        public bool isIndependentUpdate;
        public bool autoKill = true;
        public bool autoPlay = true;
        public bool isActive = true;
        public bool isValid = true;
        public Component target;
        public DG.Tweening.Core.DOTweenAnimationType animationType;
        public float endValueFloat;
        public Vector3 endValueV3;
        public Color endValueColor = new Color(1f, 1f, 1f, 1f);
        public Transform endValueTransform;
        public bool useTargetAsV3;
        public bool optionalBool0;
        public float optionalFloat0;
        public int optionalInt0;
        public RotateMode optionalRotationMode = RotateMode.Fast;

        private void Awake()
        {
            if (!isActive || !isValid) return;
            CreateTween();
        }

        private void OnDestroy()
        {
            if (tween != null && tween.IsActive()) tween.Kill();
            tween = null;
        }

        /// <summary>Makes the tween from the fields (killing a previous one).</summary>
        public override void CreateTween()
        {
            if (tween != null && tween.IsActive()) tween.Kill();
            Component c = target != null ? target : transform;
            Transform tr = c as Transform ?? c.transform;
            Vector3 v3 = useTargetAsV3 && endValueTransform != null ? endValueTransform.position : endValueV3;
            Tween t = null;
            // Text, the Camera types and UIWidthHeight have no case in this stub, so they make no
            // tween and CreateTween returns early. DOTween's component animates all of them.
            switch (animationType)
            {
                case DG.Tweening.Core.DOTweenAnimationType.Move:
                    t = tr.DOMove(v3, duration, optionalBool0);
                    break;
                case DG.Tweening.Core.DOTweenAnimationType.LocalMove:
                    t = tr.DOLocalMove(v3, duration, optionalBool0);
                    break;
                case DG.Tweening.Core.DOTweenAnimationType.Rotate:
                    t = tr.DORotate(endValueV3, duration, optionalRotationMode);
                    break;
                case DG.Tweening.Core.DOTweenAnimationType.LocalRotate:
                    t = tr.DOLocalRotate(endValueV3, duration, optionalRotationMode);
                    break;
                case DG.Tweening.Core.DOTweenAnimationType.Scale:
                    t = optionalBool0 ? tr.DOScale(endValueFloat, duration) : tr.DOScale(endValueV3, duration);
                    break;
                case DG.Tweening.Core.DOTweenAnimationType.Color:
                    t = ColorTween(c, endValueColor, false);
                    break;
                case DG.Tweening.Core.DOTweenAnimationType.Fade:
                    t = ColorTween(c, new Color(0f, 0f, 0f, endValueFloat), true);
                    break;
                case DG.Tweening.Core.DOTweenAnimationType.PunchPosition:
                    t = tr.DOPunchPosition(endValueV3, duration, optionalInt0 > 0 ? optionalInt0 : 10, optionalFloat0, optionalBool0);
                    break;
                case DG.Tweening.Core.DOTweenAnimationType.PunchRotation:
                    t = tr.DOPunchRotation(endValueV3, duration, optionalInt0 > 0 ? optionalInt0 : 10, optionalFloat0);
                    break;
                case DG.Tweening.Core.DOTweenAnimationType.PunchScale:
                    t = tr.DOPunchScale(endValueV3, duration, optionalInt0 > 0 ? optionalInt0 : 10, optionalFloat0);
                    break;
                case DG.Tweening.Core.DOTweenAnimationType.ShakePosition:
                    t = tr.DOShakePosition(duration, endValueV3, optionalInt0 > 0 ? optionalInt0 : 10, optionalFloat0, optionalBool0);
                    break;
                case DG.Tweening.Core.DOTweenAnimationType.ShakeRotation:
                    t = tr.DOShakeRotation(duration, endValueV3, optionalInt0 > 0 ? optionalInt0 : 10, optionalFloat0);
                    break;
                case DG.Tweening.Core.DOTweenAnimationType.ShakeScale:
                    t = tr.DOShakeScale(duration, endValueV3, optionalInt0 > 0 ? optionalInt0 : 10, optionalFloat0);
                    break;
            }
            if (t == null) return;
            if (isFrom && t is Tweener tweener) tweener.From(isRelative);
            else t.SetRelative(isRelative);
            if (t.target == null) t.SetTarget(c);
            t.SetDelay(delay).SetLoops(loops, loopType).SetAutoKill(autoKill).SetUpdate(isIndependentUpdate);
            if (isSpeedBased) t.SetSpeedBased();
            if (easeType == Ease.INTERNAL_Custom) t.SetEase(easeCurve);
            else t.SetEase(easeType);
            if (!string.IsNullOrEmpty(id)) t.SetId(id);
            HookEvents(t);
            tween = t;
            if (!autoPlay) t.Pause();
            if (onTweenCreated != null) onTweenCreated.Invoke();
        }

        /// <summary>Tweens the "color" property of any renderer or graphic (SpriteRenderer, SVGRenderer, Image, Text...).</summary>
        private Tween ColorTween(Component c, Color end, bool alphaOnly)
        {
            // In this stub, any component with a public writable Color property named color is
            // tweened through reflection. DOTween picks the tween by target type instead, so a
            // Renderer, whose color sits on its material, animates there but gives null here.
            PropertyInfo p = c.GetType().GetProperty("color", BindingFlags.Instance | BindingFlags.Public);
            if (p == null || p.PropertyType != typeof(Color) || !p.CanWrite) return null;
            var t = alphaOnly
                ? DOTween.ToAlpha(() => (Color)p.GetValue(c), x => p.SetValue(c, x), end.a, duration)
                : DOTween.To(() => (Color)p.GetValue(c), x => p.SetValue(c, x), end, duration);
            return t;
        }

        protected override bool CanCreateTween
        {
            get { return isActive && isValid; }
        }
    }
}
