/*
 * Consumes items: once an item finishes positioning here, it is hidden, released from the slot and
 * reported to the scene manager as orphaned.
 */
using UnityEngine;
namespace DRATEREX.Town.Core
{
    public class ActionAreaToilet : ActionAreaAttachSlot
    {
		protected override void OnItemPositioned (ItemDraggable itemDraggable)
		{
		    base.OnItemPositioned (itemDraggable);
		    itemDraggable.gameObject.SetActive(false);
		    this.InterruptAction(itemDraggable);
		    LocalSceneManager.Instance.NotifyOrphanItem(itemDraggable, false);
		}

    }
}
