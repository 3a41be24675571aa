/*
 * Ship items are numbered 1 to 12 implicitly; TrollyCase01–03 are 2–4, and ShipPaper02 is 12, far
 * from ShipPaper01 at 5.
 */
namespace DRATEREX.Town.Core
{
    public enum HolidayShipItems
    {
        BaggageCar          = 1,
    
        TrollyCase01,
        TrollyCase02,
        TrollyCase03,

        ShipPaper01,
        ShipPen,
        Binoculars,
        ShipCompass,
        PencilCompass,
    
        ShipGlassCup,
        ShipFlower,
        ShipPaper02,
    }
}
