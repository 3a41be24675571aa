/*
 * Flower, Book and Chair take 1–3, the same numbers as in House1Items.
 */
namespace DRATEREX.Town.Core
{
    public enum House2Items
    {
        Flower = 1, 
        Book, 
        Chair, 
    }
}
