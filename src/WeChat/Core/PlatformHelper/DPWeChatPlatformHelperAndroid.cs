/*
 * Android bridge that turns each helper operation into a static call on one Java class, using the
 * method-name constants below. The class handle is created before base initialization, because
 * base Initialize calls the setup hooks and each of them uses it.
 */
using JetBrains.Annotations;
using UnityEngine;

namespace DRATEREX.WeChat.Core.PlatformHelper
{
    public class DPWeChatPlatformHelperAndroid : DPWeChatPlatformHelper
    {
        private const string AndroidJavaClassName = "com.zenletix.weChathelper.WeChatHelper";
        [ UsedImplicitly ] private const string InitializeWeChatAppIDAndCallBackGameObjectMethodName = "InitializeWeChatAppIDAndCallBackGameObject";
        [ UsedImplicitly ] private const string InitializeWeChatSubscriptionCallBackMethodName = "InitializeWeChatSubscriptionCallBack";
        [ UsedImplicitly ] private const string RegisterAppToWeChatMethodName = "RegisterAppToWeChat";
        [ UsedImplicitly ] private const string IsInstalledMethodName = "IsWeChatInstalled";
        [ UsedImplicitly ] private const string OpenWeChatMethodName = "OpenWeChat";
        [ UsedImplicitly ] private const string OneTimeSubscriptionMsgMethodName = "WeChatOneTimeSubscriptionMsg";
        
        private AndroidJavaClass _instanceAJC;

        public override void Initialize()
        {
            // Must come before base.Initialize, whose setup hooks use this handle; if the base
            // returns early on missing IDs, the handle still exists for later calls.
            _instanceAJC = new AndroidJavaClass(AndroidJavaClassName);
            
            base.Initialize();
        }

        protected override void InitializeWeChatAppIDAndCallBackGameObject(string callBackGameObject)
        {
            _instanceAJC.CallStatic(InitializeWeChatAppIDAndCallBackGameObjectMethodName, WeChatAppID, callBackGameObject);
        }

        protected override void InitializeWeChatSubscriptionCallBack(string weChatSubscriptionOnConfirmCallBack, string weChatSubscriptionOnCancelCallBack)
        {
            _instanceAJC.CallStatic(InitializeWeChatSubscriptionCallBackMethodName, weChatSubscriptionOnConfirmCallBack, weChatSubscriptionOnCancelCallBack);
        }

        protected override void RegisterAppToWeChat()
        {
            _instanceAJC.CallStatic(RegisterAppToWeChatMethodName);
        }
        
        public override bool IsWeChatInstalled()
        {
            return _instanceAJC.CallStatic<bool>(IsInstalledMethodName);
        }

        public override void OpenWeChat()
        {
            _instanceAJC.CallStatic(OpenWeChatMethodName);
        }

        public override void OpenWeChatSubscription(int scene)
        {
            // Passes the scene, the template ID and a random string; Random.Range with int bounds
            // excludes the upper bound, so the string is one digit from 0 to 8.
            _instanceAJC.CallStatic(OneTimeSubscriptionMsgMethodName, scene, WeChatTemplateID, Random.Range(0, 9).ToString());
        }
    }
}
