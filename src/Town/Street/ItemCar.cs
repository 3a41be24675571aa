/*
 * Draggable car item that does not attach to areas by itself. On reset it stops the sound of any
 * street car attach areas it owns and ends a drag in progress.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using DRATEREX.Town.Core;

namespace DRATEREX.Town.Street
{
    public class ItemCar : ItemDraggable
    {
        public override void Reset()
        {
            base.Reset();

            // Only owned areas of the car attach type have a sound to stop, so other areas are
            // skipped.
            for (int i = 0; i < ownedAreas.Count; i++)
            {
                if (ownedAreas[i] is StreetStreet1CarAttachArea)
                {
                    (ownedAreas[i] as StreetStreet1CarAttachArea).TryStopSound();
                }
            }


            if (drag != null)
            {
                drag.ForceStopDragging();
            }
        }
        
        public override void TryToAttach(List<Type> ignoredAreaTypes, Vector2? desiredPosition, bool useTween = true)
        {
            // Do nothing.
        }
    }
}
