/*
 * Draggable syringe with no behaviour beyond the ItemDraggable base.
 */
using UnityEngine;
using DRATEREX.Town.Core;

namespace DRATEREX.Town.Mall
{
    public class ItemPetSyringe : ItemDraggable
    {
    }
}
