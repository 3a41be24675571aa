/*
 * Accepts drops, while not full, only of items whose exact type is Animal and whose visual is a
 * child.
 */
using UnityEngine;

namespace DRATEREX.Town.Core
{
	public class ActionAreaAttachChildAnimal : ActionAreaAttachSlot 
	{
		public override bool CanItemTriggerArea (ItemDraggable item, bool ignoreActiveStatus = false)
		{
			return (!IsAreaFull() && item.GetType() == typeof(Animal) && (item as Animal).AnimalVisual.IsChild);
		}
	}
}
