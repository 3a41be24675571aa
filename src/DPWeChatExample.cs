/*
 * Logs WeChat and cross-promotion settings once the base utilities and modules have launched, and
 * opens the WeChat popup on request. Awake attaches the handlers to the DPBase and DPBaseTestMode
 * singletons before starting the launch, and OnDestroy detaches them.
 */
using DRATEREX.Base;
using DRATEREX.WeChat;
using UnityEngine;
using UnityEngine.UI;
using DRATEREX.Base.TestMode;
using DRATEREX.Analytics;

public class DPWeChatExample : MonoBehaviour
{
    private void Awake()
    {
        DPBase.Instance.OnUtilitiesAndModulesLaunched += OnUtilitiesAndModulesLaunched;
        DPBaseTestMode.Instance.OnTestModeToggled += ToggleTestMode;
        // The handler is attached first, so it is in place even if the launch finishes during this
        // call.
        DPBase.Instance.LaunchUtilitiesAndModules();
    }

    private void OnDestroy()
    {
        // The singletons outlive this component, so the handlers are removed here to stop
        // callbacks reaching a destroyed object.
        DPBase.Instance.OnUtilitiesAndModulesLaunched -= OnUtilitiesAndModulesLaunched;
        DPBaseTestMode.Instance.OnTestModeToggled -= ToggleTestMode;
    }

    private void ToggleTestMode(bool status)
    {
        
    }

    private void OnUtilitiesAndModulesLaunched()
    {
        DPLogger.Log(DPBase.Instance.RuntimeCoreData.crossPromotionInformationData.overlayMode);

        DPLogger.Log(DPBase.Instance.RuntimeCoreData.weChatInformationData.weChatAppID);
        DPLogger.Log(DPBase.Instance.RuntimeCoreData.weChatInformationData.weChatTemplateID);
    }

    /// <summary>
    /// Public so a UI button can call it.
    /// </summary>
    public void OnBtnWeChatPopUpClick()
    {
        DPWeChat.Instance.AnimateInWeChatPopup();
    }
}
