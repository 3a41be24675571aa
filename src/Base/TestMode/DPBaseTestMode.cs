using System;
using DRATEREX.Base.EventAggregator;
using DRATEREX.Base.TestMode.Services;
using UnityEngine;

namespace DRATEREX.Base.TestMode
{
    /// <summary>
    /// Test mode switch of the framework. The state and the backend tier are kept by
    /// DPBaseTestModeDataManager, so they survive a restart. Turning test mode off sets the tier
    /// back to Production.
    /// </summary>
    public class DPBaseTestMode : MonoBehaviour
    {
        #region Members

        private static DPBaseTestMode instance;

        private static readonly string testModeLogTag = "<color=yellow>" + typeof(DPBaseTestMode).Name + "</color>";

        private DPBaseTestModeDataManager dataManager;

        #endregion

        #region Properties

        /// <summary>
        /// Created lazily on first access and kept across scene loads.
        /// </summary>
        public static DPBaseTestMode Instance
        {
            get
            {
                if (instance == null)
                {
                    var testModeContainer = new GameObject(typeof(DPBaseTestMode).Name);
                    instance = testModeContainer.AddComponent<DPBaseTestMode>();
                    DontDestroyOnLoad(testModeContainer);
                }
                return instance;
            }
        }

        /// <summary>
        /// Loads the saved state on first use; forceTestModeOn in the runtime data turns it on.
        /// </summary>
        private DPBaseTestModeDataManager DataManager
        {
            get
            {
                if (dataManager == null)
                {
                    dataManager = new DPBaseTestModeDataManager();
                }
                return dataManager;
            }
        }

        public bool IsEnabled
        {
            get { return DataManager.Data.IsTestModeEnabled; }
        }

        public DPBaseTestModeTierType TierType
        {
            get { return DataManager.Data.TestModeTierType; }
        }

        #endregion

        #region Events

        /// <summary>
        /// Raised with the new state each time test mode is turned on or off.
        /// </summary>
        public event Action<bool> OnTestModeToggled;

        #endregion

        #region Public Methods

        public void SetIsEnabled(bool isEnabled)
        {
            if (IsEnabled == isEnabled)
            {
                return;
            }

            DataManager.SetIsEnabled(isEnabled);
            if (!isEnabled)
            {
                DataManager.SetTierType(DPBaseTestModeTierType.Production);
            }

            DPLogger.Log(testModeLogTag, "Test mode " + (isEnabled ? "enabled" : "disabled"));

            DPBaseEventAggregator.GetEvent<OnTestModeToggledEvent>().Publish(isEnabled);
            if (OnTestModeToggled != null)
            {
                OnTestModeToggled(isEnabled);
            }
        }

        /// <summary>
        /// Only test mode may leave Production; the call is ignored while test mode is off.
        /// </summary>
        public void SetTierType(DPBaseTestModeTierType tierType)
        {
            if (!IsEnabled)
            {
                DPLogger.Log(testModeLogTag, "Tier stays Production while test mode is off.");
                return;
            }

            DataManager.SetTierType(tierType);
            DPLogger.Log(testModeLogTag, "Tier set to " + tierType);
        }

        #endregion
    }
}
