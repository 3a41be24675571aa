/*
 * Shared base for the per-platform WeChat bridges. Initialize reads the app and template IDs from
 * the runtime core data, creates a persistent callback GameObject, and relays its two native
 * events through this class's own events. It then calls the three abstract setup hooks in a fixed
 * order, so subclasses can pass the IDs and callback names to the native side. Subclasses supply
 * the install check, the app launch and the subscription request.
 */
using System;

using UnityEngine;

using Object = UnityEngine.Object;


namespace DRATEREX.WeChat.Core.PlatformHelper
{
    public abstract class DPWeChatPlatformHelper
    {
        /// <summary>
        /// These three names go to the native side and equal the callback GameObject's name (built
        /// from the type name below) and its two private method names, so renaming either side
        /// breaks the return path.
        /// </summary>
        private const string CallBackGameObject = "DPWeChatPlatformHelperNativeCallBack";
        private const string OnUserAuthorizedSubscriptionCallBack = "OnUserAuthorizedSubscriptionNative";
        private const string OnUserCancelSubscriptionAuthorizationCallBack = "OnUserCancelSubscriptionAuthorizationNative";

        public event Action<string> OnUserAuthorizedSubscription;
        public event Action OnUserCancelSubscriptionAuthorization;

        private DPWeChatPlatformHelperNativeCallBack nativeCallBack;

        protected string WeChatAppID { get; private set; }
        
        protected string WeChatTemplateID { get; private set; }
        
        public virtual void Initialize()
        {
            WeChatAppID = Base.DPBase.Instance.RuntimeCoreData.weChatInformationData.weChatAppID;
            WeChatTemplateID = Base.DPBase.Instance.RuntimeCoreData.weChatInformationData.weChatTemplateID;
            
            // On a missing ID nothing else runs: no callback object is created, no setup hook is
            // called, and only a plain log line, not an error, is written.
            if (WeChatAppID == null || WeChatTemplateID == null)
            {
                DPWeChatLogger.Log(GetType().Name, "WeChatAppID or WeChatTemplateID is null, please check the DeploySettings of WeChat Module");
                
                return;
            }
			
            nativeCallBack = new GameObject(typeof(DPWeChatPlatformHelperNativeCallBack).Name).AddComponent<DPWeChatPlatformHelperNativeCallBack>();
            
            nativeCallBack.Initialize();

            nativeCallBack.OnUserAuthorizedSubscription += SendOnUserAuthorizedSubscriptionEvent;
            nativeCallBack.OnUserCancelSubscriptionAuthorization += SendOnUserCancelSubscriptionAuthorizationEvent;
			
            //	Android only methods
            InitializeWeChatAppIDAndCallBackGameObject(CallBackGameObject);
            InitializeWeChatSubscriptionCallBack(OnUserAuthorizedSubscriptionCallBack, OnUserCancelSubscriptionAuthorizationCallBack);
            RegisterAppToWeChat();
        }
        
        public abstract bool IsWeChatInstalled();
        
        public abstract void OpenWeChat();

        public abstract void OpenWeChatSubscription(int scene);
        
        /// <summary>
        /// Protected so a subclass can raise the authorized event directly, as the editor helper
        /// does; the cancel relay stays private.
        /// </summary>
        protected void SendOnUserAuthorizedSubscriptionEvent(string openID)
        {
            OnUserAuthorizedSubscription?.Invoke(openID);
        }

        private void SendOnUserCancelSubscriptionAuthorizationEvent()
        {
            OnUserCancelSubscriptionAuthorization?.Invoke();
        }

        protected abstract void InitializeWeChatAppIDAndCallBackGameObject(string callBackGameObject);
        
        protected abstract void InitializeWeChatSubscriptionCallBack(string weChatSubscriptionOnConfirmCallBack, string weChatSubscriptionOnCancelCallBack);
        
        protected abstract void RegisterAppToWeChat();
    }
}
