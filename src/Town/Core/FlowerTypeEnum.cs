/*
 * Four flower variants numbered 0 to 3.
 */
namespace DRATEREX.Town.Core
{
    public enum FlowerTypeEnum
    {
        Flower01,
        Flower02,
        Flower03,
        Flower04,
    }
}
