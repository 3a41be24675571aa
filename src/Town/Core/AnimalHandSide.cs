/*
 * Left starts at 1 and Right is 2, so the default value 0 matches neither member.
 */
namespace DRATEREX.Town.Core
{
    public enum AnimalHandSide
    {
        Left = 1, 
        Right
    }
}
