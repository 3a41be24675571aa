/*
 * Bundles the Unity implementations of the services the IAP overlay asks for through
 * IPlatformProvider, creating one of each in the constructor. Those instances stay fixed for the
 * provider's lifetime; only Platform is computed again on each read, from BuildChecker.
 */
using DRATEREX.Deploy.Platforms;
using DRATEREX.Deploy.Runtime;
using DRATEREX.IAP.Analytics;
using DRATEREX.IAP.Analytics.Unity;
using DRATEREX.IAP.Overlay.Data;
using DRATEREX.IAP.Overlay.UI;

namespace DRATEREX.IAP.Overlay.Unity
{
    public class UnityPlatformProvider : IPlatformProvider
    {
        public IScheduler Scheduler { get; }

        public IUILoader UILoader { get; }

        public ISpriteLoader SpriteLoader { get; }
        public ILogger Logger { get; }

        public IIAPDataLoader IAPDataLoader { get; }

        public IParentLocker ParentLocker { get; }

        public IScreenInfo ScreenInfo { get; }

        public ITranslator Translator { get; }

        public IPopupDisplayer PopupDisplayer { get; }

        public IAnalyticEventLogger AnalyticEventLogger { get; }

        public IPlatform Platform => BuildChecker.GetPlatform();

        public UnityPlatformProvider()
        {
            Scheduler = new Scheduler();
            UILoader = new UILoader();
            SpriteLoader = new SpriteLoader();
            Logger = new IAPLogger();
            IAPDataLoader = new IAPDataLoader();
            ParentLocker = new ParentLocker();
            ScreenInfo = new ScreenInfo();
            // This translator is separate from the ones each LanguageSnippet creates, so it keeps
            // its own loaded flag and waiting list.
            Translator = new UnityTranslator();
            PopupDisplayer = new PopupDisplayer();
            AnalyticEventLogger = new UnityAnalyticEventLogger();
        }
    }
}
