/*
 * Check-only area linked to one wild animal. Only the item with one fixed id can trigger it, it
 * never attaches anything, and GetWildAnimal returns the linked animal to callers.
 */
using DG.Tweening;
using DRATEREX.Town.Core;
using UnityEngine;
namespace DRATEREX.Town.Holiday
{
	public class WildAnimalCatchCheckingArea : ActionAreaAttach
	{
		public override bool CanItemTriggerArea(ItemDraggable item, bool ignoreActiveStatus = false)
		{
			if (item.ItemId == 30405)
			{
				return true;
			}
			return false;
		}
		public override bool TriggerAction(ItemDraggable item, bool useTween = true, Vector2? desiredPosition = null)
		{
			return false;
		}
		public ItemWildAnimal GetWildAnimal()
		{
			return wildAnimal;
		}
		[SerializeField]
		private ItemWildAnimal wildAnimal;
	}
}
