/*
 * A pet toy that runs its animator once it attaches to a pet mouth area and stops it whenever it
 * detaches from any area.
 */
using UnityEngine;

using DG.Tweening;
using DRATEREX.Town.Core;
using DRATEREX.Town.Pets;

namespace DRATEREX.Town.Mall
{
	public class ItemPetThermometer : ItemPetToy
	{
		[SerializeField]
		private StreetSVGAnimator animator;
		
		public override void OnAttachedToArea(ActionArea area)
		{
			base.OnAttachedToArea(area);

			if (area is ActionAreaPetMouth)
			{
				animator.Play();
			}
		}

		public override void OnDetachedFromArea(ActionArea area)
		{
			base.OnDetachedFromArea(area);

			animator.Stop();
		}
	}
}
