/*
 * A hover area attached to a pottery pot that turns hovering tools into pot edits. A color pot
 * hovering over a shaped pot rotates and passes a callback that sets the base color. A brush
 * paints one print band per stroke.
 */
using UnityEngine;
using DG.Tweening;

namespace DRATEREX.Town.Holiday
{
    public class HolidayDesertPotteryPotItemHoveringCheckingArea : Core.ActionAreaAttach
    {
        [SerializeField]
        private HolidayDesertPotteryPot parent;
        public HolidayDesertPotteryPot Parent => parent;

        private float brushCoolDownTime = 0f;

        public override void OnItemHovering(Core.ItemDraggable itemDraggable)
        {
            base.OnItemHovering(itemDraggable);

            if (itemDraggable is HolidayDesertPotteryColorPot)
            {
                var colorPot = (HolidayDesertPotteryColorPot)itemDraggable;

                //clayState cant change color(they have no color)
                if (!parent.IsInClayState)
                {
                    colorPot.Rotate(() =>
                    {
                        parent.BrushPot(colorPot.ColorIndex);
                    });
                }
            }
            else if (itemDraggable is HolidayDesertPotteryBrush)
            {
                // The deadline is pushed forward on every hover call, so a brush held steadily
                // over the pot paints only once. Painting happens again only after a pause of more
                // than 0.1 s, for example a hover at 5.00 after the last one at 4.85.
                if (Time.time > brushCoolDownTime)
                {
                    var brush = (HolidayDesertPotteryBrush)itemDraggable;
                    parent.BrushPaint(brush.ColorIndex);
                }

                brushCoolDownTime = Time.time + 0.1f;
            }
        }
    }
}
