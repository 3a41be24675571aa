/*
 * Runs the platform checks that follow startup. Initialize reads the build platform from the
 * runtime core data and starts the Google license check. On Huawei builds without in-app
 * purchases, it also asks the Huawei checker to verify the license and quits the app if the check
 * reports failure. OnProcessBuildPlatformPostSteps fires once CheckLicense has returned.
 */
using DRATEREX.Deploy.Platforms;
using DRATEREX.Base.Data;
using System;
using UnityEngine;

namespace DRATEREX.Starter2.Core
{
  public class DPStarterBuildPlatformSpecification : MonoBehaviour, IDPStarterInitializable
  {
    public event Action OnProcessBuildPlatformPostSteps;

    [SerializeField] private GoogleLVLCheck _googleLicenseCheck;

    private DPBaseData _baseData;

    private string _currentPlatform;

    public void Initialize()
    {
      _baseData = new DPBaseData();
      _currentPlatform = _baseData.GetRuntimeCoreData().buildInformationData.platform;
      ProcessBuildPlatformPostSteps();
    }

    private void ProcessBuildPlatformPostSteps()
    {
      CheckLicense();

      OnProcessBuildPlatformPostSteps?.Invoke();
    }

    private void CheckLicense()
    {
      _googleLicenseCheck.Initialize();
      // nameof(Huawei) is the text Huawei, which is compared against the stored platform name.
      if (_currentPlatform == nameof(Huawei) && !_baseData.GetRuntimeCoreData().iapInformationData.enabled)
      {
        HuaweiSDK.GetHuaweiChecker().CheckLicense(OnCheckHuaweiFinish);
      }
    }

    private void OnCheckHuaweiFinish(bool success)
    {
      if (!success)
      {
        Debug.Log("AndroidStarter: On check Huawei license failed, application quit");
        Application.Quit();
      }
    }
  }
}
