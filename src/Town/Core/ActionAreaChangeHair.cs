/*
 * Hair area that never attaches items but changes an animal's hair while a tool hovers over it,
 * and reports the colour the hair shows.
 */
using UnityEngine;

namespace DRATEREX.Town.Core
{
	public class ActionAreaChangeHair : ActionArea
	{
        [SerializeField]
        private AnimalVisual animalVisual;

        public override bool TriggerAction(ItemDraggable item, bool useTween = true, Vector2? desiredPosition = null)
        {
            // Items never attach here; the effect happens only on hover.
            return false;
        }

        public override void OnItemHovering(ItemDraggable item)
        {
            base.OnItemHovering(item);
            ItemHairColorChanger hairColorChanger = item as ItemHairColorChanger;
            // Wrapped tools have no effect. A colour changer is checked before a cutter, and a
            // cutter sets the hair to Bald.
            if (hairColorChanger != null && !hairColorChanger.IsWrapped())
            {
                animalVisual.SetHairColor(hairColorChanger.Color, false);
                return;
            }

            ItemHairCutter hairCutter = item as ItemHairCutter;
            if (hairCutter != null && !hairCutter.IsWrapped())
            {
                animalVisual.SetHairType(AnimalHairType.Bald);
                return;
            }
        }

        public Color GetHairColor()
        {
            AnimalHairColorType colorType = animalVisual.GetHairColor();
            // A Default colour is resolved through the hair type's default colour, and a Default
            // hair type is first resolved through the animal type's default hair.
            if(colorType == AnimalHairColorType.Default)
            {
                var animalType = animalVisual.GetAnimalType();
                AnimalHairType hairType = animalVisual.GetHairType() == AnimalHairType.Default ? AnimalPartsManager.GetSVG(animalType).DefaultHairType : animalVisual.GetHairType();
                AnimalHairData hairData = AnimalPartsManager.Instance.GetHairData(hairType);
                colorType = hairData.DefaultColor;
            }
            return AnimalPartsManager.GetHairColor(colorType);
        }
    }
}
