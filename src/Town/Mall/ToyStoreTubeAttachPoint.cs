using DRATEREX.Town.Core;

namespace DRATEREX.Town.Mall
{
	/// <summary>
	/// An attach slot type; ToyStoreTubeItem checks for it to switch its sorting group off.
	/// </summary>
	public class ToyStoreTubeAttachPoint : ActionAreaAttachSlot {}
}
