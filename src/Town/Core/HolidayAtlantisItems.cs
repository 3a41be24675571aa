/*
 * Atlantis items numbered 1 to 5, from WeddingTableFlower to Statue.
 */
namespace DRATEREX.Town.Core
{
    public enum HolidayAtlantisItems
    {
        WeddingTableFlower = 1, 
        SmallVase,
        Trident,
        Staff,
        Statue
    }
}
