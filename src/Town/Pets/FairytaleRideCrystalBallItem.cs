/*
 * A draggable item with no behavior beyond its base class.
 */
using DRATEREX.Town.Core;
using UnityEngine;

namespace DRATEREX.Town.Pets
{
    public class FairytaleRideCrystalBallItem : ItemDraggable
    {


    }
}
