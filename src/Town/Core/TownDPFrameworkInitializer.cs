using System;
using DRATEREX.Base;
using DRATEREX.WeChat;
using UnityEngine;

namespace DRATEREX.Town.Core
{
    /// <summary>
    /// The Town's way to launch the DPBase framework (its utilities and modules: store, analytics,
    /// updater, WeChat...) when the game starts without the splash, e.g. opened from a sister
    /// app's portal.
    /// </summary>
    public class TownDPFrameworkInitializer : MonoBehaviour
    {
        private Action onFrameworkLoaded;

        /// <summary>
        /// Launches the framework once and calls back when it is launched; a later call calls back
        /// at once.
        /// </summary>
        public void LoadFramework(Action onLoaded)
        {
            if (DPBase.Instance.IsLaunched)
            {
                TownGameSettings.DPBaseLaunched = true;
                if (onLoaded != null)
                {
                    onLoaded();
                }
                return;
            }

            onFrameworkLoaded = onLoaded;
            DPBase.Instance.OnUtilitiesAndModulesLaunched -= HandleOnUtilitiesAndModulesLaunched;
            DPBase.Instance.OnUtilitiesAndModulesLaunched += HandleOnUtilitiesAndModulesLaunched;
            DPBase.Instance.LaunchUtilitiesAndModules();
        }

        private void HandleOnUtilitiesAndModulesLaunched()
        {
            DPBase.Instance.OnUtilitiesAndModulesLaunched -= HandleOnUtilitiesAndModulesLaunched;
            TownGameSettings.DPBaseLaunched = true;
            Debug.Log("TownDPFrameworkInitializer: DPBase launched.");
            // A user who follows the game's WeChat account gets the game reward's popup.
            DPWeChat.OnUserAndGameDataUpdated -= HandleOnWeChatUserAndGameDataUpdated;
            DPWeChat.OnUserAndGameDataUpdated += HandleOnWeChatUserAndGameDataUpdated;

            Action callback = onFrameworkLoaded;
            onFrameworkLoaded = null;
            if (callback != null)
            {
                callback();
            }
        }

        private static void HandleOnWeChatUserAndGameDataUpdated(bool isFollowing, string gameParameters)
        {
            if (isFollowing)
            {
                DPWeChat.Instance.AnimateInGameRewardsUnlockedPopup();
            }
        }
    }
}
