/*
 * Holds string keys that name each module, plus the contract a module proxy implements so it can
 * be loaded and initialized, report its key and say whether it is on screen.
 */
using DRATEREX.Base;
using DRATEREX.CrossPromotion;
using DRATEREX.Base.Tween;
using UnityEngine;

namespace DRATEREX.Base
{
	/// <summary>
	/// These are const strings, so their values are inlined into callers, and any change needs
	/// every assembly that uses them to be rebuilt.
	/// </summary>
	public static class DPBaseModuleKeys
	{
		public const string DPBase = "DPBase";
		public const string DPAdvertisement = "DPAdvertisement";
		public const string DPAnalytics = "DPAnalytics";
		public const string DPCrosspromotion = "DPCrosspromotion";
		public const string DPCrosspromotion3 = "DPCrosspromotion3";
		public const string DPIAP = "DPIAP";
		public const string DPInterstitial = "DPInterstitial";
		public const string DPSubscription = "DPSubscription";
		public const string DPAccount = "DPAccount";
		public const string DPUpdater = "DPUpdater";
		public const string DPWeChat = "DPWeChat";
		public const string DPGameProxy = "DPGameProxy";
	}

	public interface IDPBaseModuleProxy
	{
		void LoadAndInitializeModule();
		string GetModuleKey();
		bool IsModuleOnScreen();
	}
}
