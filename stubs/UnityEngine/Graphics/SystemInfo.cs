// Stand-in for the Unity engine: SystemInfo and QualitySettings, describing this machine as a mid-range device.
using System;

namespace UnityEngine
{
    public static class SystemInfo
    {
        public static string deviceModel { get; set; } = "Stand-in Device";

        public static int graphicsShaderLevel { get; set; } = 45;

        public static int processorCount { get { return Environment.ProcessorCount; } }

        /// <summary>Processor frequency in MHz.</summary>
        public static int processorFrequency { get; set; } = 2000;
    }

    public static class QualitySettings
    {
        private static int level = 2;

        public static int GetQualityLevel()
        {
            return level;
        }

        public static void SetQualityLevel(int index, bool applyExpensiveChanges)
        {
            level = index;
        }
    }
}
