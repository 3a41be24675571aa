/*
 * Factory contract that returns a store item widget.
 */
namespace DRATEREX.IAP.Overlay.UI
{
	public interface IUIItemInstantiator
	{
		IUIItem Instantiate ();
	}
}
