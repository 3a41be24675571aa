/*
 * Tests of the first launch of DPBase against the local backend. Each test subscribes instance
 * handlers to the aggregator's events and records what arrives. It then launches and runs frames
 * until the all-data or failure event. Unsubscribe in finally removes the same delegates. Without
 * that, handlers of earlier tests would keep receiving later events. Requests whose path starts
 * with "/?" are the data fetches. Counting them gives the retry figures: two failed answers then
 * one success make 3 requests. Constant failure gives 7 requests, the first plus six retries,
 * before the failure event.
 */
using System.Collections.Generic;
using Backend;
using DRATEREX.Base;
using DRATEREX.Base.Core;
using DRATEREX.Base.EventAggregator;
using Xunit;

namespace Tests.Base
{
    /// <summary>J2: DPBase launches, fetches the backend data through the URL manager and publishes each section.</summary>
    [Collection("Engine")]
    public class DPBaseLaunchTests
    {
        /// <summary>
        /// Each section handler stores the raw JSON under the name of the section it received, for
        /// the content checks after the fetch.
        /// </summary>
        private readonly Dictionary<string, string> sections = new Dictionary<string, string>();
        private int allDataReceived;
        private int fetchFailures;
        private int requestsAtFailure;

        private void OnIap(string json) { sections["iapData"] = json; }
        private void OnUpdater(string json) { sections["updaterData"] = json; }
        private void OnWeChat(string json) { sections["wechatData"] = json; }
        private void OnCP(string json) { sections["crosspromotionData"] = json; }
        private void OnCP3(string json) { sections["crosspromotion3Data"] = json; }
        private void OnAll() { allDataReceived++; }
        /// <summary>
        /// Only the first failure records the request count, so any later request cannot change the
        /// figure the give-up test checks.
        /// </summary>
        private void OnFailure() { if (fetchFailures++ == 0) requestsAtFailure = DataRequestCount(); }

        private void Subscribe()
        {
            DPBaseEventAggregator.GetEvent<OnIAPReceiveDataEvent>().Subscribe(OnIap);
            DPBaseEventAggregator.GetEvent<OnUpdaterReceiveDataEvent>().Subscribe(OnUpdater);
            DPBaseEventAggregator.GetEvent<OnWeChatReceiveDataEvent>().Subscribe(OnWeChat);
            DPBaseEventAggregator.GetEvent<OnCPReceiveDataEvent>().Subscribe(OnCP);
            DPBaseEventAggregator.GetEvent<OnCP3ReceiveDataEvent>().Subscribe(OnCP3);
            DPBaseEventAggregator.GetEvent<OnAllDataReceivedEvent>().Subscribe(OnAll);
            DPBaseEventAggregator.GetEvent<OnDataFetchFailureEvent>().Subscribe(OnFailure);
        }

        private void Unsubscribe()
        {
            DPBaseEventAggregator.GetEvent<OnIAPReceiveDataEvent>().Unsubscribe(OnIap);
            DPBaseEventAggregator.GetEvent<OnUpdaterReceiveDataEvent>().Unsubscribe(OnUpdater);
            DPBaseEventAggregator.GetEvent<OnWeChatReceiveDataEvent>().Unsubscribe(OnWeChat);
            DPBaseEventAggregator.GetEvent<OnCPReceiveDataEvent>().Unsubscribe(OnCP);
            DPBaseEventAggregator.GetEvent<OnCP3ReceiveDataEvent>().Unsubscribe(OnCP3);
            DPBaseEventAggregator.GetEvent<OnAllDataReceivedEvent>().Unsubscribe(OnAll);
            DPBaseEventAggregator.GetEvent<OnDataFetchFailureEvent>().Unsubscribe(OnFailure);
        }

        /// <summary>
        /// Only requests on the root with a query string count, so static file downloads by other
        /// modules do not change the totals.
        /// </summary>
        private static int DataRequestCount()
        {
            return BackendServer.Requests.FindAll(r => r.StartsWith("/?")).Count;
        }

