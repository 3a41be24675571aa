/*
 * Entry view that holds the shop button and shows or hides an exclamation marker.
 */
namespace DRATEREX.IAP.Overlay.UI
{
	public interface IStarterUI : IUIView
	{
		IUIButton ShopButton { get; }

		void DisplayExclamationPoint ();

		void HideExclamationPoint ();

	}
}
