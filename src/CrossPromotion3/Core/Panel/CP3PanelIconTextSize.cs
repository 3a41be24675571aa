/*
 * Font sizes for icon labels; update labels use the smaller 34 against the default 45.
 */
namespace DRATEREX.CrossPromotion3.Core.Panel
{
	public static class CP3PanelIconTextSize
	{
		public const int UpdateTextSize = 34;
		public const int DefaultTextSize = 45;
	}
}
