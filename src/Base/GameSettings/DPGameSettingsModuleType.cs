/*
 * Names the kinds of entry a game settings module can show, with NONE as zero.
 */
namespace DRATEREX.Base.GameSettings
{
	public enum DPGameSettingsModuleType
	{
		NONE,
		SFX,
		MUSIC,
		RESETIAP,
		RESETGAME,
		CUSTOM
	}
}
