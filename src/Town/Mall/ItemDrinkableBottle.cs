/*
 * Draggable bottle that, while held over an animal's or pet's mouth area, makes that mouth drink
 * using the bottle's configured color.
 */
using DRATEREX.Town.Core;
using DRATEREX.Town.Street;
using UnityEngine;

namespace DRATEREX.Town.Mall
{
    public class ItemDrinkableBottle : StreetHouse1DumpItem
    {
        protected override void OnHoveringOverArea(ActionArea area)
        {
            base.OnHoveringOverArea(area);
            // Drink is called every time this callback fires for a mouth area, after the base
            // handling.
            if (area is ActionAreaAnimalMouth)
            {
                (area as ActionAreaAnimalMouth).Drink(color);
            }
            else if (area is ActionAreaPetMouth)
            {
                (area as ActionAreaPetMouth).Drink(color);
            }
        }

        #region Variables

        [SerializeField]
        private Color color;

        #endregion
    }
}
