/*
 * A draggable item type that adds no members to ItemDraggable.
 */
using UnityEngine;
using DG.Tweening;
using ZenvoRix;

namespace DRATEREX.Town.Core
{
    public class ItemGeneralMoney : ItemDraggable
    {
    }
}
