/*
 * Sticker element configured through sticker data.
 */
using DRATEREX.IAP.Overlay.Data;

namespace DRATEREX.IAP.Overlay.UI
{
	public interface IUISticker : IUIElement
	{
		StickerData StickerData { get; set; }
	}
}
