/*
 * Flies a book around while the spell book is open and leaves it idling when the book closes. It
 * subscribes to the spell book only after the scene manager's initialization event. Flight chains
 * tweens: each move goes to a random point inside the area collider's bounds and starts the next
 * flight on completion. A state change kills the tweens on the transform, which ends the chain.
 */
using System;
using UnityEngine;
using DG.Tweening;
using DRATEREX.Town.Core;

namespace DRATEREX.Town.Pets
{
	public class FairytaleRideFlyBook : MonoBehaviour
	{
		[SerializeField]
		private StreetSVGAnimator bookIdleAnimation;
		[SerializeField]
		private StreetSVGAnimator bookFlyAnimation;
		[SerializeField]
		private BoxCollider2D area;
		[SerializeField]
		private FairytaleRideSpellBook spellBook;

		[SerializeField]
		private float moveSpeed = 0.1f;

		private enum ActionTypeEnum
		{
			Fly,
			Idle
		}

		private void Awake()
		{
			LocalSceneManager.Instance.OnSceneInitialized += OnSceneInitialized;
		}

		private void OnSceneInitialized()
		{
			LocalSceneManager.Instance.OnSceneInitialized -= OnSceneInitialized;
			this.spellBook.OnBookStateChange.AddListener(this.OnBookStateChange);
		}

		private void OnDestroy()
		{
			this.spellBook.OnBookStateChange.RemoveListener(this.OnBookStateChange);
		}

		private void OnBookStateChange(bool isOpen)
		{
			// Killing the running move tween stops the Fly chain, which would otherwise restart
			// itself from OnComplete.
			this.transform.DOKill();
			if(isOpen)
			{
				Fly();
			}
			else
			{
				Idle();
			}
		}

		protected void GetNewPosition(ref Vector2 targetPosition)
		{
			targetPosition.x = UnityEngine.Random.Range(this.area.bounds.min.x, this.area.bounds.max.x);
			targetPosition.y = UnityEngine.Random.Range(this.area.bounds.min.y, this.area.bounds.max.y);
		}

		protected void Fly()
		{
			PlayFlyAnimation();

			Vector2 pos = Vector2.one;
			GetNewPosition(ref pos);
			// The base move time is scaled by a random 0.8 to 1.2 factor and then divided by
			// moveSpeed, so with the default of 0.1 a base time of 2 becomes 16 to 24 seconds.
			float moveDuration = ItemTweener.GetMoveTime(this.transform.position, pos) * UnityEngine.Random.Range(0.8f, 1.2f);
			this.transform.DOMove(pos, (moveDuration * 1f) / this.moveSpeed).SetEase(Ease.Linear).OnComplete(Fly);
		}

		protected void Idle()
		{
			PlayIdleAnimation();
		}

		private void PlayIdleAnimation()
		{
			this.bookIdleAnimation.SvgRender.enabled = true;
			this.bookFlyAnimation.SvgRender.enabled = false;
			this.bookIdleAnimation.Restart();
		}

		private void PlayFlyAnimation()
		{
			this.bookIdleAnimation.SvgRender.enabled = false;
			this.bookFlyAnimation.SvgRender.enabled = true;
			this.bookFlyAnimation.Restart();
		}
	}
}
