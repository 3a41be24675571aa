/*
 * Pet store items are numbered implicitly from Pet = 1 to PetToyMouse = 26. Blank lines split them
 * into 1–10, 11–20 and 21–26, and PetMedicineBottle lands on 16.
 */
namespace DRATEREX.Town.Core
{
    public enum MallPetStoreItems
    {
        Pet = 1,
        PetPoop,
        PetNecklace,
        PetCarrier,
        PetBeds, 
        PetFood, 
        PetToyBone,
        WoolBall,
        BubbleBlower,
        PetComb,

        PetBrush,
        PetHairDryer,
        PetToyFrisbee,
        PetToyCarrot,
        PetFeatherToy,
        PetMedicineBottle,
        PetSyringe,
        PetMedicineBag,
        PetMilkBottle,
        PetToyThermometer,

        PetFoodBowlBlue,
        PetFoodBowlRed,
        PetFoodBowlGreen,
        PetStoreShoppingBasket,
        PetPoopShovel,
        PetToyMouse
    }
}
