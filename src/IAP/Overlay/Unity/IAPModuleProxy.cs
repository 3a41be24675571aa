/*
 * Initializes the IAP module only once per process, because both flags are static and shared by
 * every instance. A repeated load only republishes the initialized event. SetModuleOnScreen stores
 * the visibility flag and publishes it together with the module key.
 */
namespace DRATEREX.IAP.Overlay.Unity
{
    using DRATEREX.Base;
    using DRATEREX.Base.EventAggregator;

    public class IAPModuleProxy : IDPBaseModuleProxy
    {
        private static bool _onScreen;
        private static bool _iapInitialized;

        public void LoadAndInitializeModule()
        {
            if (_iapInitialized)
            {
                DPBaseEventAggregator.GetEvent<OnModuleInitializedEvent>().Publish(IAP.KeyName);
                return;
            }

            IAP.Initialize(new DPBaseProxy(), new IAPBaseConnector(), new UnityPlatformProvider());
            _iapInitialized = true;
        }

        public bool IsModuleOnScreen()
        {
            return _onScreen;
        }

        public string GetModuleKey()
        {
            return IAP.KeyName;
        }

        public static void SetModuleOnScreen(bool onScreen)
        {
            _onScreen = onScreen;
            DPBaseEventAggregator.GetEvent<OnModuleOnScreenEvent>().Publish(IAP.KeyName, _onScreen);
        }
    }
}
