/*
 * Moves each door transform to its open or closed reference position with DOTween, and ties
 * canInteract to the tweens: a starting tween turns input off and a finished one turns it back on.
 */
using System;
using UnityEngine;
using DG.Tweening;
using EasyEditor;

namespace DRATEREX.Town.Core {
    public class SceneDoorByTweener : SceneDoorBase {
        [Inspector(group = "Door transforms")]
        [SerializeField] private DoorTweenerHelper[] doors;

        public override void Initialize() {
            base.Initialize();

            if (Application.isPlaying) {
                for (int i = 0; i < doors.Length; i++)
                    doors[i].OnCompleteTweener += OnCompleteTweener;

            }
        }

        /// <summary>
        /// Every door's helper feeds this, so canInteract follows whichever callback came last.
        /// </summary>
        private void OnCompleteTweener(bool bFinish) {
            canInteract = bFinish;
        }

        protected override void ToggleDoorVisual(bool on) {
            if (on) {
                for (int i = 0; i < doors.Length; i++) doors[i].Open();
            } else {
                for (int i = 0; i < doors.Length; i++) doors[i].Close();
            }
        }

        /// <summary>
        /// Unsubscribes and kills any running tween, so no callbacks reach this destroyed
        /// component.
        /// </summary>
        private void OnDestroy() {
            for (int i = 0; i < doors.Length; i++) {
                doors[i].OnCompleteTweener -= OnCompleteTweener;
                doors[i].TryKillTweener();
            }
        }

        [Serializable]
        private class DoorTweenerHelper {
            [SerializeField] private Transform door;
            [SerializeField] private Transform openReference;
            [SerializeField] private Transform closeReference;
            [SerializeField] private float duration = 0.75f;
            [SerializeField] private Ease ease = Ease.InOutQuad;

            /// <summary>
            /// Called with false when a tween starts and with true when it completes.
            /// </summary>
            public Action<bool> OnCompleteTweener;
            
            private DG.Tweening.Tweener doorTweener;

            public void Open() {
                // Killing a tween in flight drops its completion callback, so a door reversed
                // mid-move reports done only when the new tween ends. The new tween starts from
                // wherever the door is now.
                TryKillTweener();
                doorTweener = door.DOLocalMove(openReference.localPosition, duration).SetEase(ease).OnStart(() => { OnComplete(false); }).OnComplete(() => { OnComplete(true); });
            }

            public void Close() {
                TryKillTweener();
                doorTweener = door.DOLocalMove(closeReference.localPosition, duration).SetEase(ease).OnStart(() => { OnComplete(false); }).OnComplete(() => { OnComplete(true); });
            }

            public void TryKillTweener() {
                // Only a playing tween is killed; a finished or never-started one is left as is.
                if (doorTweener != null && doorTweener.IsPlaying()) doorTweener.Kill();
            }

            private void OnComplete(bool active) {
                if (OnCompleteTweener != null) OnCompleteTweener.Invoke(active);
            }
        }
    }
}
