/*
 * Gathers the platform services the IAP overlay uses behind one object: scheduling, UI and sprite
 * loading, logging, data loading, the parental lock, popups, translation, screen info, analytics
 * and the platform itself.
 */
using DRATEREX.Deploy.Platforms;
using DRATEREX.IAP.Analytics;

namespace DRATEREX.IAP
{
	public interface IPlatformProvider
	{
		Overlay.IScheduler Scheduler { get; }

		Overlay.UI.IUILoader UILoader { get; }

		Overlay.Data.ISpriteLoader SpriteLoader { get; }

		Overlay.ILogger Logger{ get; }

		Overlay.Data.IIAPDataLoader IAPDataLoader { get; }

		Overlay.UI.IParentLocker ParentLocker { get; }

		Overlay.IPopupDisplayer PopupDisplayer { get; }

		Overlay.ITranslator Translator { get; }

		Overlay.UI.IScreenInfo ScreenInfo { get; }

		IAnalyticEventLogger AnalyticEventLogger { get; }
		
		IPlatform Platform { get; }
	}
}
