/*
 * Draggable item type that adds no members of its own; all of its behavior comes from
 * ItemDraggable.
 */
using UnityEngine;

namespace DRATEREX.Town.Core {
    public class ItemHairCutter : ItemDraggable { }
}
