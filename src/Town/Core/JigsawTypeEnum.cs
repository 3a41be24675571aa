/*
 * Three jigsaw kinds numbered 0 to 2.
 */
namespace DRATEREX.Town.Core
{
    public enum JigsawTypeEnum
    {
        RedDinosaur,
        GreenDinosaur,
        HoopaFlyer,
    }
}
