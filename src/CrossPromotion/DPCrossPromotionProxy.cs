using DRATEREX.Base;
using DRATEREX.Base.EventAggregator;

namespace DRATEREX.CrossPromotion
{
    /// <summary>
    /// Lets DPBase load the cross-promotion module: creates the controller so it hears the
    /// backend section.
    /// </summary>
    public class DPCrossPromotionProxy : IDPBaseModuleProxy
    {
        public void LoadAndInitializeModule()
        {
            // Creating the controller runs its Initialize, which subscribes to the backend data.
            var controller = CPController.Instance;
            DPLogger.Log(controller.GetType().Name, "Module Version: " + CPModuleVersion.moduleVersion);
            DPBaseEventAggregator.GetEvent<OnModuleInitializedEvent>().Publish(GetModuleKey());
        }

        public string GetModuleKey()
        {
            return DPBaseModuleKeys.DPCrosspromotion;
        }

        public bool IsModuleOnScreen()
        {
            return CPController.Status == CrossPromotionStatus.Show;
        }
    }
}
