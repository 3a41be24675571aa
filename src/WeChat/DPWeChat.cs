/*
 * Module entry point that wires the platform bridge manager, the popup manager and the data
 * manager, then reacts to their events. When user data or a popup image arrives, the WeChat
 * session is marked active and a waiting popup is retried. Tapping the popup goes through a
 * parents lock before the subscription page opens. A confirmed authorization triggers a user data
 * request, and when it completes a two-button popup offers to open WeChat. _isOnScreen tracks
 * whether any popup of this module is visible and is reported through IDPBaseModuleProxy.
 */
using System;
using System.Reflection;

using DRATEREX.Base;
using DRATEREX.Base.EventAggregator;
using DRATEREX.WeChat.Analytics;
using DRATEREX.WeChat.Core;
using DRATEREX.WeChat.Core.Data;
using DRATEREX.WeChat.Core.PlatformHelper;
using DRATEREX.WeChat.Core.Popup;
using DRATEREX.WeChat.Core.Utils;
using DPParentsLock;
using DRATEREX.Updater;

using UnityEngine;


namespace DRATEREX.WeChat
{
    public class DPWeChat : IDPBaseModuleProxy
    {
        private static readonly string CLASS_NAME = typeof(DPWeChat).Name;
        
        /// <summary>
        /// Created eagerly so Instance is never null; Initialize reassigns it to the instance being
        /// initialized.
        /// </summary>
        private static DPWeChat _instance = new DPWeChat();
        
        public static DPWeChat Instance
        {
            get { return _instance; }
        }
        
        public static event Action OnWeChatPopupShown;
        
        public static event Action<bool, string> OnUserAndGameDataUpdated;
        
        public static event Action<bool, string> OnUserDataUpdatedWithNoGameRewards;
        
        // Internal working objects
        
        private DPWeChatDataManager _dataManager;
        
        private DPWeChatPopupManager _popupManager;
        
        private DPWeChatPlatformHelperManager _platformHelperManager;

        // Properties
        
        public bool IsWeChatSessionActive { get; private set; } = false;
        
        //	For IDPBaseModuleProxy
        
        private bool _isOnScreen;
        
        /// <summary>
        /// Set at the start of Initialize; the popup show and hide, follow-state and follow-date
        /// methods return early or return defaults while it is false.
        /// </summary>
        private bool _isInitialized;

        #region IDPBaseModuleProxy implementation
        
        /// <summary>
        /// Initialization runs once, but the module-initialized event is published with the
        /// GetModuleKey key on every call.
        /// </summary>
        public void LoadAndInitializeModule()
        {
            if (_isInitialized == false)
            {
                Initialize();
            }
            
            DPBaseEventAggregator.GetEvent<OnModuleInitializedEvent>().Publish(GetModuleKey());
        }

        public string GetModuleKey()
        {
            return "DPWeChat";
        }

        public bool IsModuleOnScreen()
        {
            return _isOnScreen;
        }
        
        #endregion
        
        private void Initialize()
        {
            _instance = this;
            _isInitialized = true;
            
            var weChatInformationData = DPBase.Instance.RuntimeCoreData.weChatInformationData;
            // Records this module's version strings in the shared runtime data before any manager
            // starts.
            weChatInformationData.version = DPWeChatModuleVersion.ModuleVersion;
            weChatInformationData.apiVersion = DPWeChatModuleVersion.APIVersion;
            
            DPWeChatLogger.Log(CLASS_NAME, "Initializing: " + DPWeChatModuleVersion.ModuleInfo());
			
            // Initialize PlatformHelperManager
            _platformHelperManager = new DPWeChatPlatformHelperManager();

            _platformHelperManager.OnUserAuthorizedSubscription += PlatformHelperManager_OnUserAuthorizedSubscription;
            _platformHelperManager.OnWeChatNotInstalled += PlatformHelperManager_OnWeChatNotInstalled;

            _platformHelperManager.Initialize();
            
            // Initialize PopupManager
            
            _popupManager = new DPWeChatPopupManager();
            _popupManager.OnPopupTapped += PopupManager_OnPopupTapped;
            _popupManager.OnPopupClosed += PopupManager_OnPopupClosed;
            
            _popupManager.Initialize();
            
            // Initialize DataManager
            
            _dataManager = new DPWeChatDataManager();
            
            // The data manager comes last because its handlers use _popupManager and, through the
            // post-authorization popup, _platformHelperManager, which are both created above.
            _dataManager.OnPopupImageLoaded += DataManager_OnPopupImageLoaded;
            _dataManager.OnWeChatUserDataUpdated += DataManager_OnWeChatUserDataUpdated;
            _dataManager.OnUserDataAfterAuthorizationRequestComplete += DataManager_OnUserDataAfterAuthorizationRequestComplete;
            
            _dataManager.Initialize();
            
            // Set up alert callback
            DPUpdater.Instance.OnAlertPending += DPUpdater_OnAlertPending;
        }

