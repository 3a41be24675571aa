/*
 * Text element whose content is set through label data.
 */
using DRATEREX.IAP.Overlay.Data;

namespace DRATEREX.IAP.Overlay.UI
{
	public interface IUILabel : IUIElement
	{
		LabelData LabelData { get; set; }
	}
}
