/*
 * Spa items numbered from 1 (SpaBrush) to 7 (SpaTrolley).
 */
namespace DRATEREX.Town.Core
{
    public enum HolidaySpaItems
    {
        SpaBrush = 1,
        FacialMaskBowl,
        FacialMaskStick,
        SpaSponge,
        SpaCandle,
        Aromatherapy,
        SpaTrolley,
    }
}
