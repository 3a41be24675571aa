/*
 * Feeds the linked fish, if one is assigned, every time an item hovers over this area.
 */
using DRATEREX.Town.Core;
using UnityEngine;

namespace DRATEREX.Town.Street
{
	public class StreetHouse1FishFeedArea : ActionArea
	{
		[SerializeField] private StreetHouse1Fish fish;

		public override void OnItemHovering(ItemDraggable item)
		{
			base.OnItemHovering(item);
			if (this.fish != null)
			{
				this.fish.Feed();
			}
		}
	}
}
