/*
 * Declares an empty save-data class with no members of its own.
 */
namespace DRATEREX.Town.Holiday
{
public class HolidaySaveData 
{
}

}
