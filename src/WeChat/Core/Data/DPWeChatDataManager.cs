/*
 * Holds the WeChat configuration and the user's follow state, and turns backend and web responses
 * into events for the UI. Initialize sets up the state the other members read. It loads the popup
 * show count and both JSON caches from PlayerPrefs, starts image and follow-status requests from
 * the cached data, and then subscribes to backend configuration events. New backend JSON replaces
 * the config only when it differs from the cached string and parses, and it repeats those
 * requests. User-data responses pass through UpdateWeChatUserDataFromBackendJSON, which swaps the
 * user object, sends follow or unfollow analytics, re-caches the JSON and raises
 * OnWeChatUserDataUpdated.
 */
using System;
using DRATEREX.Base;
using DRATEREX.Base.Caching;
using DRATEREX.Base.EventAggregator;
using DRATEREX.WeChat.Analytics;
using UnityEngine;

namespace DRATEREX.WeChat.Core.Data
{
    public class DPWeChatDataManager
    {
        /// <summary>
        /// Persisted across sessions and compared against MaxShowPopupTimes in
        /// HasRequirementsForPopup.
        /// </summary>
        private const string ShowCountPlayerPrefKey = "DPWeChatPopupShowCount";
        private static readonly string CLASS_NAME = typeof(DPWeChatDataManager).Name;

        public event Action<byte[]> OnPopupImageLoaded;
        public event Action OnWeChatUserDataUpdated;
        public event Action OnUserDataAfterAuthorizationRequestComplete;

        private DPWeChatDataRequestProcessor _dataRequestProcessor;
        private DPWeChatData _weChatData;
        private DPWeChatUserData _weChatUserData;
        private int _currentPopupShownCount;

        /// <summary>
        /// Raw config JSON as read from "DPWeChatDataCache" in LoadCachedData, or empty when
        /// nothing was stored; OnBackendDataReceived compares incoming JSON against it.
        /// </summary>
        private string _cachedWeChatData;
        /// <summary>
        /// False before any follow-status response has parsed and again whenever a new follow
        /// request starts; set true only once a server response parses, and HasRequirementsForPopup
        /// needs it for a cached user who is not following.
        /// </summary>
        private bool _weChatUserDataVerifiedWithServer;



        public void Initialize()
        {
            // Defaults to 0 when the key has never been written.
            _currentPopupShownCount = PlayerPrefs.GetInt(ShowCountPlayerPrefKey, 0);

            _dataRequestProcessor = new DPWeChatDataRequestProcessor();
            _dataRequestProcessor.OnPopupImageRequestComplete += DataRequestProcessorOnPopupImageRequestComplete;

            // Runs before the subscription, so cached config and user are in place and their
            // requests are already issued when the first backend event arrives.
            LoadCachedData();

            DPBaseEventAggregator.GetEvent<OnWeChatReceiveDataEvent>().Subscribe(OnBackendDataReceived);
        }

        private void OnBackendDataReceived(string backendJSON)
        {
            // With no cache every payload is processed; an identical payload is skipped because
            // LoadCachedData already issued requests for the same config.
            if (string.IsNullOrEmpty(_cachedWeChatData) || _cachedWeChatData != backendJSON)
            {
                DPLogger.Log(CLASS_NAME, "Received backend data: " + backendJSON);

                // On a parse failure the previous config stays in use and nothing is saved,
                // requested or reported.
                if (!DPWeChatDataUtils.SetDataFromJSON(ref _weChatData, backendJSON))
                {
                    return;
                }

                DPWeChatDataUtils.SaveData(backendJSON, "DPWeChatDataCache");

                RequestPopupImage();
                //request user follow data if we had the cached user
                RequestUpdatedWeChatUserData(_weChatUserData == null ? string.Empty : _weChatUserData.OpenID);

                // Reward-type analytics are sent only when a differing config has been accepted,
                // not for cached data.
                DPWeChatAnalyticsHelper.SendActiveRewardTypesEvent(_weChatData.RewardParameters);
            }
            else
            {
                DPWeChatLogger.Log(CLASS_NAME, "Cached data and backend data are the same, will not process backend data.");
            }
        }

