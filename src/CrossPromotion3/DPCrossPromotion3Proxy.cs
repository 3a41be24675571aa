using DRATEREX.Base;
using DRATEREX.Base.EventAggregator;
using DRATEREX.CrossPromotion3.Core.Panel;

namespace DRATEREX.CrossPromotion3
{
    /// <summary>
    /// Lets DPBase load the icon panel module: creates the controller so it hears the backend
    /// section.
    /// </summary>
    public class DPCrossPromotion3Proxy : IDPBaseModuleProxy
    {
        public void LoadAndInitializeModule()
        {
            // Creating the controller runs its Initialize, which subscribes to the backend data.
            var controller = CP3Controller.Instance;
            DPBaseEventAggregator.GetEvent<OnModuleInitializedEvent>().Publish(GetModuleKey());
        }

        public string GetModuleKey()
        {
            return DPBaseModuleKeys.DPCrosspromotion3;
        }

        public bool IsModuleOnScreen()
        {
            return CP3Controller.PanelState == CP3PanelIconState.Showing;
        }
    }
}
