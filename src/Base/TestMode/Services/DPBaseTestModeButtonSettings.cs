/*
 * Unity asset holding one button config for test mode enabled and one for disabled, exposed
 * read-only; each getter hands back a copy because the config is a struct.
 */
namespace DRATEREX.Base.TestMode.Services
{
    using UnityEngine;

    public class DPBaseTestModeButtonSettings : ScriptableObject
    {
        [SerializeField] private DPBaseTestModeButtonConfig enabledButtonConfig;

        [SerializeField] private DPBaseTestModeButtonConfig disabledButtonConfig;
        
        public DPBaseTestModeButtonConfig EnabledButtonConfig {
            get => this.enabledButtonConfig;
        }

        public DPBaseTestModeButtonConfig DisabledButtonConfig {
            get => this.disabledButtonConfig;
        }
    }
}
