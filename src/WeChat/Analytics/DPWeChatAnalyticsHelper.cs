/*
 * Sends the WeChat popup analytics events to Flurry through DPAnalytics. Every method is a static
 * wrapper that logs one fixed event name. Two of them also attach a single string parameter.
 */
using System.Collections.Generic;
using DRATEREX.Analytics;

namespace DRATEREX.WeChat.Analytics
{
    public static class DPWeChatAnalyticsHelper
    {
        private const string WX_PopupShown_EventName = "WX_PopupShown";
        private const string WX_PopupTap_EventName = "WX_PopupTap";
        private const string WX_ParentsLockSuccess_EventName = "WX_ParentsLockSuccess";
        private const string WX_PopupCancel_EventName = "WX_PopupCancel";
        private const string WX_UserAuthorizeSubscription_EventName = "WX_UserAuthorizeSubscription";
        private const string WX_UserDenySubscription_EventName = "WX_UserDenySubscription";

        private const string WX_UserFollowed_EventName = "WX_UserFollowed";
        /// <summary>
        /// The parameter key under which SendUserFollowedEvent reports its count.
        /// </summary>
        private const string WX_UserFollowed_PopupShownCountParameterID = "PopupShownCount";

        private const string WX_ActiveRewardTypes_EventName = "WX_ActiveRewardTypes";
        /// <summary>
        /// The parameter key for the joined reward list sent by SendActiveRewardTypesEvent.
        /// </summary>
        private const string WX_ActiveRewardTypesParameterID = "ActiveRewardTypes";

        private const string WX_UserUnFollowed_EventName = "WX_UserUnFollowed";

        public static void SendPopupShownEvent()
        {
            DPAnalytics.Instance.Flurry.LogEvent(WX_PopupShown_EventName);
        }

        public static void SendPopupTapEvent()
        {
            DPAnalytics.Instance.Flurry.LogEvent(WX_PopupTap_EventName);
        }

        public static void SendPopupCancelEvent()
        {
            DPAnalytics.Instance.Flurry.LogEvent(WX_PopupCancel_EventName);
        }

        public static void SendParentsLockSuccessEvent()
        {
            DPAnalytics.Instance.Flurry.LogEvent(WX_ParentsLockSuccess_EventName);
        }

        public static void SendUserAuthorizeSubscriptionEvent()
        {
            DPAnalytics.Instance.Flurry.LogEvent(WX_UserAuthorizeSubscription_EventName);
        }

        public static void SendUserDenySubscriptionEvent()
        {
            DPAnalytics.Instance.Flurry.LogEvent(WX_UserDenySubscription_EventName);
        }

        /// <summary>
        /// The count goes out as its decimal string, so 3 is sent as "3".
        /// </summary>
        public static void SendUserFollowedEvent(int count)
        {
            DPAnalytics.Instance.Flurry.LogEvent( WX_UserFollowed_EventName, new Dictionary<string, string> { { WX_UserFollowed_PopupShownCountParameterID, count.ToString() } });
        }

        public static void SendUserUnFollowedEvent()
        {
            DPAnalytics.Instance.Flurry.LogEvent(WX_UserUnFollowed_EventName);
        }

        /// <summary>
        /// Joins the entries with ", ". For example ["a","b","c"] gives "a, b, c" and ["a"] gives
        /// "a". An empty array sends an empty string. The array must not be null, since its Length
        /// is read.
        /// </summary>
        public static void SendActiveRewardTypesEvent(string[] rewardParameters)
        {
            string rewardParamsStr = string.Empty;
            for (int i = 0; i < rewardParameters.Length; i++)
            {
                // Every entry except the last is followed by a separator, so the result has no
                // trailing ", ".
                if (i < rewardParameters.Length - 1)
                {
                    rewardParamsStr = rewardParamsStr + rewardParameters[i] + ", ";
                }
                else
                {
                    rewardParamsStr += rewardParameters[i];
                }
            }

            DPAnalytics.Instance.Flurry.LogEvent(WX_ActiveRewardTypes_EventName, new Dictionary<string, string> { { WX_ActiveRewardTypesParameterID, rewardParamsStr } });
        }
    }
}
