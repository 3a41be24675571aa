/*
 * Chooses how the Deploy serializer selects members: opt-in, opt-out or default.
 */
namespace DRATEREX.Deploy.FullSerializer
{
	public enum fsMemberSerialization
	{
		OptIn = 0,
		OptOut = 1,
		Default = 2,
	}
}
