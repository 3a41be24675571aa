/*
 * Single-bit values 1, 2 and 4, although the enum has no Flags attribute.
 */
using UnityEngine;

namespace DRATEREX.Town.Core
{
    public enum ItemDraggableDensity
    {
        LowerThanWater = 1 << 0,
        Float = 1 << 1,
        HigherThanWater = 1 << 2
    }
}
