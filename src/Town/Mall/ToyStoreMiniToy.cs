using DRATEREX.Town.Core;

namespace DRATEREX.Town.Mall
{
	/// <summary>
	/// A draggable toy with no behaviour beyond ItemDraggable.
	/// </summary>
	public class ToyStoreMiniToy : ItemDraggable {};
}
