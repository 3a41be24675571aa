/*
 * When SelectQuality is called, it picks a Unity quality level from the platform and hardware and
 * publishes a coarser DeviceQuality for other code. iPhone keeps level 0, and every other
 * platform, the editor included, takes the Android path: shader model first, then a processor
 * score. The level is applied only when it differs from the current one, and DeviceQuality reads
 * High until SelectQuality runs.
 */
using UnityEngine;

public static class QualityHelper
{

    /// <summary>
    /// Values are indices into the project's Quality Settings list, so the casts to and from int
    /// need that list's order to match.
    /// </summary>
    private enum QualityLevels { iOSDefault = 0, AndroidLowest = 1, AndroidLow = 2, AndroidHigh = 3, IOSLow = 4 }
    public static DeviceQualities DeviceQuality { get { return _deviceQuality; } }

    private static DeviceQualities _deviceQuality = DeviceQualities.High;

    public static void SelectQuality()
    {
        QualityLevels qualityLevel = QualityLevels.iOSDefault;
        
        // IOS quality currently use default 
        if(Application.platform != RuntimePlatform.IPhonePlayer) qualityLevel = PickQualityForAndroid();

        // The true argument also applies expensive changes such as anti-aliasing.
        if(qualityLevel != GetCurrentQualityLevel()) QualitySettings.SetQualityLevel((int)qualityLevel, true);
        
        SetDeviceQuality(qualityLevel);

        Debug.Log(_deviceQuality.ToString() + " has been selected for the device. - QualityHelper.cs");
    }

    private static QualityLevels PickQualityForAndroid()
    {
        // Devices below shader model 3.0 get AndroidLow straight away, whatever their processor.
        if(HasOldShaderSupport()) return QualityLevels.AndroidLow; 
        
        return GetQualityLevelBasedOnProcessorValue();
    }

    private static bool HasOldShaderSupport()
    {
        Debug.Log("Android Level Check - Shader level: " + SystemInfo.graphicsShaderLevel);

        // If device has a shader model level that is lower than 3.0, set the quality to AndroidLow      
        return (SystemInfo.graphicsShaderLevel < 30);
    }

    private static QualityLevels GetQualityLevelBasedOnProcessorValue()
    {
        // The score is core count times frequency in MHz: 2 cores at 1000 give 2000
        // (AndroidLowest), 4 at 1500 give 6000 (AndroidLow), and 8 at 2000 give 16000
        // (AndroidHigh).
        var processorValue = SystemInfo.processorCount * SystemInfo.processorFrequency;
        Debug.Log("Android Level Check - Processor Value: " + processorValue);

        if(processorValue < 2500) return QualityLevels.AndroidLowest;
        if(processorValue < 6500) return QualityLevels.AndroidLow;

        return QualityLevels.AndroidHigh;
    }

    // Private Helper Methods
    private static QualityLevels GetCurrentQualityLevel()
    {
        return (QualityLevels)QualitySettings.GetQualityLevel();
    }

    private static void SetDeviceQuality(QualityLevels qualityLevel)
    {
        // iOSDefault and AndroidHigh both map to High; AndroidLowest and IOSLow both map to
        // Lowest.
        switch(qualityLevel)
        {
            case QualityLevels.AndroidLowest:
            case QualityLevels.IOSLow:
                _deviceQuality = DeviceQualities.Lowest;
                break;
            case QualityLevels.AndroidLow:
                _deviceQuality = DeviceQualities.Low;
                break;
            case QualityLevels.iOSDefault:
            case QualityLevels.AndroidHigh:
                _deviceQuality = DeviceQualities.High;
                break;
        }
    }
}
