/*
 * Festival items are numbered implicitly from CNY_Coin = 1 to CNY_Money = 17. The blank-line
 * groups don't affect numbering, so DumplingWrapper is 4 and Menu is 13.
 */
namespace DRATEREX.Town.Core
{
    public enum ChineseNewYearItems
    {
        CNY_Coin = 1,
        Drumstick,
        Dumpling,
         DumplingWrapper,
         DumplingStuffing,

         DumplingStuffingBowl,
         DumplingPlate,

        Fireworks,
        FirecrackersLantern,

        LuckyBag,
         RedPacket,
        Lantern,

        Menu,                    
        Sparkler,

        CNY_ItemCloth,
        CNY_ItemHat,
        CNY_Money
    }
}
