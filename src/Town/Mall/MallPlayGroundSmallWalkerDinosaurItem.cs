/*
 * A walking variant that paces at its home height between the two bottom corners and shows its
 * standing body art on Initialize and on detach.
 */
using UnityEngine;
using SVGImporter;
using DRATEREX.Town.Core;
using DG.Tweening;

namespace DRATEREX.Town.Mall
{
	public class MallPlayGroundSmallWalkerDinosaurItem : MallPlayGroundSmallDinosaurItem
	{
		[SerializeField]
		private SVGRenderer bodyRenderer;

		[SerializeField]
		private SVGAsset bodyStandAsset;

		[SerializeField]
		private StreetSVGAnimator idleAnimator;

		public override void Initialize()
		{
			base.Initialize();

			bodyRenderer.vectorGraphics = bodyStandAsset;
		}

		protected override void GetNewPosition(ref Vector2 targetPosition)
		{
			// It heads for whichever bottom corner is farther away and keeps the home y; when it
			// stands nearer the left corner, it walks to the right corner's x.
			Vector3 vector = this.transform.position - this.rightBottomVector;
			if (vector.magnitude > (this.transform.position - this.leftBottomVector).magnitude)
			{
				targetPosition.Set(this.rightBottomVector.x, this.originalPosition.y);
			}
			else
			{
				targetPosition.Set(this.leftBottomVector.x, this.originalPosition.y);
			}

			base.GetNewPosition(ref targetPosition);
		}

		public override void OnDetachedFromArea(ActionArea area)
		{
			base.OnDetachedFromArea(area);

			bodyRenderer.vectorGraphics = bodyStandAsset;
		}

		/// <summary>
		/// Idle immediately calls WalkOnStage, so this creature never pauses between walks.
		/// </summary>
		protected override void IdleOnStage()
		{
			base.IdleOnStage();

			WalkOnStage();
		}

		private void OnIdleComplete(StreetSVGAnimator animator)
		{
			this.idleAnimator.OnComplete.RemoveListener(OnIdleComplete);
			NextAction();
		}
	}
}
