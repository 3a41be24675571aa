/*
 * Declares the same Show, Hide and Initialize as IUIElement without inheriting it, plus
 * interaction toggles.
 */
namespace DRATEREX.IAP.Overlay.UI
{
	public interface IUIView
	{
		void Show ();

		void Hide ();

		void Initialize ();

		void EnableInteraction ();

		void EnableInteractionAfterIAPLock ();

		void DisableInteraction ();
	}
}
