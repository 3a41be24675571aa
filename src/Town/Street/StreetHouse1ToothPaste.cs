/*
 * A dump item that also turns on an animal mouth's toothbrush effect whenever it hovers over that
 * mouth, after the base hover handling.
 */
using DRATEREX.Town.Core;

namespace DRATEREX.Town.Street
{
    public class StreetHouse1ToothPaste : StreetHouse1DumpItem
    {
        #region Override methods

        protected override void OnHoveringOverArea(ActionArea area)
        {
            base.OnHoveringOverArea(area);

            if (area is ActionAreaAnimalMouth)
            {
                (area as ActionAreaAnimalMouth).ToggleToothBrushEffect(true);
            }
        }

        #endregion
    }
}
