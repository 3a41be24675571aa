// Stand-in for the Unity engine: UnityWebRequest. Real HTTP through System.Net.Http, sent asynchronously to
// loopback addresses only (see HostMap: TOWN_HOSTS and MapHost point the code's hosts at local servers);
// the player loop notices the finished exchange at the start of a frame, on the main thread.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine.Networking
{
    public class UnityWebRequest : IDisposable
    {
        public const string kHttpVerbGET = "GET";

        public enum Result
        {
            InProgress = 0,
            Success = 1,
            ConnectionError = 2,
            ProtocolError = 3,
            DataProcessingError = 4
        }

        private static readonly List<UnityWebRequest> pending = new List<UnityWebRequest>();

        private readonly List<KeyValuePair<string, string>> requestHeaders = new List<KeyValuePair<string, string>>();
        private Dictionary<string, string> responseHeaders;
        private string m_Url;
        private Task<HttpOutcome> task;
        private CancellationTokenSource cancel;
        private UnityWebRequestAsyncOperation operation;
        private bool sent;
        private bool done;
        private bool aborted;
        private bool disposed;

        public UnityWebRequest()
        {
            method = kHttpVerbGET;
        }

        public UnityWebRequest(string url) : this()
        {
            this.url = url;
        }

        public UnityWebRequest(string url, string method) : this(url)
        {
            this.method = method;
        }

        public UnityWebRequest(string url, string method, DownloadHandler downloadHandler, UploadHandler uploadHandler) : this(url, method)
        {
            this.downloadHandler = downloadHandler;
            this.uploadHandler = uploadHandler;
        }

        /// <summary>Points a host (or host:port) of the URLs the code sends to a local target such as "127.0.0.1:8765"; null or "" removes it.</summary>
        public static void MapHost(string host, string target)
        {
            HostMap.Set(host, target);
        }

        public string url
        {
            get { return m_Url; }
            set
            {
                if (sent) throw new InvalidOperationException("UnityWebRequest has already been sent; its URL cannot be changed");
                m_Url = value;
            }
        }

        public string method { get; set; }
        public DownloadHandler downloadHandler { get; set; }
        public UploadHandler uploadHandler { get; set; }
        public bool disposeDownloadHandlerOnDispose { get; set; } = true;
        public bool disposeUploadHandlerOnDispose { get; set; } = true;
        public int redirectLimit { get; set; } = 32;

        /// <summary>Seconds before the request is given up (0: no limit).</summary>
        public int timeout { get; set; }

        public long responseCode { get; private set; }
        public string error { get; private set; }
        public Result result { get; private set; }

        /// <summary>True once the exchange has finished (checked on the main thread, where the results are applied).</summary>
        public bool isDone
        {
            get
            {
                Poll();
                return done;
            }
        }

        public bool isNetworkError
        {
            get { return result == Result.ConnectionError || result == Result.DataProcessingError; }
        }

        public bool isHttpError
        {
            get { return result == Result.ProtocolError; }
        }

        public float downloadProgress
        {
            // While the exchange is in flight, this stub reports 0 and then jumps to 1 once done.
            // Unity instead reports the fraction of the body received so far. The -1 before
            // sending matches Unity.
            get { return isDone ? 1f : (sent ? 0f : -1f); }
        }

        public float uploadProgress
        {
            // Like downloadProgress, this stays at 0 until the exchange is done rather than
            // following the bytes sent as in Unity.
            get { return isDone ? 1f : (sent ? 0f : -1f); }
        }

        public void SetRequestHeader(string name, string value)
        {
            if (string.IsNullOrEmpty(name)) throw new ArgumentException("Cannot set a Request Header with a null or empty name");
            if (sent) throw new InvalidOperationException("UnityWebRequest has already been sent; cannot modify headers");
            requestHeaders.RemoveAll(h => string.Equals(h.Key, name, StringComparison.OrdinalIgnoreCase));
            requestHeaders.Add(new KeyValuePair<string, string>(name, value));
        }

        /// <summary>Starts the exchange; the operation is done once the answer (or the failure) has come back.</summary>
        public UnityWebRequestAsyncOperation SendWebRequest()
        {
            if (sent) throw new InvalidOperationException("UnityWebRequest has already been sent; its URL cannot be changed");
            if (disposed) throw new ObjectDisposedException("UnityWebRequest");
            sent = true;
            result = Result.InProgress;
            operation = new UnityWebRequestAsyncOperation(this);
            string error = null;
            Uri resolved = string.IsNullOrEmpty(m_Url) ? null : HostMap.Resolve(m_Url, out error);
            if (resolved == null)
            {
                task = Task.FromResult(HttpOutcome.Failed(error ?? "Cannot resolve destination host"));
            }
            else
            {
                cancel = new CancellationTokenSource();
                if (timeout > 0) cancel.CancelAfter(TimeSpan.FromSeconds(timeout));
                byte[] body = uploadHandler == null ? null : uploadHandler.data;
                string contentType = uploadHandler == null ? null : uploadHandler.contentType;
                List<KeyValuePair<string, string>> headers = requestHeaders.ToList();
                string m = string.IsNullOrEmpty(method) ? kHttpVerbGET : method.ToUpperInvariant();
                string u = m_Url;
                int limit = redirectLimit;
                CancellationToken token = cancel.Token;
                task = Task.Run(async () =>
                {
                    try
                    {
                        return await HttpOutcome.Send(u, m, body, contentType, headers, limit, token).ConfigureAwait(false);
                    }
                    catch (OperationCanceledException)
                    {
                        return HttpOutcome.Failed(aborted ? "Request aborted" : "Request timeout");
                    }
                    catch (Exception)
                    {
                        return HttpOutcome.Failed("Cannot connect to destination host");
                    }
                });
            }
            lock (pending)
            {
                if (!pending.Contains(this)) pending.Add(this);
            }
            Engine.OnFrameStart -= PollAll;
            Engine.OnFrameStart += PollAll;
            return operation;
        }

        public void Dispose()
        {
            if (disposed) return;
            disposed = true;
            CancellationTokenSource source = cancel;
            if (sent && !done && source != null)
            {
                aborted = true;
                try
                {
                    source.Cancel();
                }
                catch (ObjectDisposedException)
                {
                }
            }
            if (disposeDownloadHandlerOnDispose && downloadHandler != null) downloadHandler.Dispose();
            if (disposeUploadHandlerOnDispose && uploadHandler != null) uploadHandler.Dispose();
        }

        /// <summary>
        /// Real milliseconds a frame waits at most for an exchange in flight to finish, so that the player loop,
        /// which runs frames faster than real time, still sees loopback answers within a few frames (0: no wait).
        /// </summary>
        public static int FrameWaitMilliseconds = 20;

        private static void PollAll()
        {
            UnityWebRequest[] list;
            lock (pending)
            {
                list = pending.ToArray();
            }
            Task[] inFlight = list.Where(r => r.task != null && !r.task.IsCompleted).Select(r => (Task)r.task).ToArray();
            if (inFlight.Length > 0 && inFlight.Length == list.Length && FrameWaitMilliseconds > 0)
            {
                Task.WaitAny(inFlight, FrameWaitMilliseconds);
            }
            foreach (UnityWebRequest r in list) r.Poll();
        }

        private void Poll()
        {
            if (done || task == null || !task.IsCompleted) return;
            Finish(task.Status == TaskStatus.RanToCompletion ? task.Result : HttpOutcome.Failed("Cannot connect to destination host"));
        }

        private void Finish(HttpOutcome outcome)
        {
            if (done) return;
            done = true;
            lock (pending)
            {
                pending.Remove(this);
            }
            responseCode = outcome.ResponseCode;
            error = outcome.Error;
            responseHeaders = outcome.Headers;
            // This stub only ever sets ConnectionError, ProtocolError or Success, so
            // DataProcessingError never appears. Unity reports that error when the response data
            // cannot be processed.
            if (outcome.NetworkError) result = Result.ConnectionError;
            else if (outcome.ResponseCode >= 400) result = Result.ProtocolError;
            else result = Result.Success;
            if (downloadHandler != null)
            {
                if (outcome.NetworkError) downloadHandler.Fail();
                else downloadHandler.Deliver(outcome.Body, outcome.ContentType);
            }
            if (uploadHandler != null) uploadHandler.progress = 1f;
            if (cancel != null)
            {
                cancel.Dispose();
                cancel = null;
            }
            if (operation != null) operation.Complete();
        }

        // --- factories -------------------------------------------------------------------

        public static UnityWebRequest Get(string uri)
        {
            return new UnityWebRequest(uri, kHttpVerbGET, new DownloadHandlerBuffer(), null);
        }
    }

    public class UnityWebRequestAsyncOperation : AsyncOperation
    {
        internal UnityWebRequestAsyncOperation(UnityWebRequest request)
        {
            webRequest = request;
        }

        public UnityWebRequest webRequest { get; internal set; }
    }
}
