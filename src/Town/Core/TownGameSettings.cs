using DRATEREX.Base;
using DRATEREX.Base.TestMode;
using UnityEngine;
using ZenvoRix;

namespace DRATEREX.Town.Core
{
    /// <summary>
    /// Game-wide switches of the Town: input, sound, and whether the DPBase framework was
    /// launched (the store and analytics need it).
    /// </summary>
    public static class TownGameSettings
    {
        private static bool dpBaseLaunched;
        private static bool enableAnimalCategoryButton = true;

        /// <summary>
        /// Set once the framework is launched by <see cref="TownDPFrameworkInitializer"/>.
        /// </summary>
        public static bool DPBaseLaunched
        {
            get { return dpBaseLaunched || (DPBaseInstanceExists() && DPBase.Instance.IsLaunched); }
            set { dpBaseLaunched = value; }
        }

        /// <summary>
        /// The framework's test mode; debug logs of the Town show only in test mode.
        /// </summary>
        public static bool IsTestMode
        {
            get { return DPBaseTestMode.Instance.IsEnabled; }
        }

        /// <summary>
        /// Whether the animal dock shows its category button.
        /// </summary>
        public static bool EnableAnimalCategoryButton
        {
            get { return enableAnimalCategoryButton; }
            set { enableAnimalCategoryButton = value; }
        }

        /// <summary>
        /// Settings applied before a Town scene loads: several fingers at once, input and sound on.
        /// </summary>
        public static void Setup()
        {
            Input.multiTouchEnabled = true;
            ToggleInput(true);
            ToggleSound(true);
        }

        /// <summary>
        /// Turns touch input of the Town on or off; turning it off releases the touches held.
        /// </summary>
        public static void ToggleInput(bool enable)
        {
            if (enable)
            {
                DPInput.Instance.EnableInput();
            }
            else
            {
                DPInput.Instance.DisableInput();
            }
        }

        /// <summary>
        /// Mutes or unmutes every sound.
        /// </summary>
        public static void ToggleSound(bool enable)
        {
            AudioListener.volume = enable ? 1f : 0f;
        }

        private static bool DPBaseInstanceExists()
        {
            return Object.FindObjectOfType<DPBase>() != null;
        }
    }
}
