/*
 * Forest items numbered 1 to 5, from Pot to ButterflyNet.
 */
namespace DRATEREX.Town.Core
{
    public enum HolidayForestItems
    {
        Pot = 1,
        SwimRing,
        Extinguisher,
        WildAnimal,
        ButterflyNet
    }
}
