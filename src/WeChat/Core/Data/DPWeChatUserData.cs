/*
 * Read-only follow state for one WeChat user, filled by JsonUtility from follow-status JSON and
 * cached as raw JSON in PlayerPrefs.
 */
using System;
using UnityEngine;

namespace DRATEREX.WeChat.Core.Data
{
    [Serializable]
    public class DPWeChatUserData
    {
        public string OpenID { get { return openID; } }
        public bool IsFollowing { get { return isFollowing; } }
        public string InitialFollowDate { get { return initialFollowDate; } }

        /// <summary>
        /// SerializeField lets JsonUtility fill these private fields from the keys openID,
        /// isFollowing and initialFollowDate, while the properties expose them read-only.
        /// </summary>
        [SerializeField] private string openID;
        [SerializeField] private bool   isFollowing;
        [SerializeField] private string initialFollowDate;

        /// <summary>
        /// Used by the manager to create an empty object before JSON is parsed into it.
        /// </summary>
        public DPWeChatUserData()
        {
        }

        public DPWeChatUserData(string userOpenID, bool isUserFollowing, string userInitialFollowDate)
        {
            openID            = userOpenID;
            isFollowing       = isUserFollowing;
            initialFollowDate = userInitialFollowDate;
        }
    }
}
