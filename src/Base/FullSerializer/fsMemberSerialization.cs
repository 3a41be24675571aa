/*
 * Selects how members are chosen for serialization: opt-in, opt-out or default.
 */
namespace DRATEREX.Base.FullSerializer
{
	public enum fsMemberSerialization
	{
		OptIn = 0,
		OptOut = 1,
		Default = 2,
	}
}
