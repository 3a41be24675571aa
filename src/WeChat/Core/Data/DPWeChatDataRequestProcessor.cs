/*
 * Performs the WeChat web requests. These are a popup image download backed by a file cache, a
 * follow-status GET, and a POST that registers the user's open ID and H5 URL before fetching
 * follow status. Each request kind keeps its DPWebRequest in one field; starting a new image or
 * follow-status request stops and unhooks the previous one, and their completion handlers unhook
 * and clear the field. Images come back through OnPopupImageRequestComplete, and user data through
 * a caller-supplied string callback, where an empty string stands for a non-200 response.
 */
using System;
using DRATEREX.Base;
using DRATEREX.Base.Caching;
using DRATEREX.WebRequest;
using UnityEngine;
using UnityEngine.Networking;

namespace DRATEREX.WeChat.Core.Data
{
    public class DPWeChatDataRequestProcessor
    {
        private static readonly string CLASS_NAME = typeof(DPWeChatDataRequestProcessor).Name;
        /// <summary>
        /// Appended to the user backend URL after its last path segment is removed.
        /// </summary>
        private const string SendOpenIDAndURLToBackendURLParameters = "/subscribe/oneTimeMessage";


        public event Action<byte[]> OnPopupImageRequestComplete;

        /// <summary>
        /// Namespace for this feature's entries in DPBaseCacher.
        /// </summary>
        private readonly string    _moduleKey;
        /// <summary>
        /// Set before the cache check or download, and used as the cache key when the download
        /// completes.
        /// </summary>
        private string             _popupImageFileName;
        private DPWebRequest       _userDataWebRequest;
        private DPWebRequest       _popupImageWebRequest;
        private DPWebRequest       _sendOpenIDAndURLToBackendWebRequest;
        /// <summary>
        /// Belongs only to the latest follow-status request; a new request overwrites it, so only
        /// the latest caller gets a response.
        /// </summary>
        private Action<string>     _userDataRequestCallBack;



        public DPWeChatDataRequestProcessor()
        {
            _moduleKey = "DPWeChat";
        }



        public void RequestPopupImage(string url)
        {
            // Stops and unhooks the earlier download so its completion cannot fire after a newer
            // URL was requested.
            if (_popupImageWebRequest != null)
            {
                _popupImageWebRequest.StopRequest();
                _popupImageWebRequest.OnRequestDone -= HandleOnPopupImageRequestDone;
            }

            if (string.IsNullOrEmpty(url))
            {
                DPWeChatLogger.LogError(CLASS_NAME,
                                             "Popup Image URL is empty or NULL, please check the backend configuration!");
                return;
            }

            // Example: ".../img/popup.png" gives "popup.png"; a URL without '/' gives -1 + 1 = 0
            // and the whole string. URLs that end in the same file name share one cache entry.
            int lastSlashIndex = url.LastIndexOf('/');
            _popupImageFileName = url.Substring(lastSlashIndex + 1);
            
            if (DPBaseCacher.Instance.IsCached(_moduleKey, _popupImageFileName))
            {
                DPWeChatLogger.Log(CLASS_NAME,
                                  "Reading from cache for popup image.");
                // A cache hit returns without creating a web request; the bytes reach listeners
                // through the same event as a download.
                DPBaseCacher.Instance.ReadFromCache(_moduleKey, _popupImageFileName, SendOnPopupImageRequestCompleteEvent);
                return;
            }

            _popupImageWebRequest = new DPWebRequest(url, true);
            _popupImageWebRequest.OnRequestDone += HandleOnPopupImageRequestDone;
        }
        
        private void HandleOnPopupImageRequestDone()
        {
            // Bytes are cached and raised only for an error-free, non-empty body; a failure is
            // only logged, and listeners receive nothing.
            if (!_popupImageWebRequest.HasError()
                && _popupImageWebRequest.Request.downloadHandler.data != null
                && _popupImageWebRequest.Request.downloadHandler.data.Length > 0)
            {
                DPWeChatLogger.Log(CLASS_NAME, "Popup image has been downloaded");
                DPBaseCacher.Instance.WriteToCache(_moduleKey, _popupImageFileName, _popupImageWebRequest.Request.downloadHandler.data);
                SendOnPopupImageRequestCompleteEvent(_popupImageWebRequest.Request.downloadHandler.data);
            }
            else
            {
                DPWeChatLogger.LogError(CLASS_NAME,
                                 "Popup Image Request Failed With Code: " + _popupImageWebRequest.Request.responseCode);
            }
            
            // Clearing the field means the next RequestPopupImage has nothing to stop.
            _popupImageWebRequest.OnRequestDone -= HandleOnPopupImageRequestDone;
            _popupImageWebRequest = null;
        }
        
        private void SendOnPopupImageRequestCompleteEvent(byte[] bytes)
        {
            if (OnPopupImageRequestComplete == null)
            {
                return;
            }

            OnPopupImageRequestComplete(bytes);
        }
        
