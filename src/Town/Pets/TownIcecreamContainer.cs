/*
 * Ice cream dispenser whose visual fill follows how many generated items its pool holds, out of
 * maxCount. After each generated item, and once when the scene finishes loading, the fill level is
 * worked out again. The visual then tweens its position and scale between the empty and full
 * reference transforms.
 */
using DG.Tweening;
using UnityEngine;

namespace DRATEREX.Town.Pets
{
    public class TownIcecreamContainer : Core.ItemTapGenerator
    {
        [SerializeField]
        private int maxCount;
        [SerializeField]
        private Transform icecreamVisual;
        [SerializeField]
        private Transform icecreamMaxReference;
        [SerializeField]
        private Transform icecreamEmptyReference;

        protected override void DoInitialize()
        {
            base.DoInitialize();

            OnItemGenerated += CheckProgress;
            Core.LocalSceneManager.Instance.OnSceneInitialized += OnSceneInitialized;
        }

        private void OnSceneInitialized()
        {
            Core.LocalSceneManager.Instance.OnSceneInitialized -= OnSceneInitialized;
            // One-shot sync so the visual matches pool contents that already exist. The item
            // argument is not used.
            CheckProgress(null);
        }

        private void CheckProgress(Core.ItemDraggable item)
        {
            SetVisualProgress(GetCurrentProgress());
        }

        /// <summary>
        /// The pool count divided by maxCount, for example 3 of 6 gives 0.5. Above maxCount, the
        /// result is clamped later.
        /// </summary>
        private float GetCurrentProgress()
        {
            return (float)itemPool.PossessedObjects.Count / (float)maxCount;
        }

        /// <summary>
        /// Any running tweens are stopped first. The tween duration equals the change in X scale,
        /// so a change of 0.3 takes 0.3 s, and no change snaps at once.
        /// </summary>
        private void SetVisualProgress( float progress)
        {
            icecreamVisual.DOKill(false);

            progress = Mathf.Clamp01(progress);
            Vector3 targetPos = Vector3.Lerp(icecreamEmptyReference.position, icecreamMaxReference.position, progress);
            Vector3 targetSclae = Vector3.Lerp(icecreamEmptyReference.localScale, icecreamMaxReference.localScale, progress);
            float tweenTime = Mathf.Abs(targetSclae.x - icecreamVisual.localScale.x);
            icecreamVisual.DOMove(targetPos, tweenTime);
            icecreamVisual.DOScale(targetSclae, tweenTime);
        }
    }
}
