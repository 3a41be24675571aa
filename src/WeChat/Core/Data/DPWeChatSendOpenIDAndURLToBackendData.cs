/*
 * Serializable payloads for the POST that registers an open ID and H5 URL; JsonUtility uses the
 * field names as JSON keys.
 */
using System;

namespace DRATEREX.WeChat.Core.Data
{
    [Serializable]
    public class DPWeChatSendOpenIDAndURLToBackendRequestData
    {
        public string bundleId;
        public string openId;
        public string templateId;
        public string url;
        public string platform;
    }
    
    [Serializable]
    public class DPWeChatSendOpenIDAndURLToBackendResponseData
    {
        /// <summary>
        /// Success needs both code 0 and data true in HandleOnSendOpenIdAndUrlToBackendRequestDone.
        /// </summary>
        public bool data;
        public int code;
        public string message;
    }
}
