/*
 * Reports a game module's lifecycle through the event aggregator, publishing initialization and
 * on-screen changes under the same fixed key that GetModuleKey returns.
 */
using System.Reflection;
using DRATEREX.Base.EventAggregator;

namespace DRATEREX.Base
{
    public abstract class DPBaseGameProxy : IDPBaseModuleProxy
    {
        /// <summary>
        /// Static, so all subclasses and instances share one flag; setting it through any of them
        /// changes what IsModuleOnScreen reports for all.
        /// </summary>
        private static bool isModuleOnScreen;
        protected DPBaseGameProxy()
        {
        }

        public virtual void LoadAndInitializeModule()
        {
            DPBaseEventAggregator.GetEvent<OnModuleInitializedEvent>().Publish("DPGameProxy");
        }

        public string GetModuleKey()
        {
            return "DPGameProxy";
        }

        public static bool SetIsModuleOnScreen {
            set {
                isModuleOnScreen = value;
                DPBaseEventAggregator.GetEvent<OnModuleOnScreenEvent>().Publish(
                    "DPGameProxy", isModuleOnScreen);
            }
        }

        public virtual bool IsModuleOnScreen()
        {
            return isModuleOnScreen;
        }
    }
}
