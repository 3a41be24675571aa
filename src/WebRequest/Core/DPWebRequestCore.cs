/*
 * Runs web request coroutines on one host object that is created on first use and kept across
 * scene loads, with at most six running at once. StartRequest either starts a request's coroutine
 * and records it in the running dictionary, or appends the request to a first-in, first-out
 * pending list. When a running request finishes or is stopped, it is removed and the first pending
 * request is started. DPWebRequestInternal makes these calls as its state changes, including
 * restarting a timed-out request under its existing running entry.
 */
using System.Collections.Generic;
using UnityEngine;

namespace DRATEREX.WebRequest.Core
{
    public class DPWebRequestCore : MonoBehaviour
    {
        #region Fields

        /// <summary>
        /// Cap on running coroutines: a seventh request started while six are running goes to the
        /// pending list.
        /// </summary>
        private const int ConcurrentRequestsCount = 6;

        private static readonly string requestLogTag = $"<color=teal>{nameof(DPWebRequestCore)}</color>";

        private static DPWebRequestCore _instance;
        private readonly List<DPWebRequestInternal> _requestQueueList = new List<DPWebRequestInternal>();
        private readonly Dictionary<DPWebRequestInternal, Coroutine> _requestRunningDict = new Dictionary<DPWebRequestInternal, Coroutine>(ConcurrentRequestsCount);

        #endregion


        #region Properties

        internal static DPWebRequestCore Instance
        {
            get
            {
                // Unity's overloaded null check also treats a destroyed instance as null, so a new
                // host object is created in that case.
                if (_instance == null)
                {
                    var coreGameObject = new GameObject(nameof(DPWebRequestCore));
                    _instance = coreGameObject.AddComponent<DPWebRequestCore>();

                    DontDestroyOnLoad(coreGameObject);
                }

                return _instance;
            }
        }

        #endregion


        #region Methods

        internal void StartRequest(DPWebRequestInternal request)
        {
            if (_requestRunningDict.Count >= ConcurrentRequestsCount)
            {
                LogMessage($"Adding a request to the pending list. Url: {request.RequestUrl}");

                _requestQueueList.Add(request);
            }
            else
            {
                LogMessage($"Starting request. Url: {request.RequestUrl}");

                _requestRunningDict.Add(request, StartCoroutine(request.RequestRoutine()));

                // The done handler is attached only when the request actually starts, so a queued
                // request gets it once it is dequeued. Recalls do not attach it again.
                request.OnRequestDone += () => HandleOnRequestDone(request);
            }
        }

        internal void StartRequestRecall(DPWebRequestInternal request)
        {
            LogMessage($"Recalling request. Url: {request.RequestUrl}");

            // Swaps the old coroutine entry for the new one without subscribing again, because the
            // handler from the first start is still attached.
            _requestRunningDict.Remove(request);
            _requestRunningDict.Add(request, StartCoroutine(request.RequestRoutine()));
        }

        internal void StopRequest(DPWebRequestInternal request)
        {
            LogMessage($"Stopping request. Url: {request.RequestUrl}");

            if (_requestRunningDict.TryGetValue(request, out var coroutine))
            {
                StopCoroutine(coroutine);

                _requestRunningDict.Remove(request);

                TryStartNextPendingRequest();
            }
            else
            {
                // For a request that is not running, it is removed from the pending list if
                // present. No slot is freed, so nothing else starts.
                _requestQueueList.Remove(request);
            }
        }

        private void TryStartNextPendingRequest()
        {
            if (_requestQueueList.Count > 0)
            {
                LogMessage("Starting next pending request");

                var nextPendingRequest = _requestQueueList[0];

                _requestQueueList.RemoveAt(0);

                StartRequest(nextPendingRequest);
            }
        }

        private void HandleOnRequestDone(DPWebRequestInternal request)
        {
            LogMessage($"Request completed. Url: {request.RequestUrl}");

            _requestRunningDict.Remove(request);
            // Also removes any pending-list entry, then fills the freed slot from the queue.
            _requestQueueList.Remove(request);

            TryStartNextPendingRequest();
        }

        private static void LogMessage(string message)
        {
            DPLogger.Log(requestLogTag, message);
        }

        #endregion
    }
}