        private void RequestPopupImage()
        {
            if (_weChatData == null)
            {
                return;
            }

            _dataRequestProcessor.RequestPopupImage(_weChatData.PopupImageURL);
        }

        /// <summary>
        /// Receives bytes from either the image cache or a fresh download and forwards them
        /// unchanged.
        /// </summary>
        private void DataRequestProcessorOnPopupImageRequestComplete(byte[] popupImageBytes)
        {
            if (OnPopupImageLoaded == null)
            {
                return;
            }

            OnPopupImageLoaded(popupImageBytes);
        }

        /// <summary>
        /// No-op without an open ID (no cached user) or without config, because the request URL
        /// comes from the config.
        /// </summary>
        private void RequestUpdatedWeChatUserData(string openID)
        {
            if (string.IsNullOrEmpty(openID)
                || _weChatData == null)
            {
                return;
            }

            // Clearing the flag keeps HasRequirementsForPopup false until this request's response
            // parses.
            _weChatUserDataVerifiedWithServer = false;

            _dataRequestProcessor.RequestUserFollowingData(_weChatData.UserBackendURL,
                openID,
                DataRequestProcessor_OnUserDataRequestComplete);
        }

        /// <summary>
        /// An empty string means the processor got a non-200 response; user data and the verified
        /// flag stay as they were, but listeners are still notified.
        /// </summary>
        private void DataRequestProcessor_OnUserDataRequestComplete(string jsonResponse)
        {
            if (string.IsNullOrEmpty(jsonResponse))
            {
                if (OnWeChatUserDataUpdated == null)
                {
                    return;
                }

                OnWeChatUserDataUpdated();
            }
            else
            {
                UpdateWeChatUserDataFromBackendJSON(jsonResponse);
            }
        }
        /// <summary>
        /// Unlike the plain follow-status path, an empty response raises nothing here; on a
        /// non-empty one the event fires even if the JSON fails to parse.
        /// </summary>
        private void DataRequestProcessor_OnUserDataAfterAuthorizationRequestComplete(string jsonResponse)
        {
            if (!string.IsNullOrEmpty(jsonResponse))
            {
                UpdateWeChatUserDataFromBackendJSON(jsonResponse);

                if (OnUserDataAfterAuthorizationRequestComplete == null)
                {
                    return;
                }

                OnUserDataAfterAuthorizationRequestComplete();

            }
        }

        private void LoadCachedData()
        {
            // User cache loads first so its OpenID is available for the follow request below; the
            // return value is ignored here.
            DPWeChatDataUtils.LoadDataFromJSON("DPWeChatUserDataCache", out _weChatUserData);
            _cachedWeChatData = DPWeChatDataUtils.LoadDataFromJSON("DPWeChatDataCache", out _weChatData);

            RequestPopupImage();
            RequestUpdatedWeChatUserData(_weChatUserData == null ? string.Empty : _weChatUserData.OpenID);
            
        }

        /// <summary>
        /// The old presence and following state are captured before replacement so transitions can
        /// be detected: no cached user and now following sends a followed event; a cached user
        /// changing false to true sends it only if the follow date is recent; true to false sends
        /// an unfollowed event. A failed parse leaves everything unchanged and raises nothing.
        /// </summary>
        private void UpdateWeChatUserDataFromBackendJSON(string json)
        {
            // Parsing into a fresh object leaves _weChatUserData untouched if the JSON does not
            // parse.
            DPWeChatUserData newUserData = new DPWeChatUserData();
            bool hadCachedUser = _weChatUserData != null;
            bool userWasFollowing = IsUserFollowing();
            bool userDataSet = DPWeChatDataUtils.SetDataFromJSON(ref newUserData, json);

            if (!userDataSet)
            {
                return;
            }

            _weChatUserDataVerifiedWithServer = true;
            _weChatUserData = newUserData;

            if (!hadCachedUser)
            {
                if (newUserData.IsFollowing)
                {
                    DPWeChatAnalyticsHelper.SendUserFollowedEvent(_currentPopupShownCount);
                }
            }
            else
            {
                if (!userWasFollowing
                    && newUserData.IsFollowing)
                {
                    // Example: a follow date 3 minutes ago counts as a new follow and is reported;
                    // one 10 minutes ago or an unparseable date is not.
                    if (DPWeChatDataUtils.IsFollowDateWithinRange(_weChatUserData.InitialFollowDate))
                    {
                        DPWeChatAnalyticsHelper.SendUserFollowedEvent(_currentPopupShownCount);
                    }
                }
                else if (userWasFollowing
                         && !newUserData.IsFollowing)
                {
                    DPWeChatAnalyticsHelper.SendUserUnFollowedEvent();
                }
            }

            DPWeChatDataUtils.SaveData(json, "DPWeChatUserDataCache");

            if (OnWeChatUserDataUpdated == null)
            {
                return;
            }

            OnWeChatUserDataUpdated();
        }

