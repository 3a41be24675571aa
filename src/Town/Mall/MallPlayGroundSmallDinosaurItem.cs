/*
 * A draggable playground creature that, once given its movement bounds, keeps choosing random
 * actions. Walking tweens it to a target picked by subclasses and then chooses again; idle does
 * nothing in this class. The base GetNewPosition only flips the first child's x scale so the
 * creature faces its target. Detaching from an area stops the walk animation and kills its tweens.
 */
using System;
using DRATEREX.Town.Core;
using DG.Tweening;
using UnityEngine;

namespace DRATEREX.Town.Mall
{
	public class MallPlayGroundSmallDinosaurItem : ItemDraggable
	{
		[SerializeField]
		private float moveSpeed = 0.3f;

		[SerializeField]
		private StreetSVGAnimator walkAnimator;

		[SerializeField]
		private DirectorTypeEnum directorType;

		protected Vector3 rightTopVector;

		protected Vector3 rightBottomVector;

		protected Vector3 leftTopVector;

		protected Vector3 leftBottomVector;

		protected Vector3 originalPosition;

		private ActionTypeEnum currentActionType;

		private System.Collections.IEnumerator cacheIEnumerator;

		private bool startDoTween;

		private Vector3 specialDirectorScale = new Vector3(-1f, 1f, 1f);

		private Vector3 normalDirectorScale = new Vector3(1, 1, 1);

		/// <summary>
		/// Stores the four corners and the current position as the home point, then starts the
		/// action loop; subclasses compute targets from these values.
		/// </summary>
		public void SetMoveArea(Vector3 rightTopArea, Vector3 rightBottomArea, Vector3 leftTopArea, Vector3 leftBottomArea)
		{
			this.rightTopVector = rightTopArea;
			this.rightBottomVector = rightBottomArea;
			this.leftBottomVector = leftBottomArea;
			this.leftTopVector = leftTopArea;

			this.originalPosition = this.transform.position;

			NextAction();

			this.startDoTween = true;
		}

		public override void OnDetachedFromArea(ActionArea area)
		{
			base.OnDetachedFromArea(area);

			if (walkAnimator)
			{
				walkAnimator.Stop();
			}

			if (startDoTween)
			{
				this.startDoTween = false;
				transform.DOKill();
			}
		}

		/// <summary>
		/// With directorType 0, a target to the left sets scale (-1,1,1); with any other value a
		/// target to the right does. The target itself is only read here.
		/// </summary>
		protected virtual void GetNewPosition(ref Vector2 targetPosition)
		{
			if (this.directorType == 0)
			{
				if (this.transform.position.x > targetPosition.x)
				{
					this.transform.GetChild(0).localScale = specialDirectorScale;
				}
				else
				{
					this.transform.GetChild(0).localScale = normalDirectorScale;
				}
			}
			else
			{
				if (this.transform.position.x < targetPosition.x)
				{
					this.transform.GetChild(0).localScale = specialDirectorScale;
				}
				else
				{
					this.transform.GetChild(0).localScale = normalDirectorScale;
				}
			}
		}

		protected virtual void WalkOnStage()
		{

			if (walkAnimator)
			{
				walkAnimator.Restart();
			}

			// Vector2.one is the target if a subclass leaves it unchanged.
			Vector2 targetPosition = Vector2.one;

			this.GetNewPosition(ref targetPosition);

			// The base move time is scaled by a random factor from 0.8 to 1.2 and then divided by
			// moveSpeed, so a 2 s move at moveSpeed 0.3 lasts between about 5.3 s and 8 s.
			var time = ItemTweener.GetMoveTime(this.transform.position, targetPosition) * UnityEngine.Random.Range(0.8f, 1.2f);

			// OnComplete calls NextAction again, so the creature keeps acting until DOKill in
			// OnDetachedFromArea ends the chain.
			transform.DOMove(targetPosition, time * 1 / moveSpeed).SetEase(Ease.Linear).OnComplete( NextAction);
		}

		protected virtual void IdleOnStage()
		{
		}

		protected void NextAction()
		{

			// Integer Random.Range excludes its upper bound, so the result is 0 or 1, and the
			// member order of ActionTypeEnum decides whether that means walk or idle.
			this.currentActionType = (ActionTypeEnum) UnityEngine.Random.Range(0, 2);
			switch (this.currentActionType)	
			{
				case ActionTypeEnum.Walk:
					WalkOnStage();
					break;
				case ActionTypeEnum.Idle:
					IdleOnStage();
					break;
			}
		}

	}
}