        /// <summary>
        /// userBackendURL must contain '/': its last segment is dropped and the subscribe path
        /// added, so "base/api/user" posts to "base/api/subscribe/oneTimeMessage". The JSON body
        /// carries the open ID, H5 URL and template, bundle and platform values from DPBase runtime
        /// data.
        /// </summary>
        public void RequestUserDataAfterAuthorization(string userBackendURL, string openID, string h5URL, Action<string> callBack)
        {
            string url = userBackendURL.Substring(0, userBackendURL.LastIndexOf('/'));
            string weChatTemplateID = DPBase.Instance.RuntimeCoreData.weChatInformationData.weChatTemplateID;
            string bundleIdentifier = DPBase.Instance.RuntimeCoreData.buildInformationData.bundleIdentifier;
            string platform = DPBase.Instance.RuntimeCoreData.buildInformationData.platform;

            DPWeChatSendOpenIDAndURLToBackendRequestData requestData = new DPWeChatSendOpenIDAndURLToBackendRequestData
            {
                bundleId = bundleIdentifier,
                openId = openID,
                templateId = weChatTemplateID,
                url = h5URL,
                platform = platform
            };

            string json = JsonUtility.ToJson(requestData);

            UnityWebRequest request = new UnityWebRequest(url + SendOpenIDAndURLToBackendURLParameters, "POST");
            byte[] jsonToSend = System.Text.Encoding.UTF8.GetBytes(json);
            request.uploadHandler   = new UploadHandlerRaw(jsonToSend);
            request.downloadHandler = new DownloadHandlerBuffer();
            request.SetRequestHeader("Content-Type", "application/json");

            // The lambda captures the arguments so that the completion handler can chain into the
            // follow-status request.
            _sendOpenIDAndURLToBackendWebRequest = new DPWebRequest(request, url + SendOpenIDAndURLToBackendURLParameters, true);
            _sendOpenIDAndURLToBackendWebRequest.OnRequestDone +=
                () => HandleOnSendOpenIdAndUrlToBackendRequestDone(userBackendURL, openID, callBack);
        }
        
        private void HandleOnSendOpenIdAndUrlToBackendRequestDone(string userBackendURL, string openID, Action<string> callBack)
        {
            _sendOpenIDAndURLToBackendWebRequest.OnRequestDone -=
                () => HandleOnSendOpenIdAndUrlToBackendRequestDone(userBackendURL, openID, callBack);
            
            // The follow-status request with the same callback starts only for HTTP 200 whose body
            // has code 0 and data true; any other outcome logs and never invokes the callback.
            if (_sendOpenIDAndURLToBackendWebRequest.Request.responseCode == 200)
            {
                string responseText = _sendOpenIDAndURLToBackendWebRequest.Request.downloadHandler.text;
                DPWeChatSendOpenIDAndURLToBackendResponseData result = JsonUtility.FromJson<DPWeChatSendOpenIDAndURLToBackendResponseData>(responseText);
                
                DPWeChatLogger.Log(CLASS_NAME,
                                             "Got response for send openID and url to back-end : " + result.code + " " +
                                             responseText);
                if (result.code == 0 && result.data)
                {
                    RequestUserFollowingData(userBackendURL, openID, callBack);
                }
            }
            else
            {
                DPWeChatLogger.LogError(CLASS_NAME,
                                 "Send openID and url to back-end Request Failed With Code: " +
                                 _sendOpenIDAndURLToBackendWebRequest.Request.responseCode);
            }
        }

        /// <summary>
        /// The previous request is unhooked before being stopped, so it cannot invoke the newly
        /// stored callback.
        /// </summary>
        public void RequestUserFollowingData(string userBackendURL, string openID, Action<string> callBack)
        {
            if (_userDataWebRequest != null)
            {
                _userDataWebRequest.OnRequestDone -= HandleOnUserDataRequestDone;
                _userDataWebRequest.StopRequest();
            }

            _userDataRequestCallBack = callBack;

            string bundleIdentifier = DPBase.Instance.RuntimeCoreData.buildInformationData.bundleIdentifier;

            // Example: open ID X and bundle Y give userBackendURL + "?openId=X&bundleId=Y", with
            // both values inserted as given.
            _userDataWebRequest = new DPWebRequest(userBackendURL + String.Format("?openId={0}&bundleId={1}", openID, bundleIdentifier), true);
            _userDataWebRequest.OnRequestDone += HandleOnUserDataRequestDone;
        }

        private void HandleOnUserDataRequestDone()
        {
            // Any code other than 200 sends an empty string to the callback, which the manager
            // treats as no data.
            bool responseIsOk = _userDataWebRequest.Request.responseCode == 200;
            string responseString = responseIsOk ? _userDataWebRequest.Request.downloadHandler.text : string.Empty;
            string debugLogText = "User Data Request Done With Code: " + _userDataWebRequest.Request.responseCode +
                                  " Response JSON: " + responseString;

            if (responseIsOk)
            {
                DPWeChatLogger.Log(CLASS_NAME, debugLogText);
            }
            else
            {
                DPWeChatLogger.LogError(CLASS_NAME, debugLogText);
            }

            if (_userDataRequestCallBack != null)
            {
                _userDataRequestCallBack(responseString);
            }

            // Cleared after the call so a finished request's callback is not reused.
            _userDataRequestCallBack = null;
            _userDataWebRequest.OnRequestDone -= HandleOnUserDataRequestDone;
            _userDataWebRequest = null;
        }
    }
}
