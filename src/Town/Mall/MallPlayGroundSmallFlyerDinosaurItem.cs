/*
 * A flying variant that aims at a random point inside its movement bounds and turns idle into
 * another flight, so it never rests.
 */
using System;
using UnityEngine;
using SVGImporter;
using DRATEREX.Town.Core;
using DG.Tweening;

namespace DRATEREX.Town.Mall
{
	public class MallPlayGroundSmallFlyerDinosaurItem : MallPlayGroundSmallDinosaurItem
	{

		protected override void GetNewPosition(ref Vector2 targetPosition)
		{
			targetPosition = GetRandomPosition();

			base.GetNewPosition(ref targetPosition);
		}

		protected override void IdleOnStage()
		{
			base.IdleOnStage();
			WalkOnStage();
		}

		private Vector2 GetRandomPosition()
		{
			// X runs between the left-top and right-bottom corners, and Y between the left-bottom
			// and left-top corners.
			var rangeX = UnityEngine.Random.Range(leftTopVector.x, rightBottomVector.x);
			var rangeY = UnityEngine.Random.Range(leftBottomVector.y, leftTopVector.y);
			return new Vector2(rangeX, rangeY);
		}
	}
}
