/*
 * Base contract for overlay widgets: initialize, show and hide.
 */
namespace DRATEREX.IAP.Overlay.UI
{
	public interface IUIElement
	{
		void Initialize ();

		void Show ();

		void Hide ();
	}
}
