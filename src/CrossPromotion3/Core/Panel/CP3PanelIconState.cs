/*
 * Visibility state of a panel icon; Hidden is the default zero value.
 */
namespace DRATEREX.CrossPromotion3.Core.Panel
{
	public enum CP3PanelIconState
	{
		Hidden,
		Showing
	}
}
