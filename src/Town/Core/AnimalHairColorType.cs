/*
 * Hair colours run from Default = 0 to MonkeyBrown = 18 and are numbered implicitly, so inserting
 * a member shifts every later value.
 */
namespace DRATEREX.Town.Core
{
    public enum AnimalHairColorType
    {
        Default, 
        Red,
        Blue, 
        Green, 
        Yellow, 
        Orange, 
        Purple, 
        Black, 
        White, 
        Grey, 
        Blonde,
        RedBrown,
        DarkBrown, 
        LightBrown, 
        GreyBrown,
        SheepBeige,
        ElephantBlue,
        PigOchre,
        MonkeyBrown
    }
}
