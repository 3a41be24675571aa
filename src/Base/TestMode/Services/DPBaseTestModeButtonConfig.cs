/*
 * Holds the label text and color for a test mode button in private serialized fields. Callers read
 * them through public getters, and writes are only possible through the setter interface.
 */
namespace DRATEREX.Base.TestMode.Services
{
    using UnityEngine;

    [System.Serializable]
    public struct DPBaseTestModeButtonConfig : IDPBaseTestModeButtonConfigSetter
    {
        [SerializeField] private string buttonText;
        [SerializeField] private Color buttonColor;

        public string ButtonText {
            get => this.buttonText;
        }

        public Color ButtonColor {
            get => this.buttonColor;
        }
        
        #region Explicit IDPBaseTestModeButtonConfigSetter implementations
        
        /// <summary>
        /// Being a struct, a value cast to the setter interface is a boxed copy, so writes through
        /// it do not reach the original variable.
        /// </summary>
        string IDPBaseTestModeButtonConfigSetter.ButtonText {
            set => this.buttonText = value;
        }

        Color IDPBaseTestModeButtonConfigSetter.ButtonColor {
            set => this.buttonColor = value;
        }
        
        #endregion
    }
}
