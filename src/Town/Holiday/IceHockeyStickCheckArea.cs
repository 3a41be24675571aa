/*
 * Check area on an ice hockey item that never attaches anything. While a stick hovers over it, it
 * turns the stick's recent motion into a push and forwards it to the item.
 */
using DG.Tweening;
using DRATEREX.Town.Core;
using UnityEngine;
namespace DRATEREX.Town.Holiday
{
	public class IceHockeyStickCheckArea : ActionAreaAttachSlot
	{
		[SerializeField]
		private ItemHolidayMountainIceHockey parent;
		public override bool TriggerAction(ItemDraggable item, bool useTween = false, Vector2? desiredPosition = null)
		{
			return false;
		}
		public override void OnItemHovering(ItemDraggable itemDraggable)
		{
			base.OnItemHovering(itemDraggable);
			var stick = itemDraggable as ItemHolidayMountainIceHockeyStick;
			var strength = stick.GetStrength();
			// A stroke weaker than 0.4 is replaced by a push of exactly 0.4 pointing from the
			// stick toward this area; e.g. a stroke of length 0.1 becomes 0.4.
			if (strength.magnitude < 0.4f)
			{
				strength = ((Vector2)(transform.position - stick.transform.position).normalized) * 0.4f;
			}
			parent.OnStickInCheckArea(strength);
		}
	}
}
