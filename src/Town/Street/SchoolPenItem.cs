/*
 * Marks an item as a pen, the only item type that the exam paper area reacts to when hovering.
 */
using UnityEngine;

namespace DRATEREX.Town.Street
{
    using Core;

    public class SchoolPenItem : ItemDraggable
    {
    }
}
