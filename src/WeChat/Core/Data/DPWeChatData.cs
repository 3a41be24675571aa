/*
 * Serializable WeChat configuration whose private fields are filled by Unity serialization. It
 * exposes them only through read-only properties. The string fields default to empty and
 * maxShowPopupTimes defaults to 1 unless serialized data overrides them.
 */
using System;
using UnityEngine;

namespace DRATEREX.WeChat.Core.Data
{
    [Serializable]
    public class DPWeChatData
    {
        /// <summary>
        /// Unlike the string fields, this one has no initializer.
        /// </summary>
        [SerializeField] private string[] rewardParameters;
        [SerializeField] private string popupImageURL = string.Empty;
        /// <summary>
        /// Defaults to 1, so without serialized data the popup limit is one showing.
        /// </summary>
        [SerializeField] private int maxShowPopupTimes = 1;

        [SerializeField] private string openWeChatPopupInfoText = string.Empty;
        [SerializeField] private string openWeChatPopupOKText = string.Empty;
        [SerializeField] private string openWeChatPopupCloseText = string.Empty;

        [SerializeField] private string gameRewardPopupInfo = string.Empty;
        [SerializeField] private string gameRewardPopupOK = string.Empty;

        /// <summary>
        /// The backend URL, game parameters and H5 address are stored as given. None of them is
        /// checked here.
        /// </summary>
        [SerializeField] private string userBackendURL = string.Empty;
        [SerializeField] private string gameParameters = string.Empty;
        [SerializeField] private string h5Url = string.Empty;

        public string PopupImageURL
        {
            get
            {
                return popupImageURL;
            }
        }

        public int MaxShowPopupTimes
        {
            get
            {
                return maxShowPopupTimes;
            }
        }

        public string OpenWeChatPopupInfoText
        {
            get
            {
                return openWeChatPopupInfoText;
            }
        }

        public string OpenWeChatPopupOKText
        {
            get
            {
                return openWeChatPopupOKText;
            }
        }

        public string OpenWeChatPopupCloseText
        {
            get
            {
                return openWeChatPopupCloseText;
            }
        }

        public string GameRewardPopupInfo
        {
            get
            {
                return gameRewardPopupInfo;
            }
        }

        public string GameRewardPopupOK
        {
            get
            {
                return gameRewardPopupOK;
            }
        }

        public string UserBackendURL
        {
            get
            {
                return userBackendURL;
            }
        }

        public string GameParameters
        {
            get
            {
                return gameParameters;
            }
        }

        /// <summary>
        /// Returns the stored array itself, not a copy. Changes a caller makes to its entries alter
        /// this object's data.
        /// </summary>
        public string[] RewardParameters
        {
            get
            {
                return rewardParameters;
            }
        }

        public string H5URL
        {
            get {
                return h5Url;
            }
        }
    }
}
