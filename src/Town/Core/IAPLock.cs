/*
 * A tappable lock placed over content that must be bought. When tapped, it opens the store at
 * accessPoint and logs an analytics event. Once the scene reports it has initialized, the lock
 * subscribes to IAPManager's purchase and store events and starts a looping pulse on its button.
 * It then applies the current purchase state right away, with no animation. A later purchase of
 * the matching item plays an unlock effect. If the store is open at that moment, the effect waits
 * until the store closes. Subclasses extend ToggleIAPLock to unlock their own content.
 */
using DG.Tweening;
using ZenvoRix;
using DRATEREX.Analytics;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using EasyEditor;

namespace DRATEREX.Town.Core
{
    public class IAPLock : ObjectTappable
    {
        [Inspector(group = "IAP Lock")]
        [SerializeField]
        private IAPItemType iapItemType;
        /// <summary>
        /// Passed to ShowStore so the store knows where it was opened from.
        /// </summary>
        [SerializeField]
        private string accessPoint = "Start";
        [SerializeField]
        private Transform buttonTweenTransform;
        [SerializeField]
        private EffectController unlockEffect;

        private bool isLocked = true;
        private Sequence tweener;
        /// <summary>
        /// Set when a purchase arrives while the store is open. OnStoreToggled reads it to run the
        /// unlock once the store closes.
        /// </summary>
        private bool pendingUnlock;
        private bool isStoreOpen;
        private Coroutine unLockSequence;

        public override void Initialize()
        {
            base.Initialize();

            // In edit mode, Initialize can run without a scene manager, so it stops before
            // subscribing.
            if (!Application.isPlaying)
                return;

            LocalSceneManager.Instance.OnSceneInitialized += OnSceneInitialized;
        }

        /// <summary>
        /// Removes itself so it runs only once. Store events and the tween are set up only after
        /// the scene is ready.
        /// </summary>
        private void OnSceneInitialized()
        {
            LocalSceneManager.Instance.OnSceneInitialized -= OnSceneInitialized;

            IAPManager.Instance.OnItemPurchased += OnItemPurchased;
            IAPManager.Instance.OnStoreToggled += OnStoreToggled;

            tweener = TweenButton();

            CheckIAPStatus(IAPManager.Instance.IsItemBought(iapItemType), false);
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();

            IAPManager.Instance.OnItemPurchased -= OnItemPurchased;
            IAPManager.Instance.OnStoreToggled -= OnStoreToggled;

            TryKillTween();

            if(unLockSequence != null)
            {
                StopCoroutine(unLockSequence);
            }
        }

        private void TryKillTween()
        {
            // Kills the tween only while it is playing. Otherwise it is left alone.
            if (tweener != null && tweener.IsPlaying())
            {
                tweener.Kill();
            }
        }

        public void OnButtonPressed(DPRaycastHit hit)
        {
            // Taps are ignored while the town is still loading.
            if(!TownLoader.IsLoading())
            {
                SendFlurryEvent();
                IAPManager.Instance.ShowStore(accessPoint);
            }
        }

        private void SendFlurryEvent()
        {
            var param = new Dictionary<string, string>();
            param.Add("Pressed button", iapItemType.ToString());
            DPAnalytics.Instance.Flurry.LogEvent("TapIAPButton", param);
        }

        private void OnItemPurchased(IAPItemType type)
        {
            if (type == iapItemType)
            {
                CheckIAPStatus(true, true);
            }
        }

        /// <summary>
        /// With no animation, the state is applied directly either way, so an unpurchased item also
        /// locks. With animation, only a purchase does anything: it unlocks now, or marks the
        /// unlock as pending while the store is open.
        /// </summary>
        private void CheckIAPStatus(bool purchased, bool withAnimation = true)
        {
            if (withAnimation)
            {
                if (purchased)
                {
                    if (!isStoreOpen)
                    {
                        unLockSequence = StartCoroutine(PlayUnlockSequence());
                    }
                    else
                    {
                        pendingUnlock = true;
                    }
                }
            }
            else
            {
                isLocked = !purchased;
                if (purchased)
                {
                    pendingUnlock = false;
                }

                ToggleIAPLock(purchased);
            }
        }

        /// <summary>
        /// When purchased, turns off every Collider2D on the input receivers and hides the button
        /// and the effect object. When not purchased, turns them back on. Overrides must call this
        /// base method.
        /// </summary>
        protected virtual void ToggleIAPLock(bool purchased)
        {
            foreach (DPRaycastReceiver receiver in GetInputReceivers())
            {
                foreach (Collider2D collider in receiver.GetComponents<Collider2D>())
                {
                    collider.enabled = !purchased;
                }
            }
            buttonTweenTransform.gameObject.SetActive(!purchased);
            unlockEffect.gameObject.SetActive(!purchased);

            if (purchased)
            {
                TryKillTween();
            }
        }

        /// <summary>
        /// Input and the button are turned off at once, and the effect plays. The final
        /// ToggleIAPLock comes after a wait in seconds equal to the number of entries in the
        /// effect's particles array, for example 3 entries means 3 seconds.
        /// </summary>
        private IEnumerator PlayUnlockSequence()
        {
            pendingUnlock = false;
            foreach (DPRaycastReceiver receiver in GetInputReceivers())
            {
                receiver.GetComponent<BoxCollider2D>().enabled = false;
            }
            buttonTweenTransform.gameObject.SetActive(false);

            unlockEffect.Play(0f);
            yield return new WaitForSeconds(unlockEffect.Effect.particles.Length);
            ToggleIAPLock(true);
            unLockSequence = null;
        }

        /// <summary>
        /// Keeps isStoreOpen current. Closing the store with a pending unlock starts the unlock
        /// sequence that was held back.
        /// </summary>
        private void OnStoreToggled(bool enabled)
        {
            isStoreOpen = enabled;
            if (!isStoreOpen && pendingUnlock)
            {
                unLockSequence = StartCoroutine(PlayUnlockSequence());
            }
        }

        /// <summary>
        /// Scales up to 1.1 over one second, then back to 1 over one second, and repeats forever
        /// (loops set to -1) until killed.
        /// </summary>
        private Sequence TweenButton()
        {
            Sequence sequence = DOTween.Sequence();
            Tweener zoomIn = buttonTweenTransform.DOScale(1.1f, 1f).SetEase(Ease.InOutQuad);
            Tweener zoomOut = buttonTweenTransform.DOScale(1f, 1f).SetEase(Ease.InOutQuad);
            sequence.Append(zoomIn);
            sequence.Append(zoomOut);
            sequence.SetLoops(-1);

            return sequence;
        }
    }
}
