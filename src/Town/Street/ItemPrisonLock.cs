/*
 * Drives a lock whose frame animation runs with direction false to lock and direction true to
 * unlock, triggered by a key item placed in keySlot. Placing an item in the owned area disables
 * the slot and calls UnLock. When the animator reports completion through OnAnimationFinished, its
 * direction decides the outcome. Unlocking releases the key and raises onUnlockFinished; locking
 * plays a short shake, reopens the slot after it and raises onLockFinished. isUnlocked is saved,
 * and on load it selects the last or first frame directly instead of replaying the animation.
 */
using UnityEngine;

namespace DRATEREX.Town.Street
{
    using Core;
    using DG.Tweening;
    using UnityEngine.Events;

    public class ItemPrisonLock : ItemDraggable
    {
        [SerializeField]
        private SVGImporter.SVGRenderer svgRender;

        [SerializeField]
        private StreetSVGAnimator animator;

        [SerializeField]
        private ActionAreaAttachSlot keySlot;

        [SerializeField]
        private Transform shakePivot;

        public UnityEvent onLockFinished;
        public UnityEvent onUnlockFinished;

        /// <summary>
        /// Shake tween from the most recent lock; OnDestroy kills it.
        /// </summary>
        private Sequence sequence;
        /// <summary>
        /// Taken from the animator's direction when an animation finishes, cleared by Lock, and
        /// restored from save data.
        /// </summary>
        private bool isUnlocked = false;

        protected override void OnDestroy()
        {
            base.OnDestroy();
            if (sequence != null)
            {
                sequence.Kill(false);
            }
        }

        public void Lock()
        {
            // Lock and UnLock are ignored while the animator is running, so a request made
            // mid-animation is dropped rather than queued.
            if (!animator.isPlaying)
            {
                animator.direction = false;
                animator.Restart();
                isUnlocked = false;
                LocalSceneManager.Instance.SoundPlayer.Play("SFX_Prison_Lock_Attach", transform);
            }
        }

        public void UnLock()
        {
            if (!animator.isPlaying)
            {
                animator.direction = true;
                animator.Restart();
                LocalSceneManager.Instance.SoundPlayer.Play("SFX_Prison_Lock_Falls", transform);
            }
        }

        public void OnAnimationFinished(StreetSVGAnimator _animator)
        {
           
            // Direction true means the unlock run has just finished.
            isUnlocked = _animator.direction;
            if (isUnlocked)
            {
                if (keySlot.PossessedObjects.Count > 0)
                {
                    // Only the first possessed object is handled: it is cast to ItemDraggable,
                    // interrupted in the slot, and then TryToAttach is called on it.
                    var item = keySlot.PossessedObjects[0] as ItemDraggable;
                    keySlot.InterruptAction(item);
                    item.TryToAttach();
                }
                if (onUnlockFinished != null)
                {
                    onUnlockFinished.Invoke();
                }
            }
            else
            {
                //播放一段震动的动效
                sequence = DOTween.Sequence();
                // After a 0.1 s delay, the pivot swings on Z to 20, -16, 6, -3 and back to 0
                // degrees. That takes 0.085 + 4 × 0.17 = 0.765 s plus the delay.
                sequence.Append(shakePivot.DOLocalRotate(new Vector3(0f, 0f, 20f), 0.085f, RotateMode.Fast).SetEase(Ease.Linear).SetDelay(0.1f));
                sequence.Append(shakePivot.DOLocalRotate(new Vector3(0f, 0f, -16f), 0.17f, RotateMode.Fast).SetEase(Ease.Linear));
                sequence.Append(shakePivot.DOLocalRotate(new Vector3(0f, 0f, 6f), 0.17f, RotateMode.Fast).SetEase(Ease.Linear));
                sequence.Append(shakePivot.DOLocalRotate(new Vector3(0f, 0f, -3f), 0.17f, RotateMode.Fast).SetEase(Ease.Linear));
                sequence.Append(shakePivot.DOLocalRotate(new Vector3(0f, 0f, 0f), 0.17f, RotateMode.Fast).SetEase(Ease.Linear));
                // The key slot reopens only when the shake completes, so no key can be placed
                // during it.
                sequence.OnComplete(() =>
                {
                    keySlot.ToggleArea(ObjectState.Active);
                });
                // Raised immediately, without waiting for the shake to finish.
                if (onLockFinished != null)
                {
                    onLockFinished.Invoke();
                }
            }
        }

        protected override void OnItemInPositionInOwnedArea(ActionAreaAttach area, ItemDraggable item)
        {
            base.OnItemInPositionInOwnedArea(area, item);
            area.ToggleArea(ObjectState.InActive);
            UnLock();
        }

        public override void ToggleObject(ObjectState state, bool withChildren = true)
        {
            base.ToggleObject(state, withChildren);
             // The slot stays active only when the lock is deactivated while still locked; every
             // other case, including Active, closes it.
             if (state == ObjectState.InActive && !isUnlocked)
            {
                //继续开启好使用钥匙
                keySlot.ToggleArea(ObjectState.Active);
            }
            else
            {
                keySlot.ToggleArea(ObjectState.InActive);
            }
        }

        public override void ApplySaveData(SaveData data)
        {
            base.ApplySaveData(data);
            var saveData = (LockSaveData)data;
            isUnlocked = saveData.isUnlocked;
            // Shows the final frame when unlocked and the first frame when locked, without running
            // the animation.
            svgRender.vectorGraphics = isUnlocked ? animator.Frames[animator.Frames.Length - 1] : animator.Frames[0];
        }

        public override SaveData GetSaveData()
        {
            var saveData = new LockSaveData((ItemSaveData)base.GetSaveData());
            saveData.isUnlocked = isUnlocked;
            return saveData;
        }
    }
}