        [Fact]
        public void LaunchFetchesTheBackendDataAndPublishesEachSection()
        {
            BaseTestSupport.ResetWorld();
            BackendServer.Start();
            // Clearing the log makes the counts start at zero for this test, since the server and
            // its log outlive one test.
            BackendServer.ClearRequests();
            Subscribe();
            try
            {
                bool launched = false;
                DPBase.Instance.OnUtilitiesAndModulesLaunched += () => launched = true;
                DPBase.Instance.LaunchUtilitiesAndModules();
                // The launched callback has run by the time the call returns, before any frame is
                // run.
                Assert.True(launched);

                Assert.True(BaseTestSupport.RunUntil(() => allDataReceived > 0), "no backend data arrived");

                string query = BackendServer.Requests.Find(r => r.StartsWith("/?"));
                // The query carries the bundle id, version, platform and language read from the
                // build settings, in this order.
                Assert.Contains("bundle-identifier=com.drraterex.town&bundle-version=1.0&release-platform=google&language=en", query);
                Assert.Contains("&iap-api-version=1", query);
                Assert.Contains("&updater-api-version=1", query);
                // Only modules that the build includes add their api-version parameters, and this
                // build has no subscription module.
                Assert.DoesNotContain("subscription-api-version", query);
                Assert.Contains("BackendItemDatas", sections["iapData"]);
                Assert.Contains("appStoreUrl", sections["updaterData"]);
                Assert.Contains("popupImageURL", sections["wechatData"]);
                Assert.Contains("rateApp", sections["crosspromotionData"]);
                Assert.Contains("icons", sections["crosspromotion3Data"]);
                // The country code is filled in from the backend's answer, so it is US only after
                // a successful fetch.
                Assert.Equal(DPBaseCountryCode.US, DPBase.Instance.RuntimeCoreData.gameInformationData.countryCode);
                Assert.True(DPBaseDataFetcher.Instance.IsCompleted);
            }
            finally
            {
                Unsubscribe();
            }
        }

        [Fact]
        public void FetchRetriesAfterAFailedAnswer()
        {
            BaseTestSupport.ResetWorld();
            BackendServer.Start();
            BackendServer.ClearRequests();
            // Two failed answers followed by a good one: the fetch retries and succeeds on the
            // third request, with no failure event.
            BackendServer.FailNextDataRequests = 2;
            Subscribe();
            try
            {
                DPBase.Instance.LaunchUtilitiesAndModules();

                Assert.True(BaseTestSupport.RunUntil(() => allDataReceived > 0), "the fetch did not recover");
                Assert.Equal(3, DataRequestCount());
                Assert.Equal(0, fetchFailures);
            }
            finally
            {
                // The failure counter lives on the server and outlives the test, so it is put back
                // to zero even when an assertion fails.
                BackendServer.FailNextDataRequests = 0;
                Unsubscribe();
            }
        }

        [Fact]
        public void FetchGivesUpAfterSixRetriesWithTheFailureEvent()
        {
            BaseTestSupport.ResetWorld();
            BackendServer.Start();
            BackendServer.ClearRequests();
            // A count far above the retry limit makes every answer fail, so the fetcher gives up.
            BackendServer.FailNextDataRequests = 100;
            Subscribe();
            try
            {
                DPBase.Instance.LaunchUtilitiesAndModules();

                Assert.True(BaseTestSupport.RunUntil(() => fetchFailures > 0), "no failure event");
                // Seven requests: the first attempt plus six retries, counted when the failure
                // event first fires.
                Assert.Equal(7, requestsAtFailure);
                Assert.Equal(0, allDataReceived);
            }
            finally
            {
                BackendServer.FailNextDataRequests = 0;
                Unsubscribe();
            }
        }

        [Fact]
        public void FetchReportsFailureWhenTheServerIsDown()
        {
            BaseTestSupport.ResetWorld();
            // The server state is kept so the finally block can restart it for the tests that
            // follow.
            bool wasRunning = BackendServer.IsRunning;
            BackendServer.Stop();
            Subscribe();
            try
            {
                DPBase.Instance.LaunchUtilitiesAndModules();

                Assert.True(BaseTestSupport.RunUntil(() => fetchFailures > 0), "no failure event");
                Assert.Equal(0, allDataReceived);
                // With no answer the country code keeps its default, Unknown.
                Assert.Equal(DPBaseCountryCode.Unknown, DPBase.Instance.RuntimeCoreData.gameInformationData.countryCode);
            }
            finally
            {
                Unsubscribe();
                if (wasRunning) BackendServer.Start();
            }
        }
    }
}
