/*
 * Mountain items are numbered implicitly from 1 (Bolster) to 24 (Penguin). Saxophone here is 23, a
 * different number from InstrumentType.Saxophone at 200.
 */
namespace DRATEREX.Town.Core
{
    public enum HolidayMountainItems
    {
        Bolster = 1,
        Photo,
        Vase,
        Flower,
        CandleGreen,
        CandlePurple,
        CandleWhite,
        Alpenstock,
        RectangleSki,
        CircleSki,
        Trophy, 
        SnowBall,
        SnowManBody, 
        SnowManHead, 
        SnowManScarf, 
        SnowManLeftHand,
        SnowManRightHand, 
        SnowBucket, 
        SnowShovel,
        Snowmobile,
        IceHockey,
        IceHockeyStick,
        Saxophone,
        Penguin,
    }
}
