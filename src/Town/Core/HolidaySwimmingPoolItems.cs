/*
 * Pool items numbered 1 to 5; ShakeCup_01 to _03 take 1 to 3.
 */
namespace DRATEREX.Town.Core
{
    public enum HolidaySwimmingPoolItems
    {
        ShakeCup_01 = 1,
        ShakeCup_02,
        ShakeCup_03,
        SwimmingPoolSunblock,
        SwimmingPoolWaterGun,
    }
}
