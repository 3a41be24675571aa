/*
 * Removes a pet's poop, either at once or after a fade, and then returns it to the item pool.
 * Tapping the unwrapped poop fades it out over one second. Hovering an item over an area it owns
 * wears its alpha down until it sparkles and goes away three seconds later. When the scene
 * prepares to save, it is removed with no fade. Every path ends in OnFadeComplete, which leaves
 * any area, hides the object and gives it back to ItemDraggablePoolManager. Reset restores the
 * alpha and cleaned flag so that a pooled poop can be shown again.
 */
using DG.Tweening;
using DRATEREX.Town.Core;
using DRATEREX.Town.Mall;
using SVGImporter;
using System.Collections;
using UnityEngine;
namespace DRATEREX.Town.Mall
{
    public class ItemPetPoop : ItemDraggable
    {
        /// <summary>
        /// Area the poop is attached to, or null; OnFadeComplete interrupts its action before the
        /// poop goes back to the pool.
        /// </summary>
        public ActionArea CurrentArea { get; private set; }

        [SerializeField]
        private SVGRenderer poopSVG = null;
        [SerializeField]
        private EffectController poofParticle = null;
        [SerializeField]
        private EffectController smellyEffect = null;

        /// <summary>
        /// Running fade tween from DestroyPoop; it is cleared on completion and killed in
        /// OnDestroy.
        /// </summary>
        private Tween fadeTween = null;
        /// <summary>
        /// Set once alpha reaches zero while cleaning, so later hover calls stop changing the
        /// colour or scheduling removal again.
        /// </summary>
        private bool isCleaned = false;
        /// <summary>
        /// Handle of the delayed OnFadeComplete from Cleaning; it is cancelled in OnDestroy.
        /// </summary>
        private IEnumerator currentInvoke;
        protected override void OnDestroy()
        {
            base.OnDestroy();
            if (fadeTween != null)
            {
                fadeTween.Kill();
            }
            InvokeHelper.CancelInvoke(currentInvoke);
        }

        protected override void OnWrapEffectToggled(bool wrapped, bool fromSaveData)
        {
            base.OnWrapEffectToggled(wrapped, fromSaveData);

            // Wrapping hides the smell effect and unwrapping shows it again.
            if (wrapped)
            {
                smellyEffect.Stop();
            }
            else
            {
                smellyEffect.Play();
            }
        }

        protected override void OnItemHoveringInOwnedArea(ActionAreaAttach area, ItemDraggable item)
        {
            base.OnItemHoveringInOwnedArea(area, item);
            if (!IsWrapped())
            {
                // Takes the frame time off the alpha on each call; at 60 fps with one call per
                // frame, about 60 calls (one second of hovering) take alpha from 1 to 0.
                Cleaning(Time.deltaTime / 1f);
            }
        }

        public void SetPoopType(ItemPetType type)
        {
            poopSVG.vectorGraphics = PetVisualManager.GetSVG(type).GetPoop();
        }

        public void ListenToSaveEvent()
        {
            // Removing before adding keeps the handler to one subscription however often this is
            // called.
            LocalSceneManager.Instance.OnScenePreparingSave -= OnScenePrepareSaving;
            LocalSceneManager.Instance.OnScenePreparingSave += OnScenePrepareSaving;
        }

        protected override void OnItemTap()
        {
            base.OnItemTap();
            if (!IsWrapped())
            {
                DestroyPoop();
            }
        }

        private void OnScenePrepareSaving()
        {
            LocalSceneManager.Instance.OnScenePreparingSave -= OnScenePrepareSaving;
            // Skips the fade so the poop is pooled at once.
            DestroyPoop(false);
        }

        public override void OnAttachedToArea(ActionArea area)
        {
            base.OnAttachedToArea(area);
            CurrentArea = area;
        }

        public override void OnDetachedFromArea(ActionArea area)
        {
            base.OnDetachedFromArea(area);
            if (area == CurrentArea)
            {
                CurrentArea = null;
            }
        }

        public void DestroyPoop(bool fade = true)
        {
            if (fade)
            {
                // The object is set inactive first, then the one-second alpha tween runs and calls
                // OnFadeComplete when it finishes.
                ToggleObject(ObjectState.InActive, true);

                fadeTween = DOTween.ToAlpha(() => poopSVG.color, x => poopSVG.color = x, 0f, 1f).OnComplete(OnFadeComplete);
                poofParticle.Play();
            }
            else
            {
                OnFadeComplete();
            }
        }

        private void OnFadeComplete()
        {
            fadeTween = null;
            // Also unsubscribes here, so a poop removed by tap or cleaning does not react to a
            // later save.
            LocalSceneManager.Instance.OnScenePreparingSave -= OnScenePrepareSaving;
            if (CurrentArea != null)
            {
                // Lets the area drop this item before it is deactivated.
                CurrentArea.InterruptAction(this);
            }
            gameObject.SetActive(false);

            ItemDraggablePoolManager.Instance.ReturnItem(this);
        }

        private void Cleaning(float percent)
        {
            if (isCleaned)
            {
                return;
            }
            Color c = poopSVG.color;
            // Alpha can go below zero in one step, so it is clamped to 0 below.
            c.a -= percent;
            if (c.a <= 0f)
            {
                isCleaned = true;
                c.a = 0;
                ToggleObject(ObjectState.InActive, true);

                effectManager.ShowSparkleEffect();
                // The poop stays visible at zero alpha for three seconds while the sparkle plays,
                // and is then pooled through OnFadeComplete.
                currentInvoke = InvokeHelper.Invoke(OnFadeComplete, 3f);
            }
            poopSVG.color = c;
        }

        public override void Reset()
        {
            base.Reset();
            Color c = poopSVG.color;
            c.a = 1f;
            poopSVG.color = c;
            isCleaned = false;
        }
    }
}
