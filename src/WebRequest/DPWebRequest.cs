/*
 * Public wrapper over DPWebRequestInternal. Each constructor builds the internal request from a
 * URL plus an optional custom UnityWebRequest and custom data. It forwards the inner OnRequestDone
 * to this object's event and starts the request unless autoStart is false. State, URL, request and
 * custom data are read straight from the internal request.
 */
#region Headers

using DRATEREX.WebRequest.Core;
using System;
using UnityEngine.Networking;

#endregion

namespace DRATEREX.WebRequest
{
    public class DPWebRequest
    {
        #region Fields

        private readonly DPWebRequestInternal _internalRequest;

        #endregion


        #region Constructors

        public DPWebRequest(string url, bool autoStart = true)
        {
            _internalRequest = new DPWebRequestInternal(url);
            _internalRequest.OnRequestDone += RaiseOnRequestDone;

            // Completion is only raised after the routine's first yield, so subscribing to
            // OnRequestDone right after construction still catches it.
            if (autoStart)
            {
                _internalRequest.StartRequest();
            }
        }

        public DPWebRequest(UnityWebRequest customRequestConfiguration, string url, bool autoStart = true)
        {
            _internalRequest = new DPWebRequestInternal(url, customRequestConfiguration);
            _internalRequest.OnRequestDone += RaiseOnRequestDone;

            if (autoStart)
            {
                _internalRequest.StartRequest();
            }
        }

        public DPWebRequest(UnityWebRequest customRequestConfiguration, string customData, string url, bool autoStart = true)
        {
            _internalRequest = new DPWebRequestInternal(url, customRequestConfiguration, customData);
            _internalRequest.OnRequestDone += RaiseOnRequestDone;

            if (autoStart)
            {
                _internalRequest.StartRequest();
            }
        }

        #endregion


        #region Properties

        public event Action OnRequestDone;

        public DPWebRequestState RequestState => _internalRequest.RequestState;
        public string RequestUrl => _internalRequest.RequestUrl;
        /// <summary>
        /// Null for a URL-only request until its routine starts. It is also null again after a
        /// stop, a recall or the final timeout clears it.
        /// </summary>
        public UnityWebRequest Request => _internalRequest.WebRequest;
        public string CustomData => _internalRequest.CustomData;

        #endregion


        #region Methods

        public void StartRequest()
        {
            _internalRequest.StartRequest();
        }

        public void StopRequest()
        {
            _internalRequest.StopRequest();
        }

        public bool IsCompleted()
        {
            // False for Cancelled and Timeout, and true after completion even when the response
            // was an error.
            return RequestState == DPWebRequestState.Completed;
        }

        public bool HasError()
        {
            // Reads the current UnityWebRequest's error, so Request must be non-null when this is
            // called.
            return !string.IsNullOrEmpty(Request.error);
        }

        private void RaiseOnRequestDone()
        {
            OnRequestDone?.Invoke();
        }

        #endregion
    }
}
