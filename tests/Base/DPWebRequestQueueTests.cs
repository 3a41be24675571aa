/*
 * Tests of the DPWebRequest queue. A request starts as soon as it is built if fewer than six are
 * running, and otherwise it waits as Pending. When a slot frees, the first request still waiting
 * takes it. The first test builds eight requests and samples the running count each frame until
 * all are done. The second test stops a running request and expects the waiting one to start
 * during that call.
 */
using System.Collections.Generic;
using Backend;
using DRATEREX.WebRequest;
using DRATEREX.WebRequest.Core;
using Xunit;

namespace Tests.Base
{
    /// <summary>J13: DPWebRequest runs at most six requests at once and queues the rest in order.</summary>
    [Collection("Engine")]
    public class DPWebRequestQueueTests
    {
        [Fact]
        public void AtMostSixRequestsRunAndTheRestWaitInOrder()
        {
            BaseTestSupport.ResetWorld();
            BackendServer.Start();

            var requests = new List<DPWebRequest>();
            int done = 0;
            for (int i = 0; i < 8; i++)
            {
                // Building the request also queues or starts it, which is why states are checked
                // right after construction with no start call.
                var request = new DPWebRequest(BackendServer.BaseUrl + "static/item.png");
                request.OnRequestDone += () => done++;
                requests.Add(request);
            }

            for (int i = 0; i < 6; i++)
            {
                Assert.Equal(DPWebRequestState.Running, requests[i].RequestState);
            }
            // The seventh and eighth find all six slots taken.
            Assert.Equal(DPWebRequestState.Pending, requests[6].RequestState);
            Assert.Equal(DPWebRequestState.Pending, requests[7].RequestState);

            int mostRunning = 0;
            Assert.True(BaseTestSupport.RunUntil(() =>
            {
                // The running count is sampled once per frame, so the bound is checked over the
                // whole run and not only at the start.
                mostRunning = System.Math.Max(mostRunning, requests.FindAll(r => r.RequestState == DPWebRequestState.Running).Count);
                return done == 8;
            }));

            Assert.True(mostRunning <= 6);
            foreach (var request in requests)
            {
                Assert.True(request.IsCompleted());
                Assert.False(request.HasError());
                // 70 is the length of the static item.png the backend serves, so each body arrived
                // in full.
                Assert.Equal(70, request.Request.downloadHandler.data.Length);
            }
        }

        [Fact]
        public void StoppingARunningRequestStartsTheNextPendingOne()
        {
            BaseTestSupport.ResetWorld();
            BackendServer.Start();

            var requests = new List<DPWebRequest>();
            for (int i = 0; i < 7; i++)
            {
                requests.Add(new DPWebRequest(BackendServer.BaseUrl + "static/item.png"));
            }
            Assert.Equal(DPWebRequestState.Pending, requests[6].RequestState);

            // Stopping marks this request Cancelled and frees its slot, and the next request in
            // line starts during this call, with no frame between.
            requests[0].StopRequest();

            Assert.Equal(DPWebRequestState.Cancelled, requests[0].RequestState);
            Assert.Equal(DPWebRequestState.Running, requests[6].RequestState);
            Assert.True(BaseTestSupport.RunUntil(() => requests[6].IsCompleted()));
        }
    }
}
