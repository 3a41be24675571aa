/*
 * Fetches backend data as a JSON string from a URL built by DPBaseDataFetcherUrlManager, retrying
 * failed requests after a fixed delay. FetchData resets the retry counter and starts a request.
 * HandleOnDataRequestDone then either completes, schedules a coroutine that starts a new request
 * after a wait, or gives up. A state enum shared by these methods decides whether a new FetchData
 * call may cancel running work. Subscribers hear the outcome through OnDataFetchComplete, which
 * carries the JSON text, or through OnDataFetchFailure.
 */
using System;
using System.Collections;
using System.Diagnostics;
using DRATEREX.Base.Data;
using UnityEngine;

namespace DRATEREX.Base.Core
{
    public class DPBaseDataFetcher : MonoBehaviour
    {
        #region Nested Types

        /// <summary>
        /// Fetching and Retrying both count as in progress for IsFetching. Completed and Failed are
        /// end states from which FetchData can start again, and None is the initial default.
        /// </summary>
        private enum DPBaseDataFetcherState
        {
            None,
            Fetching,
            Retrying,
            Failed,
            Completed
        }

        #endregion
        #region Members

        [DebuggerBrowsable(DebuggerBrowsableState.Never)] private Action<string> OnDataFetchCompleteAction;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)] private Action OnDataFetchFailureAction;

        private DPBaseDataFetcherState dataFetcherState;

        /// <summary>
        /// Seconds to wait before each retry. With six retries allowed after the first failure, a
        /// fetch makes at most seven requests and spends at least twelve seconds waiting before it
        /// fails.
        /// </summary>
        private const float DataRequestRetryPeriod = 2f;
        private const int DataRequestRetryLimit = 6;

        /// <summary>
        /// Reset to zero by FetchData and incremented before each retry starts.
        /// </summary>
        private int dataRequestRetryCount;
        private Coroutine dataRequestRetryRoutine;

        private DRATEREX.Base.WWWSupport.DPBaseWWWRequest dataRequest;

        private static DPBaseDataFetcher instance = null;

        #endregion
        #region Constants

        private static readonly string dataFetcherName = typeof(DPBaseDataFetcher).Name;

        #endregion

        #region Properties

        /// <summary>
        /// Created on first access on its own GameObject that is kept across scene loads, because
        /// the retry coroutine needs a live MonoBehaviour to run on.
        /// </summary>
        public static DPBaseDataFetcher Instance
        {
            get
            {
                if (instance == null)
                {
                    GameObject dataFetcherInstanceContainer = new GameObject(typeof(DPBaseDataFetcher).Name);
                    instance = dataFetcherInstanceContainer.AddComponent<DPBaseDataFetcher>();
                    DontDestroyOnLoad(dataFetcherInstanceContainer);
                }
                return instance;
            }
        }

        public bool IsCompleted
        {
            get { return AssertState(DPBaseDataFetcherState.Completed); }
        }

        public bool IsFetching
        {
            get { return AssertState(DPBaseDataFetcherState.Fetching) || AssertState(DPBaseDataFetcherState.Retrying); }
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Without isForced, a call while Fetching is ignored, but a call while Retrying cancels
        /// the pending wait and starts over at once. With isForced, any in-flight request and retry
        /// wait are stopped first, so the old request's handler cannot fire afterwards. From
        /// Completed, Failed or None, a fresh fetch starts with the retry count back at zero.
        /// </summary>
        public void FetchData(bool isForced = false)
        {
            if (!AssertState(DPBaseDataFetcherState.Fetching) || isForced)
            {
                if (AssertState(DPBaseDataFetcherState.Retrying) || AssertState(DPBaseDataFetcherState.Fetching))
                {
                    TryStopDataRequest();
                    TryStopRetryDataRoutine();
                }
                dataRequestRetryCount = 0;
                dataFetcherState = DPBaseDataFetcherState.Fetching;
                StartDataRequest();
            }
        }

        #endregion
        #region Event Subscription Methods

        /// <summary>
        /// Custom accessors wrap the private delegate, so outside code can only subscribe or
        /// unsubscribe, not invoke or clear it.
        /// </summary>
        public event Action<string> OnDataFetchComplete
        {
            add { OnDataFetchCompleteAction += value; }
            remove { OnDataFetchCompleteAction -= value; }
        }

        public event Action OnDataFetchFailure
        {
            add { OnDataFetchFailureAction += value; }
            remove { OnDataFetchFailureAction -= value; }
        }

        #endregion
        #region Private Methods

        private bool AssertState(DPBaseDataFetcherState state)
        {
            return dataFetcherState == state;
        }

        private bool AssertDataRequestRetryBelowLimit()
        {
            return dataRequestRetryCount < DataRequestRetryLimit;
        }

        private static void LogMessage(string message)
        {
            DPLogger.Log(logTag(), message);
        }

        private static string logTag()
        {
            // Wraps the class name in a rich-text color tag so these log lines stand out in the
            // Unity console.
            return string.Concat("<color=red>", dataFetcherName, "</color>");
        }

        #endregion
        #region Data Fetching Requests Methods

        private void StartDataRequest()
        {
            string url = DPBaseDataFetcherUrlManager.GetUrl();
            LogMessage("Starting data fetching from url: " + url);
            // A new request object is created for each attempt; its handler is attached here and
            // detached only in TryStopDataRequest.
            dataRequest = new DRATEREX.Base.WWWSupport.DPBaseWWWRequest(url, true);
            dataRequest.OnRequestDone += HandleOnDataRequestDone;
        }

        private void TryStopDataRequest()
        {
            if (dataRequest != null)
            {
                // The handler is detached before stopping, so a late completion from this request
                // is not handled after the request has been replaced.
                dataRequest.OnRequestDone -= HandleOnDataRequestDone;
                dataRequest.StopRequest();
                dataRequest = null;
            }
        }

        private void HandleOnDataRequestDone()
        {
            // Success needs both completion and no error; anything else counts as a failed
            // attempt.
            if (dataRequest.IsCompleted() && !dataRequest.HasError())
            {
                LogMessage("Data fetched!");
                dataFetcherState = DPBaseDataFetcherState.Completed;
                string jsonString = dataRequest.RequestWWW.text;
                if (OnDataFetchCompleteAction != null)
                {
                    OnDataFetchCompleteAction(jsonString);
                }
            }
            else if (AssertDataRequestRetryBelowLimit())
            {
                // Example: after the first failure the count is 0, so a retry starts and the count
                // becomes 1. After the seventh failed request the count is 6, which is not below
                // the limit of 6, so the fetch fails.
                dataFetcherState = DPBaseDataFetcherState.Retrying;
                StartRetryDataRoutine();
            }
            else
            {
                LogMessage("Unable to fetch the data, no more retrying.");
                dataFetcherState = DPBaseDataFetcherState.Failed;
                if (OnDataFetchFailureAction != null)
                {
                    OnDataFetchFailureAction();
                }
            }
        }

        #endregion
        #region Data Fetching Retry Methods

        private void StartRetryDataRoutine()
        {
            // Incremented before the wait, so the log numbers retries from 1.
            dataRequestRetryCount++;
            LogMessage("Retrying... #" + dataRequestRetryCount);
            // Kept so FetchData can stop the pending wait when it restarts.
            dataRequestRetryRoutine = StartCoroutine(RetryDataRequest());
        }

        private void TryStopRetryDataRoutine()
        {
            if (dataRequestRetryRoutine != null)
            {
                StopCoroutine(dataRequestRetryRoutine);
                dataRequestRetryRoutine = null;
            }
        }

        private IEnumerator RetryDataRequest()
        {
            // Retries stay two seconds apart; the new request's completion re-enters
            // HandleOnDataRequestDone.
            yield return new WaitForSeconds(DataRequestRetryPeriod);
            StartDataRequest();
        }

        #endregion
    }
}
