/*
 * Hint that repeatedly shows a moving, fading arrow and a coin effect to prompt the player to
 * insert a coin. ToggleActive(true) schedules the first show after displayTime. Each show lasts
 * displayTime, then hides and schedules the next show after a random 5 to 8 seconds. This repeats
 * until ToggleActive(false) cancels the pending call and hides the hint. curInvoke holds the one
 * pending call so it can be cancelled.
 */
using DG.Tweening;
using DRATEREX.Town.Core;
using ZenvoRix;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace DRATEREX.Town.Mall
{
    public class CoinNotice : ObjectInitializer
    {
        [SerializeField]
        private SVGImporter.SVGRenderer arrow;

        [SerializeField]
        private EffectController coin;

        private const float minInterval = 5;

        private const float maxInterval = 8;

        private const float displayTime = 1;

        private Vector3 arrowPosition;

        private Sequence arrowSequence;

        private IEnumerator curInvoke;

        public override void Initialize()
        {
            base.Initialize();

            // The starting local position is cached so every show begins the arrow from the same
            // place.
            arrowPosition = arrow.transform.localPosition;
        }

        public void ToggleActive(bool isActive)
        {
            // Any pending show or hide is cancelled first, so toggling twice never leaves two
            // timers running.
            if (curInvoke != null)
            {
                InvokeHelper.CancelInvoke(curInvoke);
                curInvoke = null;
            }
            if (isActive)
            {
                curInvoke = InvokeHelper.Invoke(ShowNotice, displayTime);
            }
            else
            {
                HideNotice(false);
            }
        }

        private void ShowNotice()
        {
            arrow.transform.localPosition = arrowPosition;
            arrow.color = Color.white;
            arrow.gameObject.SetActive(true);
            arrowSequence = DOTween.Sequence();
            // Each 0.75 second loop moves the arrow 0.5 units to the right while fading its alpha
            // to 0, and the sequence repeats without end until HideNotice kills it.
            arrowSequence.Append(arrow.transform.DOLocalMoveX(arrowPosition.x + 0.5f, 0.75f).SetEase(Ease.Linear));
            arrowSequence.Join(DOTween.ToAlpha(GetArrowColor, SetArrowColor, 0, 0.75f).SetEase(Ease.Linear).OnStart(() =>
            {
                arrow.color = Color.white;
            }));
            arrowSequence.SetLoops(-1);
            coin.gameObject.SetActive(true);
            curInvoke = InvokeHelper.Invoke(() =>
            {
                HideNotice(true);
            }, displayTime);
        }

        private void HideNotice(bool rewind)
        {
            // Killing without completing leaves the arrow mid-move, but it is hidden now and reset
            // to its cached position and white on the next show.
            arrowSequence.Kill(false);
            arrowSequence = null;
            arrow.gameObject.SetActive(false);
            coin.gameObject.SetActive(false);
            if (rewind)
            {
                // The float Random.Range gives a wait anywhere from 5 to 8 seconds, for example
                // 6.3, before the arrow shows again.
                curInvoke = InvokeHelper.Invoke(ShowNotice, Random.Range(minInterval, maxInterval));
            }
        }

        private Color GetArrowColor()
        {
            return arrow.color;
        }

        private void SetArrowColor(Color color)
        {
            arrow.color = color;
        }
    }
}
