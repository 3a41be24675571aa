using UnityEngine;
using DG.Tweening;
using DRATEREX.Town.Core;
using System.Collections.Generic;

namespace DRATEREX.Town.Pets
{
    /// <summary>
    /// Pets resort cake bowl tool. Will control the behaviour of the cake bowl.
    /// </summary>
    public class PetsResortCakeBowlTool : MonoBehaviour, IInitializeable
    {
        /// <summary>
        /// The raycast point. Will use this point check whether we aim the cook mold or cookie mold.
        /// </summary>
        [SerializeField]
        private Transform raycastPoint;


        /// <summary>
        /// The animatino of flour visual, there is a animation play when flour is empty or full.
        /// </summary>
        [SerializeField]
        private Transform flourVisual;

        /// <summary>
        /// The max reference when flour is full.
        /// </summary>
        [SerializeField]
        private Transform maxReference;

        /// <summary>
        /// The empty rerference when no flour inside.
        /// </summary>
        [SerializeField]
        private Transform emptyReference;

        /// <summary>
        /// The max count of cake that we can make.
        /// </summary>
        [SerializeField]
        private int maxCount;

        /// <summary>
        /// The area of cup cake. We need this area to count how many cup cake we have making.
        /// </summary>
        [SerializeField]
        private ActionAreaAttach cupcakeArea;

        /// <summary>
        /// The area of big cake. We need this area to count how many big cake we have making.
        /// </summary>
        [SerializeField]
        private ActionAreaAttach bigCakeArea;

        /// <summary>
        /// The liquid effect.
        /// </summary>
        [SerializeField]
        private EffectController liquidEffect;

        /// <summary>
        /// The original position. 
        /// </summary>
        private Vector3 originalPosition;
        
        /// <summary>
        /// The current progress. We can use this value to determine the animation is empty or full. 
        /// </summary>
        private float currentProgress;

        /// <summary>
        /// Flag to check whether player is touching the cake bowl.
        /// </summary>
        private bool dragging = false;

        /// <summary>
        /// The progress step.
        /// </summary>
        private float progressStep;

        /// <summary>
        /// Initializes.
        /// </summary>
        public void Initialize()
        {
            if (Application.isPlaying)
            {
                // The bowl's fill is read once the scene has loaded, when the areas already hold
                // their restored cakes.
                LocalSceneManager.Instance.OnSceneInitialized += this.CheckProgress;
                // Each cake takes one step of fill. For example, maxCount 6 gives a step of about
                // 0.167. maxCount must not be 0.
                this.progressStep = 1f / this.maxCount;
                // This is the rest position the bowl flies back to after every drag.
                this.originalPosition = this.transform.position;
                this.GetComponent<ZenvoRix.DPDrag>().OnDragStart += this.HandleOnDragStart;
                this.GetComponent<ZenvoRix.DPDrag>().OnDragEnd += this.HandleOnDragEnd;
            }
        }

        /// <summary>
        /// Handles the on drag start.
        /// </summary>
        /// <param name="drag">Drag.</param>
        void HandleOnDragStart(ZenvoRix.DPDrag drag)
        {
            // Killing the tweens stops a fly-back or pour in progress, so the bowl follows the
            // finger.
            this.KillTween();
            this.dragging = true;
            this.RotateBack(0);
        }

        /// <summary>
        /// Handles the on drag end.
        /// </summary>
        /// <param name="drag">Drag.</param>
        void HandleOnDragEnd(ZenvoRix.DPDrag drag)
        {
            // The bowl straightens and returns home in the same moment as the drag ends.
            this.RotateBack(0);
            this.FlyBack();
            this.dragging = false;
        }

        /// <summary>
        /// Back the cake bowl to the original position.
        /// </summary>
        void FlyBack()
        {
            // The bowl flies back at 20 units per second with a 0.1 second floor. For example, a
            // distance of 4 takes 0.3 seconds.
            float flyDur = Vector3.Distance(this.transform.position, this.originalPosition) / 20f + 0.1f;
            this.transform.DOMove(this.originalPosition, flyDur);
        }

        /// <summary>
        /// Update the state of cake bowl.
        /// </summary>
        void Update()
        {
            if (this.dragging)
            {
                // Molds are only checked while dragging and while the bowl holds at least half a
                // step of flour.
                if (this.HasFlour())
                    this.CheckMold();
            }
        }

