/*
 * Book items run from 1 to 13 in declaration order, so no member has the default value 0.
 */
namespace DRATEREX.Town.Core
{
    public enum BookItemTypes
    {
        Books01 = 1, 
        Books02,
        Books03,
        Books04,
        Magazine01,
        Magazine02,
        Magazine03,
        Newspaper01,
        Books05,
        Books06,
        Magazine04,
        Magazine05,
        Menu
    }
}
