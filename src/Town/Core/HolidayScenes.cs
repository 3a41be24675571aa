/*
 * Scene ids are spaced 100 apart from Start = 0 to Atlantis = 900, with Dummy set apart at 9900.
 */
namespace DRATEREX.Town.Core
{
    public enum HolidayScenes
    {
        Start = 0,
        Ship = 100,
        Spa = 200,
        SwimmingPool = 300,
        Forest = 400,
        Beach = 500,
        DeepSea = 600,
        Mountain = 700,
        Desert = 800,
        Atlantis = 900,
        Dummy = 9900
    }
}
