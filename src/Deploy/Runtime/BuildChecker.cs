using DRATEREX.Deploy.Platforms;

namespace DRATEREX.Deploy.Runtime
{
    /// <summary>
    /// Tells the build's platform and settings, read from the DPRuntimeSettings resource.
    /// </summary>
    public static class BuildChecker
    {
        /// <summary>
        /// The settings of this build that the game reads.
        /// </summary>
        public class BuildData
        {
            public bool IAPEnabled;
            public string GoogleLVLKey;
        }

        /// <summary>
        /// Returns the platform named by the Platform setting, null when it names none.
        /// </summary>
        public static IPlatform GetPlatform()
        {
            switch (GetValue(CommonRuntimeSettings.Platform))
            {
                case nameof(IOS):
                    return new IOS();
                case nameof(Google):
                    return new Google();
                case nameof(Amazon):
                    return new Amazon();
                case nameof(Huawei):
                    return new Huawei();
                case nameof(Oppo):
                    return new Oppo();
                default:
                    return null;
            }
        }

        /// <summary>
        /// Returns the build settings; a missing IAPEnabled setting counts as false.
        /// </summary>
        public static BuildData GetData()
        {
            var data = new BuildData();
            bool.TryParse(GetValue(CommonRuntimeSettings.IAPEnabled), out data.IAPEnabled);
            data.GoogleLVLKey = GetValue(CommonRuntimeSettings.GoogleLVLKey);
            return data;
        }

        private static string GetValue(CommonRuntimeSettings setting)
        {
            string value;
            new RuntimeSettingsLoader().GetValue(setting.ToString(), out value);
            return value;
        }
    }
}
