/*
 * Makes a draggable compass restart its street SVG animation when it is tapped, but only when that
 * animation is not already playing.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using DG.Tweening;
using SVGImporter;
using DRATEREX.Town.Core;
using ZenvoRix;

namespace DRATEREX.Town.Holiday
{
    public class HolidayShipCompass : ItemDraggable
    {
        [SerializeField]
        private StreetSVGAnimator animator;

        protected override void OnItemTap()
        {
            base.OnItemTap();

            if (!animator.isPlaying)
                animator.Restart();
        }
    }
}
