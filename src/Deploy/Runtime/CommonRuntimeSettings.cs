/*
 * Names the build and runtime settings that can be looked up; each has an explicit number, so
 * reordering the lines keeps every member's value.
 */
using UnityEngine;

namespace DRATEREX.Deploy.Runtime
{
	public enum CommonRuntimeSettings
	{
		VCSVersion = 0,
		UnityVersion = 1,
		BuildEnvironment = 2,
		Platform = 3,
		Plan = 4,
		BundleVersion = 5,
		BundleIdentifier = 6,
		BundleVersionCode = 7,
		IAPEnabled = 8,
		OverlayMode = 9,
		AdvertisementEnabled = 10,
		IsOBBEnabled = 11,
		GoogleLVLKey = 12,
		GoogleLVLMod = 13,
		GoogleLVLExp = 14,
		AndroidTargetSDK = 15,
	}

}
