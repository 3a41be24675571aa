/*
 * Module proxy that creates the DPUpdater singleton on a persistent GameObject when needed. It
 * then announces the module as initialized under the key "DPUpdater".
 */
using DRATEREX.Base;
using DRATEREX.Base.EventAggregator;
using UnityEngine;

namespace DRATEREX.Updater
{
    public class DPUpdaterProxy : IDPBaseModuleProxy
    {
        public void LoadAndInitializeModule()
        {
            // The guard prevents a second updater object on repeated calls. The event is still
            // published each time.
            if (DPUpdater.IsInitialized == false)
            {
                var dpUpdater = new GameObject(nameof(DPUpdater));
                Object.DontDestroyOnLoad(dpUpdater);
                dpUpdater.AddComponent<DPUpdater>().Initialize();
            }
            DPBaseEventAggregator.GetEvent<OnModuleInitializedEvent>().Publish(GetModuleKey());
        }

        public string GetModuleKey()
        {
            return "DPUpdater";
        }

        public bool IsModuleOnScreen()
        {
            return false;
        }
    }
}
