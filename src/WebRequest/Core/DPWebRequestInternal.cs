/*
 * Manages one web request and its lifecycle, moving RequestState through Pending, Running, then
 * Completed, Timeout or Cancelled. It hands its coroutine to DPWebRequestCore for scheduling.
 * StartRequest queues it with the core, which runs RequestRoutine. The routine sends the
 * UnityWebRequest, then watches progress and treats eight seconds without change as a timeout. A
 * timeout restarts the routine through the core up to three times before giving up and raising
 * OnRequestDone; StopRequest cancels without raising it.
 */
#region Headers

using System;
using System.Collections;
using DRATEREX.Base;
using UnityEngine;
using UnityEngine.Networking;

#endregion

namespace DRATEREX.WebRequest.Core
{
    public class DPWebRequestInternal
    {
        #region Fields

        private const float RequestTimeout = 8f;
        /// <summary>
        /// The count is checked before each increment, so recalls happen at counts 0, 1 and 2,
        /// giving four attempts in all.
        /// </summary>
        private const int RequestRecallLimit = 3;

        private static readonly string requesterLogTag = $"<color=teal>{nameof(DPWebRequestInternal)}</color>";
        private int _requestRecallCount;

        #endregion


        #region Constructor

        public DPWebRequestInternal(string url, UnityWebRequest webRequest = null, string customData = null)
        {
            RequestUrl = url;

            if (webRequest != null)
            {
                WebRequest = webRequest;
            }

            // Null or whitespace-only custom data leaves CustomData null.
            if (!string.IsNullOrWhiteSpace(customData))
            {
                CustomData = customData;
            }
        }

        #endregion


        #region Events

        public event Action OnRequestDone;

        #endregion


        #region Properties

        public DPWebRequestState RequestState { get; private set; }
        public UnityWebRequest WebRequest { get; private set; }
        public string CustomData { get; private set; }
        public string RequestUrl { get; }

        #endregion


        #region State Assertions

        private bool AssertState(DPWebRequestState state)
        {
            return RequestState == state;
        }

        private bool AssertRecallCountBelowLimit()
        {
            return _requestRecallCount < RequestRecallLimit;
        }

        #endregion


        #region Start / Stop Requests

        public void StartRequest()
        {
            // Only a request in the None state is handed to the core, so calling this again after
            // starting does nothing.
            if (AssertState(DPWebRequestState.None))
            {
                RequestState = DPWebRequestState.Pending;

                DPWebRequestCore.Instance.StartRequest(this);
            }
        }

        private void StartRequestRecall()
        {
            if (AssertState(DPWebRequestState.Timeout))
            {
                RequestState = DPWebRequestState.Pending;

                ++_requestRecallCount;

                // Clearing WebRequest means the next RequestRoutine run builds a default request,
                // so a custom configuration is not reused on a recall.
                DisposeRequest();

                DPWebRequestCore.Instance.StartRequestRecall(this);
            }
        }

        public void StopRequest()
        {
            if (AssertState(DPWebRequestState.Pending) || AssertState(DPWebRequestState.Running))
            {
                RequestState = DPWebRequestState.Cancelled;

                DPWebRequestCore.Instance.StopRequest(this);

                DisposeRequest();
            }
        }

        #endregion


        #region Main Request Coroutine

        public IEnumerator RequestRoutine()
        {
            // In any state other than Pending, the coroutine ends at once without raising
            // OnRequestDone.
            if (AssertState(DPWebRequestState.Pending))
            {
                RequestState = DPWebRequestState.Running;

                if (WebRequest != null)
                {
                    WebRequest.url = RequestUrl;
                }
                else
                {
                    // Builds a default request for the URL with a buffering download handler, so
                    // the response text can be read later.
                    var defaultRequest = new UnityWebRequest(RequestUrl)
                    {
                        downloadHandler = new DownloadHandlerBuffer()
                    };

                    WebRequest = defaultRequest;
                }

                yield return WebRequest.SendWebRequest();

                // -1 lies below the 0..1 progress range, so the first reading in that range counts
                // as a change and resets the stall timer.
                var requestProgress = -1f;
                var requestStuckTime = 0f;

                while (!WebRequest.isNetworkError && requestProgress < 1)
                {
                    // Download progress is used while upload progress is below 1. Once upload
                    // reaches 1, that value is stored and ends the loop.
                    var currentRequestProgress = WebRequest.uploadProgress < 1 ? WebRequest.downloadProgress : WebRequest.uploadProgress;

                    var requestNotProgressing = Mathf.Approximately(requestProgress, currentRequestProgress);

                    if (requestNotProgressing)
                    {
                        requestStuckTime += Time.deltaTime;

                        // Stall time adds up frame times only while the reading stays
                        // approximately unchanged. For example, at 60 fps about 480 unchanged
                        // frames reach the 8-second limit.
                        if (requestStuckTime >= RequestTimeout)
                        {
                            RequestState = DPWebRequestState.Timeout;

                            HandleRequestTimeout();

                            yield break;
                        }
                    }
                    else
                    {
                        RequestState = DPWebRequestState.Running;

                        requestStuckTime = 0;
                        requestProgress = currentRequestProgress;
                    }

                    yield return null;
                }

                // Completed is also set for HTTP and network errors; callers tell these apart
                // through the UnityWebRequest.
                RequestState = DPWebRequestState.Completed;

                if (WebRequest.isHttpError || WebRequest.isNetworkError)
                {
                    LogMessage($"NetworkError | isNetworkError: {WebRequest.isNetworkError}   isHttpError: {WebRequest.isHttpError}");
                }
                else
                {
                    LogMessage($"Response | {WebRequest.responseCode} : {WebRequest.downloadHandler.text}");
                }

                RaiseOnRequestDone();
            }
        }

        #endregion


        #region Request Disposal

        private void HandleRequestTimeout()
        {
            if (AssertRecallCountBelowLimit())
            {
                StartRequestRecall();
            }
            else
            {
                // With no recalls left, the request stays in the Timeout state. Listeners still
                // get OnRequestDone, which also frees the core's slot.
                DisposeRequest();
                RaiseOnRequestDone();
            }
        }

        private void DisposeRequest()
        {
            var currentWebRequest = WebRequest;

            // The property is cleared at once, and the captured object is passed to
            // DPBaseThreadManager.RunAsync to be disposed.
            WebRequest = null;

            DPBaseThreadManager.RunAsync(() =>
            {
                currentWebRequest?.Dispose();
            });
        }

        #endregion


        #region Callbacks

        private void RaiseOnRequestDone()
        {
            OnRequestDone?.Invoke();
        }

        #endregion


        #region Logging

        private static void LogMessage(string message)
        {
            DPLogger.Log(requesterLogTag, message);
        }

        #endregion
    }
}
