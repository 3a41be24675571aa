/*
 * A draggable item with no behavior beyond its base class.
 */
using UnityEngine;
using DRATEREX.Town.Core;

namespace DRATEREX.Town.Pets
{
    public class FairytaleRideMagicPotionStopperItem : ItemDraggable
    {
    }
}
