/*
 * Attach slot that, after the base positioning, sets the attached item's local Z rotation to 180
 * degrees and raises it 4 units on its local Y axis.
 */
using UnityEngine;
using DRATEREX.Town.Core;

namespace DRATEREX.Town.Pets
{
    public class FairytaleRideSwordArea : ActionAreaAttachSlot
    {
        protected override void OnItemPositioned(ItemDraggable itemDraggable)
        {
            base.OnItemPositioned(itemDraggable);
            itemDraggable.transform.localEulerAngles = new Vector3(0,0,180);
            var localPosition = itemDraggable.transform.localPosition;
            localPosition.y += 4;
            itemDraggable.transform.localPosition = localPosition;
        }
    }
}
