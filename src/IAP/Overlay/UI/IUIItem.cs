/*
 * Store item widget that combines an ID, size, title, description, buy and video buttons, image
 * and sticker, with greying-out, recycling and a background colour reference.
 */
using UnityEngine;
using DRATEREX.IAP.Overlay.Data;

namespace DRATEREX.IAP.Overlay.UI
{
	public interface IUIItem : IUIElement
	{
		string ID { get; set; }

		ItemSize ItemSize { get; }

		IUILabel Title { get; }

		IUILabel Description { get; }

		IUIButton BuyButton { get; }

		IUIButton VideoButton { get; }

		IUIImage Image { get; }

		IUISticker Sticker { get; }

		bool GreyedOut { get; set; }

		void Recycle();

		void SetBackgroundColorReference(Color32 color32);

		void ShowVideoButton();
	}
}
