/*
 * Names the build fields the URL encoder handles; values run implicitly from 0 in order, so
 * inserting a member shifts the values of all that follow it.
 */
namespace DRATEREX.Deploy
{
	public enum URLEncoderFields
	{
		AndroidOBBMode,
		AndroidKeyAlias,
		AndroidOBBExcludes,
		AndroidVersion,
		iOSLanguages,
		SettingsVersion,
		IAPModes,
		GoogleLVL,
		OBBVersion,
		GoogleLVLMod,
		GoogleLVLExp,
		Android360AppKey,
		Android360AppID,
		AndroidHuaweiDrmKey,
		AndroidHuaweiDrmID
	}
}
