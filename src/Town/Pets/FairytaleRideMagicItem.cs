/*
 * A draggable item that exposes a read-only color set in the inspector.
 */
using UnityEngine;
using DRATEREX.Town.Core;

namespace DRATEREX.Town.Pets
{
    public class FairytaleRideMagicItem : ItemDraggable
    {
        [SerializeField] private Color itemColor;
        public Color ItemColor { get { return itemColor; } }
    }
}
