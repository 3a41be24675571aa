/*
 * Wild animal variant that, during an active animation, pauses at one fixed frame and pulses a
 * bubble animator. The bubble scales to 1.2 and back twice over four half-second yoyo loops, then
 * the main animation resumes and the bubble restarts. No new random animation is scheduled while
 * that pulse tween is running.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using DRATEREX.Town.Core;
using UnityEngine;
using Random = UnityEngine.Random;
namespace DRATEREX.Town.Holiday
{
	public class ItemHolidayMountainPenguin : ItemWildAnimal
	{
		[SerializeField]
		private StreetSVGAnimator bubbleAnimation;
		private Tweener bubbleTween;
		protected override void OnDestroy()
		{
			base.OnDestroy();
			if (bubbleTween != null)
			{
				bubbleTween.Kill();
				bubbleTween = null;
			}
		}
		protected override void TryToPlayRandomAnimation(bool isForce = false, bool isActive = false)
		{
			if(bubbleTween != null && bubbleTween.IsActive())
			{
				return;
			}
			base.TryToPlayRandomAnimation(isForce, isActive);
		}
		protected override void PlayAnimationFromList(List<WildAnimalManager.WildAnimalAnimationData> animations, bool isActive = false)
		{
			// The base always receives false for isActive here, so IsPlayingActiveAnimation stays
			// false and OnActiveAnimationStart is not raised for the penguin.
			base.PlayAnimationFromList(animations, false);
			if(animations == currentData.activeAnimations)
			{
				// Clearing the listeners first means the frame handler is registered only once per
				// active animation.
				svgAnimation.OnFrameChange.RemoveAllListeners();
				svgAnimation.OnFrameChange.AddListener(OnAnimationFrameChange);
			}
		}
		private void OnAnimationFrameChange(StreetSVGAnimator animator, int index)
		{
			if (index == 32)
			{
				svgAnimation.Pause();
				bubbleAnimation.transform.localScale = Vector3.one;
				bubbleAnimation.progress = 0;
				bubbleAnimation.UpdateMesh();
				bubbleTween = bubbleAnimation.transform.DOScale(1.2f, 0.5f).SetLoops(4, LoopType.Yoyo).SetEase(Ease.InOutQuad);
				bubbleTween.OnComplete(OnBubbleTweenComplete);
			}
		}
		private void OnBubbleTweenComplete()
		{
			svgAnimation.Play();
			bubbleAnimation.Restart();
		}
	}
}
