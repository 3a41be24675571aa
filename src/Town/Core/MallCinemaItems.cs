/*
 * Cinema items 1 to 15: the FilmReel colours run 8–12, and CottonHead2 is 3, right after
 * CottonHead.
 */
namespace DRATEREX.Town.Core
{
    public enum MallCinemaItems
    {
        PopCorn = 1, 
        CottonHead,
        CottonHead2,
        CotonCandyStick1,
        CotonCandyStick2,
        PopCornBox,
        Ticket,

        FilmReelGrey, 
        FilmReelBlue,
        FilmReelRed, 
        FilmReelOrange, 
        FilmReelYellow, 

        GreenBox,
        Bolt,
        Sword
    }
}
