/*
 * Chooses the full overlay or the settings page alone, numbered the same as CPOverlayMode.
 */
namespace DRATEREX.Deploy.Runtime
{
	public enum OverlayMode
	{
		Full = 0,
		SettingsPageOnly = 1
	}
}
