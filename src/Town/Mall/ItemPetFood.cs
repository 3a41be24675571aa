/*
 * Pet food that, when tapped in the wrapped food state, opens itself: it plays the wrap effect,
 * switches its food type to unwrapped, refreshes the visual and plays an opening sound chosen by
 * its visual index, after which the normal tap handling runs.
 */
using DRATEREX.Town.Core;

namespace DRATEREX.Town.Mall
{
    public class ItemPetFood : ItemConsumable
    {
        protected override void OnItemTap()
        {
            // The effect-manager wrap and the wrapped food type are separate states; opening needs
            // the first to be off and the second to be on.
            if (!effectManager.IsWrapped && IsPetFoodWrapped())
            {
                this.EffectManager.PlayWrapEffect();
                TogglePetFoodWrap(false);
                if (customSounds.Count > 0)
                {
                    // Indexes 0 and 1 play the first custom sound and indexes 2 and 3 the second;
                    // any other index plays none.
                    if (FoodSVGIndex == 0 || FoodSVGIndex == 1)
                    {
                        ItemSoundManager.Instance.PlayCustomItemSound(customSounds[0].name, this.transform, true);
                    }
                    if (FoodSVGIndex == 2 || FoodSVGIndex == 3)
                    {
                        ItemSoundManager.Instance.PlayCustomItemSound(customSounds[1].name, this.transform, true);
                    }
                }
            }

            base.OnItemTap();
        }

        private bool IsPetFoodWrapped()
        {
            return FoodType == FoodItemTypes.PetFoodWrapped;
        }

        private void TogglePetFoodWrap(bool wrapped)
        {
            foodType = (wrapped ? FoodItemTypes.PetFoodWrapped : FoodItemTypes.PetFoodUnWrapped);
            UpdateVisual();
        }
    }
}
