/*
 * Shows a pulsing hint renderer only while an animal is being dragged. Initialize finds a
 * renderer, hides it and subscribes to the static Animal.OnAnimalDragToggled event. A drag start
 * shows the renderer and starts a looping scale tween; a drag end kills the tween and hides it.
 * OnDestroy unsubscribes only after a successful initialization.
 */
using UnityEngine;
using DG.Tweening;

namespace DRATEREX.Town.Core
{
    public class TownHintRender : MonoBehaviour, IInitializeable
    {
        [SerializeField]
        private bool autoInitialize;

        [SerializeField]
        Renderer render;

        private bool initialized = false;
        private Tweener hintTweener;

        #region Unity Callbacks
        void Start()
        {
            if (autoInitialize)
            {
                Initialize();
            }
        }

        void OnDestroy()
        {
            // Subscription happens only when initialization succeeded, so unsubscribing is guarded
            // the same way.
            if (initialized)
            {
                KillTween();
                Animal.OnAnimalDragToggled -= OnAnimalDragToggled;
            }
        }
        #endregion

        #region Public Methods
        public void Initialize()
        {
            if (!initialized)
            {
                if (render == null)
                {
                    // Falls back to the first renderer on this object or its children when none is
                    // assigned.
                    render = GetComponentInChildren<Renderer>();
                }

                if (render != null)
                {
                    ToggleRender(false);
                    Animal.OnAnimalDragToggled += OnAnimalDragToggled;
                    initialized = true;
                }
                else
                {
                    // Without a renderer the object stays uninitialized, so a later Initialize
                    // call can try again.
                    Debug.LogError("TownHintRender(" + gameObject.name + "): can't find render.");
                }
            }
        }

        private void OnAnimalDragToggled(bool onDrag)
        {
            if (onDrag)
            {
                StartHintTween();
            }
            else
            {
                KillTween();
            }
            // The tween is started or killed before the renderer is shown or hidden.
            ToggleRender(onDrag);
        }
        #endregion

        private void ToggleRender(bool on)
        {
            render.enabled = on;
        }

        private void StartHintTween()
        {
            // An existing tween is kept, so repeated drag starts do not stack loops.
            if (hintTweener == null)
            {
                // The scale is reset first so each pulse starts from 1 and grows to 1.5.
                render.transform.localScale = Vector3.one;
                hintTweener = render.transform.DOScale(Vector3.one * 1.5f, 1).
                    SetEase(Ease.InOutQuad).SetLoops(-1, LoopType.Yoyo);
            }
        }

        private void KillTween()
        {
            if (hintTweener != null)
            {
                hintTweener.Kill();
                hintTweener = null;
            }
        }
    }
}
