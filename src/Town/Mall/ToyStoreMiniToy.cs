using DRATEREX.Town.Core;
using DRATEREX.Town.EventSystems;

namespace DRATEREX.Town.Mall
{
	/// <summary>
	/// A draggable toy with no behaviour beyond ItemDraggable.
	/// </summary>
	public class ToyStoreMiniToy : ItemDraggable {};
}
