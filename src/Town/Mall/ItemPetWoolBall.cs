/*
 * Wool ball that turns its petHolder attach area on only after the ball settles on a floor area,
 * unwrapped. A pet attached to the holder hides the ball's own visuals and starts a looping random
 * sway of the container, holder and ball sprite. Detaching the pet stops the sway and resets the
 * transforms. enablePetHolder remembers the holder state so ToggleObject can re-apply it.
 */
using UnityEngine;
using DRATEREX.Town.Core;
using DG.Tweening;

namespace DRATEREX.Town.Mall
{
    public class ItemPetWoolBall : ItemDraggable
    {
        [SerializeField]
        private Transform horizontalContainer;
        [SerializeField]
        private Transform ballSVG;
        /// <summary>
        /// Owned attach area for the pet; the sway also rotates its transform.
        /// </summary>
        [SerializeField]
        private ActionAreaAttach petHolder;

        /// <summary>
        /// Holds whichever half-cycle is currently running: the swing out or the return to centre.
        /// </summary>
        private Sequence ballRotationSequence;
        /// <summary>
        /// Tells the return-to-centre completion whether to start another swing.
        /// </summary>
        private bool isPetAttached;
        /// <summary>
        /// Last holder state, re-applied after every ToggleObject.
        /// </summary>
        private bool enablePetHolder = true;

        public override void OnAttachedToArea(ActionArea area)
        {
            base.OnAttachedToArea(area);

            ActionAreaAttach attachArea = area as ActionAreaAttach;
            if(attachArea != null)
            {
                // Subscribes to the area's in-position event so the holder check waits until the
                // ball has settled.
                attachArea.OnItemInPosition += this.OnBallPositionInArea;
            }
        }

        public override void OnDetachedFromArea(ActionArea area)
        {
            base.OnDetachedFromArea(area);
            ActionAreaAttach attachArea = area as ActionAreaAttach;
            if (attachArea != null)
            {
                attachArea.OnItemInPosition -= this.OnBallPositionInArea;
            }

            // Leaving any area disables the holder and records that state.
            this.TogglePetHolder(false);
        }


        private void OnBallPositionInArea(ActionAreaAttach area, ItemDraggable item)
        {
            // One-shot handler; later settles need a new attach to subscribe again.
            area.OnItemInPosition -= this.OnBallPositionInArea;
            // The holder is enabled only on a floor area while the ball is unwrapped.
            this.TogglePetHolder(!this.IsWrapped() && area.IsFloorArea);
        }


        private void TogglePetHolder(bool enable)
        {
            this.enablePetHolder = enable;
            petHolder.ToggleArea(enable ? ObjectState.Active : ObjectState.InActive, true);
        }


        protected override void OnItemAttachedToOwnedArea(ActionAreaAttach area, ItemDraggable item)
        {
            base.OnItemAttachedToOwnedArea(area, item);
            // An attached pet cannot be wrapped until it detaches.
            item.EffectManager.CanWrap = false;
            this.TogglePlaying(true);
        }


        protected override void OnItemDetachedFromOwnedArea(ActionAreaAttach area, ItemDraggable item)
        {
            base.OnItemDetachedFromOwnedArea(area, item);
            item.EffectManager.CanWrap = true;
            this.TogglePlaying(false);
        }


        public override void ToggleObject(ObjectState state, bool withChildren = true)
        {
            base.ToggleObject(state, withChildren);
            // Re-applies the remembered holder state after the base toggle, so the holder follows
            // enablePetHolder rather than the object state.
            this.TogglePetHolder(this.enablePetHolder);
        }


        private void TogglePlaying(bool isPlaying)
        {
            this.isPetAttached = isPlaying;

            if(isPlaying)
            {
                // Deactivates only the ball itself, not its children, so the holder and attached
                // pet stay active during play.
                this.ToggleObject(ObjectState.InActive, false);
                this.StartPlayingTween();
            }
            else
            {
                this.ResetBall();
                // Reactivates the ball and its children only after the transforms are back at
                // rest.
                this.ToggleObject(ObjectState.Active, true);
            }
        }


        private void StartPlayingTween()
        {
            // Example: r=0.5 moves the container to x=0.5 over 0.5s, tilts the holder to -10° and
            // spins the ball to 45°. Distance equals duration, so the speed is one unit per
            // second.
            float randomNumber = UnityEngine.Random.Range(-1f, 1f);

            this.ballRotationSequence = DOTween.Sequence();
            this.ballRotationSequence.Append(this.horizontalContainer.DOLocalMoveX(randomNumber, Mathf.Abs(randomNumber)));
            this.ballRotationSequence.Join(this.petHolder.transform.DOLocalRotate(new Vector3(0, 0, randomNumber * -20), Mathf.Abs(randomNumber)));
            this.ballRotationSequence.Join(this.ballSVG.DOLocalRotate(new Vector3(0, 0, randomNumber * 90), Mathf.Abs(randomNumber)));
            this.ballRotationSequence.OnComplete(this.OnPlayingTweenHalfCycleComplete);
        }


        private void OnPlayingTweenHalfCycleComplete()
        {
            this.PlayingTweenMoveBackToCenter();
        }

        private void PlayingTweenMoveBackToCenter()
        {
            this.ballRotationSequence = DOTween.Sequence();
            // The return lasts as long as the current |x|, which keeps the same
            // one-unit-per-second pace; from x=0.5 it takes 0.5s.
            this.ballRotationSequence.Append(this.horizontalContainer.DOLocalMoveX(0, Mathf.Abs(this.horizontalContainer.localPosition.x)));
            this.ballRotationSequence.Join(this.petHolder.transform.DOLocalRotate(new Vector3(0, 0, 0), Mathf.Abs(this.horizontalContainer.localPosition.x)));
            this.ballRotationSequence.Join(this.ballSVG.DOLocalRotate(new Vector3(0, 0, 0), Mathf.Abs(this.horizontalContainer.localPosition.x)));
            this.ballRotationSequence.OnComplete(this.OnPlayingTweenCycleComplete);
        }


        private void OnPlayingTweenCycleComplete()
        {
            // The loop continues only while a pet is attached; once TogglePlaying(false) runs, no
            // new swing starts.
            if(this.isPetAttached)
            {
                this.StartPlayingTween();
            }
        }

        private void ResetBall()
        {
            // Only a playing sequence is killed before the transforms are reset.
            if(this.ballRotationSequence != null && this.ballRotationSequence.IsPlaying())
            {
                this.ballRotationSequence.Kill();
            }

            var position = this.horizontalContainer.localPosition;
            position.x = 0;
            this.horizontalContainer.localPosition = position;
            this.petHolder.transform.localEulerAngles = Vector3.zero;
            this.ballSVG.localEulerAngles = Vector3.zero;
        }
    }
}
