/*
 * An attach area that accepts only wild animals that are not wrapped, in addition to every
 * condition the base area already checks.
 */
using UnityEngine;
using DRATEREX.Town.Core;

namespace DRATEREX.Town.Holiday
{
    public class ActionAreaForWildAnimal : Core.ActionAreaAttach
    {
        /// <summary>
        /// 让area跳过对其他物体的判定
        /// </summary>
        public override bool CanItemTriggerArea(ItemDraggable item, bool ignoreActiveStatus = false)
        {
            return base.CanItemTriggerArea(item, ignoreActiveStatus) && (item is DRATEREX.Town.Holiday.ItemWildAnimal) && !item.IsWrapped();
        }
    }
}
