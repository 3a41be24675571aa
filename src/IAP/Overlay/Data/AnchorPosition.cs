/*
 * Screen corners, listed clockwise from top left, which is the default.
 */
using DRATEREX.IAP.Overlay.UI;
using DRATEREX.IAP.Promises;

namespace DRATEREX.IAP.Overlay.Data
{
	public enum AnchorPosition
	{
		TopLeft,
		TopRight,
		BottomRight,
		BottomLeft
	}
}