        /// <summary>
        /// Check what mold we are aiming with.
        /// </summary>
        void CheckMold()
        {
            List<PetsResortCakeTools> molds;
            // The hit objects come from the Default layer only.
            if (SortedRaycaster.RaycastForwardUnsorted(raycastPoint.position, 1 << LayerMask.NameToLayer("Default"), out molds))
            {
                Debug.Log("find PetsResortCakeTools");

                int flourCost;
                var pouring = false;
                for (int i = 0; i < molds.Count; i++)
                {
                    // Wrapped objects can't be poured flour
                    if (molds[i].IsWrapped())
                        continue;

                    // Each mold that accepts flour takes its own cost. One sweep can fill several
                    // molds.
                    if (molds[i].FillWithFlour(out flourCost))
                    {
                        this.DecreaseFlour(flourCost);
                        pouring = true;
                    }
                }

                // The pour animation plays once per frame, whatever the number of molds filled.
                if (pouring)
                    this.Pour();
            }
        }

        /// <summary>
        /// Do the pouring animation. Rotate bowl to 45 degree, then rotate bowl back.
        /// </summary>
        void Pour()
        {
            // Killing the tweens first stops a pending RotateBack from cutting a new pour short.
            this.KillTween();
            this.liquidEffect.Play(0f);
            // The bowl tilts for 0.3 seconds, holds for 1.5 seconds, then rotates back.
            this.transform.DOLocalRotate(new Vector3(0f, 0f, 45f), 0.3f, RotateMode.Fast).OnComplete(() =>
            {
                this.RotateBack(1.5f);
            });
        }

        /// <summary>
        /// Rotate cake bowl back to original rotation.
        /// </summary>
        /// <param name="delay">Delay.</param>
        void RotateBack(float delay)
        {
            // RotateBack stops the liquid at once. Only the rotation waits for the delay.
            this.liquidEffect.Stop();
            this.transform.DOLocalRotate(Vector3.zero, 0.3f, RotateMode.Fast).SetDelay(delay);
        }

        /// <summary>
        /// Stop all of the tweening.
        /// </summary>
        private void KillTween()
        {
            this.transform.DOKill();
        }

        /// <summary>
        /// Raises the destroy event. Stop tweening.
        /// </summary>
        private void OnDestroy()
        {
            this.KillTween();
        }

        /// <summary>
        /// Check whether the cake bowl is contaten flour or not.
        /// </summary>
        /// <returns><c>true</c>, if flour was hased, <c>false</c> otherwise.</returns>
        public bool HasFlour()
        {
            // Half a step is the threshold, so small float leftovers after pouring do not count as
            // flour. For example, with a step of 0.25 the bowl needs more than 0.125.
            return this.currentProgress > this.progressStep * 0.5F;
        }

        /// <summary>
        /// Decreases the flour.
        /// </summary>
        /// <param name="count">Count.</param>
        public void DecreaseFlour(int count)
        {
            // Progress can fall below zero. Only the visual value is clamped.
            this.currentProgress -= count * this.progressStep;
            this.SetVisualProgress(this.currentProgress);
        }

        /// <summary>
        /// Checks the progress of cake preparing.
        /// </summary>
        void CheckProgress()
        {
            // The handler unsubscribes itself, so progress is read only at the first scene
            // initialization.
            LocalSceneManager.Instance.OnSceneInitialized -= this.CheckProgress;
            this.currentProgress = this.GetCurrentProgress();
            this.SetVisualProgress(this.currentProgress);
        }

        /// <summary>
        /// Gets the current progress.
        /// </summary>
        /// <returns>The current progress.</returns>
        float GetCurrentProgress()
        {
            // Each big cake counts as three cupcakes, which matches the flour cost of 3 in the
            // cake mold.
            return (this.maxCount - this.cupcakeArea.PossessedObjects.Count - this.bigCakeArea.PossessedObjects.Count * 3) / (float)this.maxCount;
        }

        /// <summary>
        /// Sets the state of the visual progress.
        /// </summary>
        /// <param name="progress">Progress.</param>
        void SetVisualProgress(float progress)
        {
            // Killing the tweens stops an earlier fill animation from fighting this one.
            this.flourVisual.DOKill();
            // Progress is clamped to 0..1 for the visuals only.
            progress = Mathf.Clamp01(progress);
            var tarPos = Vector3.Lerp(this.emptyReference.localPosition, this.maxReference.localPosition, progress);
            var tarScale = Vector3.Lerp(this.emptyReference.localScale, this.maxReference.localScale, progress);

            // The duration equals the change in x scale. For example, a change from 1.0 to 0.6
            // takes 0.4 seconds, and no change is instant.
            var duration = Mathf.Abs(tarScale.x - this.flourVisual.localScale.x);
            this.flourVisual.DOLocalMove(tarPos, duration);
            this.flourVisual.DOScale(tarScale, duration);
        }
    }
}
