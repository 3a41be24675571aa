/*
 * Skiing slot that, after base initialization, turns on absolute sorting for items placed inside
 * it.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using DG.Tweening;
using SVGImporter;
using DRATEREX.Town.Core;

namespace DRATEREX.Town.Holiday
{
    public class SnowmobileSlot : HolidayMountainSkiingSlot
    {
        public override void Initialize()
        {
            base.Initialize();

            sortAbsoluteInside = true;
        }
    }
}
