/*
 * An empty class with no fields or members.
 */
namespace DRATEREX.Town.Pets
{
	public class TownPetsSaveData
	{

	}
}
