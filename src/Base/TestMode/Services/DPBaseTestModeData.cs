/*
 * Serializable record of whether test mode is on and which tier is selected. The values sit in
 * private serialized fields so JsonUtility can write and restore them. Callers read through the
 * public getters, and changes go through the explicit setter interface, as the data manager does
 * by casting.
 */
namespace DRATEREX.Base.TestMode.Services 
{
    using UnityEngine;

    [System.Serializable]
    public class DPBaseTestModeData : IDPBaseTestModeDataSetter 
    {
        [SerializeField] private bool isTestModeEnabled;
        [SerializeField] private DPBaseTestModeTierType testModeTierType;

        public bool IsTestModeEnabled {
            get => this.isTestModeEnabled;
        }

        public DPBaseTestModeTierType TestModeTierType {
            get => this.testModeTierType;
        }
        
        #region Explicit IDPBaseTestModeDataSetter implementations

        bool IDPBaseTestModeDataSetter.IsTestModeEnabled {
            set => this.isTestModeEnabled = value;
        }

        DPBaseTestModeTierType IDPBaseTestModeDataSetter.TestModeTierType {
            set => this.testModeTierType = value;
        }

        #endregion
    }
}
