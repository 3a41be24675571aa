using System;
using System.Collections;
using System.Diagnostics;
using DRATEREX.Base.Services;
using DRATEREX.Base.WWWSupport.Services;
using UnityEngine;

namespace DRATEREX.Base.WWWSupport
{
    /// <summary>
    /// One GET request over WWW, run on the base coroutine host. OnRequestDone is raised once,
    /// never during the constructor, when the request completed (with or without an error) or
    /// timed out.
    /// </summary>
    public class DPBaseWWWRequest
    {
        #region Constants

        /// <summary>
        /// Seconds a request may run before it counts as timed out.
        /// </summary>
        private const float RequestTimeout = 20f;

        private const string TimeoutError = "Request timed out.";

        #endregion

        #region Members

        private Coroutine requestRoutine;
        private string requestError;

        #endregion

        #region Constructors

        public DPBaseWWWRequest(string url) : this(url, true)
        {
        }

        public DPBaseWWWRequest(string url, bool autoStart)
        {
            RequestUrl = url;
            RequestState = DPBaseWWWRequestState.None;
            if (autoStart)
            {
                StartRequest();
            }
        }

        #endregion

        #region Properties

        public event Action OnRequestDone;

        public string RequestUrl { get; private set; }

        public DPBaseWWWRequestState RequestState { get; private set; }

        /// <summary>
        /// The underlying request; set once the request starts and kept after it ends, so its
        /// text, bytes and error can be read.
        /// </summary>
        public WWW RequestWWW { get; private set; }

        #endregion

        #region Public Methods

        public void StartRequest()
        {
            if (RequestState != DPBaseWWWRequestState.None)
            {
                return;
            }

            RequestState = DPBaseWWWRequestState.Pending;
            requestRoutine = DPBaseCoroutineService.Instance.Run(RequestCoroutine());
        }

        /// <summary>
        /// Cancels a pending or running request; no done event follows.
        /// </summary>
        public void StopRequest()
        {
            if (RequestState != DPBaseWWWRequestState.Pending && RequestState != DPBaseWWWRequestState.Running)
            {
                return;
            }

            RequestState = DPBaseWWWRequestState.Cancelled;
            DPBaseCoroutineService.Instance.Cancel(requestRoutine);
            requestRoutine = null;
            if (RequestWWW != null)
            {
                RequestWWW.Dispose();
            }
        }

        /// <summary>
        /// True once the request ended, successfully or not; check HasError as well.
        /// </summary>
        public bool IsCompleted()
        {
            return RequestState == DPBaseWWWRequestState.Completed || RequestState == DPBaseWWWRequestState.Timeout;
        }

        public bool HasError()
        {
            return !string.IsNullOrEmpty(requestError);
        }

        #endregion

        #region Private Methods

        private IEnumerator RequestCoroutine()
        {
            // Never completes within the constructor, so handlers attached after it still run.
            yield return null;

            RequestState = DPBaseWWWRequestState.Running;
            RequestWWW = new WWW(RequestUrl);

            // Wall-clock time, as a network timeout is: frames may run much faster or slower.
            var stopwatch = Stopwatch.StartNew();
            while (!RequestWWW.isDone)
            {
                if (stopwatch.Elapsed.TotalSeconds >= RequestTimeout)
                {
                    RequestWWW.Dispose();
                    requestError = TimeoutError;
                    Finish(DPBaseWWWRequestState.Timeout);
                    yield break;
                }
                yield return null;
            }

            requestError = RequestWWW.error;
            Finish(DPBaseWWWRequestState.Completed);
        }

        private void Finish(DPBaseWWWRequestState endState)
        {
            RequestState = endState;
            requestRoutine = null;
            if (OnRequestDone != null)
            {
                OnRequestDone();
            }
        }

        #endregion
    }
}
