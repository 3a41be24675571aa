/*
 * Salon items 1 to 10; PottedPlant and PottedPlant2 are 9 and 10.
 */
namespace DRATEREX.Town.Core
{
    public enum MallHairSalonItems
    {
        HairSpray = 1,
        HairScissors,
        Towel,
        BottleSpray,
        HairComb,
        ElectricShaver,
        HairDryer,
        Scissors,
        PottedPlant, 
        PottedPlant2
    }
}
