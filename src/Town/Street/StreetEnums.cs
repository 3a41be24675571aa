/*
 * Declares diamond ring variants numbered 1 to 6, so 0 matches none, and toy ball designs numbered
 * 0 to 3.
 */
namespace DRATEREX.Town.Street
{
    public enum DiamondRingType
    {
        Diamond01 = 1,
        Diamond02 = 2,
        Diamond03 = 3,
        Diamond04 = 4,
        Diamond05 = 5,
        Diamond06 = 6
    }

    public enum ToyBallType
    {
        panda = 0,
        cat = 1,
        pig = 2,
        star = 3
    }
}