        /// <summary>
        /// Silently ignored without an open ID or loaded config; the response arrives through
        /// DataRequestProcessor_OnUserDataAfterAuthorizationRequestComplete.
        /// </summary>
        public void RequestUserDataAfterAuthorization(string openID)
        {
            if (string.IsNullOrEmpty(openID)
                || _weChatData == null)
            {
                return;
            }

            _dataRequestProcessor.RequestUserDataAfterAuthorization(_weChatData.UserBackendURL, openID, _weChatData.H5URL,
                DataRequestProcessor_OnUserDataAfterAuthorizationRequestComplete);
        }

        public void IncrementCurrentPopupShownCount()
        {
            _currentPopupShownCount++;
            PlayerPrefs.SetInt(ShowCountPlayerPrefKey, _currentPopupShownCount);
        }

        /// <summary>
        /// &amp;&amp; binds tighter than ||, so an unknown user qualifies, or a known one who is
        /// not following and was confirmed by the server. Example: MaxShowPopupTimes 3 and count 2
        /// with no cached user gives true; the same count with a cached non-follower whose request
        /// is still pending gives false.
        /// </summary>
        public bool HasRequirementsForPopup()
        {
            return _weChatData != null
                   && _currentPopupShownCount < _weChatData.MaxShowPopupTimes
                   && (_weChatUserData == null
                       || !_weChatUserData.IsFollowing && _weChatUserDataVerifiedWithServer);
        }

        /// <summary>
        /// Returns the raw string as stored; IsFollowDateWithinRange parses it with
        /// DateTime.TryParse.
        /// </summary>
        public string UserInitialFollowDate_UTC()
        {
            return _weChatUserData.InitialFollowDate;
        }

        public bool IsUserFollowing()
        {
            return _weChatUserData != null
                   && _weChatUserData.IsFollowing;
        }

        /// <summary>
        /// HasGameParameters is the accompanying check for a loaded config with a non-empty value.
        /// </summary>
        public string GameParameters()
        {
            return _weChatData.GameParameters;
        }

        public bool HasGameParameters()
        {
            return _weChatData != null
                   && !string.IsNullOrEmpty(_weChatData.GameParameters);
        }
        
        /// <summary>
        /// True when the config's RewardParameters contains the "gameReward" entry.
        /// </summary>
        public bool IsGameReward()
        {
            return DPWeChatDataUtils.IsGameReward(_weChatData.RewardParameters);
        }

        /// <summary>
        /// Texts for the popup that opens WeChat: info, OK and close.
        /// </summary>
        public DPWeChatCustomPopupData GetCustomPopupData()
        {
            return new DPWeChatCustomPopupData(_weChatData.OpenWeChatPopupInfoText,
                                               _weChatData.OpenWeChatPopupOKText,
                                               _weChatData.OpenWeChatPopupCloseText);
        }

        /// <summary>
        /// Two-text variant for the game-reward popup, with info and OK only.
        /// </summary>
        public DPWeChatCustomPopupData GetGameRewardPopupData()
        {
            return new DPWeChatCustomPopupData(_weChatData.GameRewardPopupInfo,
                                               _weChatData.GameRewardPopupOK);
        }
    }
}