        /// <summary>
        /// An updater alert is shown only once a WeChat session is active, that is, after user data
        /// or a popup image has arrived; otherwise this handler does nothing.
        /// </summary>
        private void DPUpdater_OnAlertPending()
        {
            if (IsWeChatSessionActive)
            {
                DPUpdater.Instance.ShowAlert();
            }
        }

        /// <summary>
        /// Sets _isOnScreen before showing; the one-button popup's close callback clears it.
        /// </summary>
        public void AnimateInGameRewardsUnlockedPopup()
        {
            var gameRewardPopupData = _dataManager.GetGameRewardPopupData();

            _isOnScreen = true;
            
            DPWeChatCustomPopup.ShowOneButton(gameRewardPopupData.PopupDescriptionText, gameRewardPopupData.PopupOKText, CustomPopup_OnPopupClosed);
        }

        public void AnimateInWeChatPopup()
        {
            if (_isInitialized == false)
            {
                return;
            }
            
            // A failed attempt marks the popup as waiting, so the next user-data or image arrival
            // retries it through TryAnimateInPopup.
            if (TryAnimateInPopup() == false)
            {
                _popupManager.SetPopupWaitingToShow();
                
                DPWeChatLogger.Log(CLASS_NAME, "WeChat popup can't be shown.");
            }
        }

        public void AnimateOutWeChatPopup()
        {
            if (_isInitialized == false)
            {
                return;
            }
            
            TryAnimateOutPopup();
        }
        
        public bool IsUserFollowing()
        {
            // Returns false before initialization without touching the data manager.
            return _isInitialized && _dataManager.IsUserFollowing();
        }
        
        public string UserInitialFollowDate_UTC()
        {
            if (_isInitialized == false)
            {
                return String.Empty;
            }

            return _dataManager.UserInitialFollowDate_UTC();
        }
        
        //	DataManager customer delegate methods
        
        private void DataManager_OnWeChatUserDataUpdated()
        {
            IsWeChatSessionActive = true;

            // Three cases: a game reward with parameters raises OnUserAndGameDataUpdated; no game
            // reward raises OnUserDataUpdatedWithNoGameRewards; a game reward without parameters
            // raises neither. Both events carry the follow flag and the game parameters string.
            if (_dataManager.IsGameReward() && _dataManager.HasGameParameters())
            {
                OnUserAndGameDataUpdated?.Invoke(IsUserFollowing(), _dataManager.GameParameters());
            }
            else if (_dataManager.IsGameReward() == false)
            {
                OnUserDataUpdatedWithNoGameRewards?.Invoke(IsUserFollowing(), _dataManager.GameParameters());
            }
            
            if (_popupManager.IsWaitingToShow)
            {
                TryAnimateInPopup();
            }
        }
        
        private void DataManager_OnUserDataAfterAuthorizationRequestComplete()
        {
            ShowPostAuthorizationPopupToOpenWeChat();
        }
        
        //	DataManager customer delegate methods
        
