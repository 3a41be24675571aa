/*
 * Consumable ice cream item whose collider update does nothing, so its colliders are not resized
 * from the SVG size here.
 */
using DRATEREX.Town.Core;
using ZenvoRix;
using UnityEngine;

namespace DRATEREX.Town.Street
{
    public class IcecreamCone : ItemConsumable
    {
        protected override void UpdateColliders(Vector2 svgSize)
        {
            
        }
    }
}
