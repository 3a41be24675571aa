/*
 * Declares holiday choices for shake flavor, shape kind and wild animal kind.
 */
namespace DRATEREX.Town.Holiday
{
    public enum ShakeCategory
    {
        Strawberry = 0,
        Orange = 1,
        Chocolate = 2,
        None = -1
    }

    public enum ShapeTypeEnum
    {
        Ractangle = 0,
        Triangle = 1,
        Circle = 2,
        Star = 3,
        /// <summary>
        /// Max is 4, the count of real shapes, so the range from 0 to just below Max covers
        /// Ractangle through Star.
        /// </summary>
        Max = 4
    }

    public enum WildAnimalTypes
    {
        Butterfly1 = 1,
        Butterfly2 = 2,
        Cockatoo = 3,
        Woodpecker = 4,
        Bee = 5,
        Ladybug = 6,
        Penguin = 7,
        Alien = 8,
        Owl = 9,
        Scarab = 10
    }
}