        private void DataManager_OnPopupImageLoaded(byte[] popupImage)
        {
            // An image arrival marks the session active just as user data does.
            IsWeChatSessionActive = true;
            
            _popupManager.UpdatePopupImage(popupImage);
            
            if (_popupManager.IsWaitingToShow)
            {
                TryAnimateInPopup();
            }
        }
        
        //	Animation methods
        
        private bool TryAnimateInPopup()
        {
            // Shows only when no base module is on screen and the data manager reports the popup
            // requirements met; on success the shown count is incremented. The result is
            // _isOnScreen, not the popup manager's return value.
            if (DPBase.IsOnScreen == false && _dataManager.HasRequirementsForPopup())
            {
                if (_popupManager.TryAnimateInPopup())
                {
                    _isOnScreen = true;
                    _dataManager.IncrementCurrentPopupShownCount();
                    
                    OnWeChatPopupShown?.Invoke();
                }
            }
            
            return _isOnScreen;
        }

        private void TryAnimateOutPopup()
        {
            // The flag is cleared before asking the popup manager, whether or not a popup was
            // visible.
            _isOnScreen = false;
            _popupManager.TryAnimateOutPopup();
        }

        //	Popup customer delegate methods
        
        private void PopupManager_OnPopupClosed()
        {
            _isOnScreen = false;
        }

        private void PopupManager_OnPopupTapped()
        {
            // killParentsLock in the base data picks ForceShow over Show; either way the lock
            // cannot be cancelled, resets its timer and reports its outcome to
            // OnParentsLockFinished.
            var gameIsRequestingParentsLock = DPBase.Instance.RuntimeCoreData.baseInformationData.killParentsLock;
            var cancelable = false;
            var shouldResetTimer = true;

            if (gameIsRequestingParentsLock)
            {
                DPParentsLockManager.ForceShow(OnParentsLockFinished, cancelable, shouldResetTimer);
            }
            else
            {
                DPParentsLockManager.Show(OnParentsLockFinished, cancelable, shouldResetTimer);
            }
        }

        private void OnParentsLockFinished(bool outcome)
        {
            // A false outcome does nothing and leaves the popup as it was; success clears the
            // flag, closes the popup, reports the lock success to the popup manager, then requests
            // the subscription page.
            if (outcome)
            {
                _isOnScreen = false;
            
                _popupManager.TryAnimateOutPopup();
                _popupManager.ParentsLockSuccess();
                
                _platformHelperManager.TryOpenWeChatSubscriptionPage();
            }
        }
        
        //	CustomPopup customer delegate methods
        
        private void CustomPopup_OnPopupClosed()
        {
            _isOnScreen = false;
        }
        
        //	PlatformHelperManager customer delegate methods

        private void PlatformHelperManager_OnWeChatNotInstalled()
        {
            // The not-installed case shows a fixed one-button notice, and closing it clears
            // _isOnScreen like the other custom popups.
            _isOnScreen = true;

            DPWeChatCustomPopup.ShowOneButton("您的设备未安装微信", "知道了", CustomPopup_OnPopupClosed);
        }
        
        private void PlatformHelperManager_OnUserAuthorizedSubscription(string openID)
        {
            // The open ID goes to the data manager; when that request completes,
            // DataManager_OnUserDataAfterAuthorizationRequestComplete shows the popup offering to
            // open WeChat.
            _dataManager.RequestUserDataAfterAuthorization(openID);
        }
        
        private void ShowPostAuthorizationPopupToOpenWeChat()
        {
            var popupData = _dataManager.GetCustomPopupData();

            _isOnScreen = true;

            // Either choice clears the on-screen flag; only OK opens the app.
            DPWeChatCustomPopup.ShowTwoButton(popupData.PopupDescriptionText, popupData.PopupOKText, popupData.PopupCloseText, shouldOpenWeChat =>
            {
                CustomPopup_OnPopupClosed();

                if (shouldOpenWeChat)
                {
                    _platformHelperManager.OpenWeChat();
                }
            });
        }
    }
}
