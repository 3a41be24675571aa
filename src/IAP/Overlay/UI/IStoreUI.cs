/*
 * Store screen view: exposes its buttons and item pool, sets the background colour, marks bought
 * items, toggles the no-internet, loading, restore and reset-purchase elements, and plays video.
 */
using DRATEREX.IAP.Overlay.Data;
using UnityEngine;

namespace DRATEREX.IAP.Overlay.UI
{
	public interface IStoreUI : IUIView
	{
		bool OnScreen {get;}

		IUIButton CloseButton { get; }

		IUIButton RestoreButton { get;}

		IUIButton ResetPurchasesButton { get;}

		UIItemPool StoreItemsPool{ get; }

		Color32 BackgroundColor { set; }

		void HandleBoughtItem (IUIItem unavailableItem);

		void ShowNoInternetIndicator ();

		void HideNoInternetIndicator ();

		void ShowLoadingAnimation ();

		void HideLoadingAnimation ();

		void HideRestoreButton ();

		void ShowResetPurchasesButton();

		void PlayVideo(string videoURL);
	}
}
