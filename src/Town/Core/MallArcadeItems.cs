/*
 * Arcade items 1 to 3; Hammer is 3 here, while HolidayDesertItems gives Hammer 34.
 */
namespace DRATEREX.Town.Core
{
    public enum MallArcadeItems
    {
        GameCoin = 1,
        GameTicket,
        Hammer,
    }
}
