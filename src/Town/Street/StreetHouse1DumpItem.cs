/*
 * Tilts an item's model to pour while it is dragged and puts it back when the drag ends or the
 * item resets. A drag start tweens the model to 45 × direction degrees on Z over roateTime and
 * plays the particle if one is set. Returning to default kills that tween first, so a pour still
 * in progress cannot overwrite the reset. Subclasses can override both rotation methods, and
 * wrapped items do not pour.
 */
using UnityEngine;

namespace DRATEREX.Town.Street
{
    using Core;
    using DG.Tweening;

    public class StreetHouse1DumpItem : ItemDraggable
    {
        [SerializeField]
        protected EffectController particle;

        [SerializeField]
        protected Transform model;

        protected Tweener tween;

        /// <summary>
        /// Sign of the tilt: 1 gives 45 degrees and -1 gives -45.
        /// </summary>
        [SerializeField]
        protected int direction = 1;

        [SerializeField]
        protected float roateTime = 0.3f;

        protected override void OnDestroy()
        {
            base.OnDestroy();
            StopRoateTween();
        }

        public override void Reset()
        {
            base.Reset();
            RotateToDefault();
        }

        protected override void HandleOnDragStartSpecificActions()
        {
            base.HandleOnDragStartSpecificActions();
            RotateToPouring();
        }

        protected override void HandleOnDragEndSpecificActions()
        {
            // Uses the default withTween false, so the model snaps to 0 at once instead of turning
            // back.
            RotateToDefault();
            base.HandleOnDragEndSpecificActions();
        }

        protected virtual void RotateToPouring()
        {
            if (EffectManager.IsWrapped)
                return;

            StopRoateTween();
            tween = model.DOLocalRotate(new Vector3(0, 0, 45 * direction), roateTime);

            if (particle != null) particle.Play();
        }

        protected virtual void RotateToDefault(bool withTween = false)
        {
            StopRoateTween();

            if (withTween)
            {
                tween = model.DOLocalRotate(new Vector3(0, 0, 0), roateTime);
            }
            else
            {
                model.localEulerAngles = Vector3.zero;
            }

            if (particle != null)
                particle.Stop();
        }

        void StopRoateTween()
        {
            // Checks IsActive so a tween that has already completed or been killed is left alone.
            if (tween != null && tween.IsActive())
            {
                tween.Kill();
            }
        }
    }
}
