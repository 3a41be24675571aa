// Stand-in for the Unity engine's web requests: the host map and the loopback-only HTTP sender behind
// UnityWebRequest and WWW. No request leaves this machine.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine.Networking
{
    /// <summary>
    /// Like a hosts file: maps a host (or host:port) of a URL to a local target "127.0.0.1:8765" (or a full
    /// "http://127.0.0.1:8765"). Read from the environment variable TOWN_HOSTS
    /// ("backend.example=127.0.0.1:8765,other=127.0.0.1:8766") and from UnityWebRequest.MapHost. A mapped
    /// https URL is sent as plain http unless the target names its scheme (the local stand-in servers speak
    /// http). A host that is neither mapped nor loopback fails at once with a connection error: no name is
    /// looked up and nothing is sent. The Host header names the local target (local servers such as HttpListener
    /// check it).
    /// </summary>
    internal static class HostMap
    {
        private static readonly object gate = new object();
        private static Dictionary<string, string> map;

        private static Dictionary<string, string> Map
        {
            get
            {
                lock (gate)
                {
                    if (map != null) return map;
                    map = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
                    string env = Environment.GetEnvironmentVariable("TOWN_HOSTS");
                    if (!string.IsNullOrEmpty(env))
                    {
                        foreach (string pair in env.Split(new[] { ',', ';' }, StringSplitOptions.RemoveEmptyEntries))
                        {
                            int eq = pair.IndexOf('=');
                            if (eq <= 0) continue;
                            map[pair.Substring(0, eq).Trim()] = pair.Substring(eq + 1).Trim();
                        }
                    }
                    return map;
                }
            }
        }

        internal static void Set(string host, string target)
        {
            if (string.IsNullOrEmpty(host)) throw new ArgumentException("host");
            lock (gate)
            {
                if (string.IsNullOrEmpty(target)) Map.Remove(host);
                else Map[host] = target;
            }
        }

        /// <summary>The URL with its host rewritten by the map; null with an error when it may not be sent.</summary>
        internal static Uri Resolve(string url, out string error)
        {
            error = null;
            Uri uri;
            if (!Uri.TryCreate(url, UriKind.Absolute, out uri))
            {
                error = "Cannot resolve destination host";
                return null;
            }
            if (uri.IsFile) return uri;
            if (uri.Scheme != Uri.UriSchemeHttp && uri.Scheme != Uri.UriSchemeHttps)
            {
                error = "Unsupported Protocol";
                return null;
            }
            string target;
            bool found;
            lock (gate)
            {
                found = Map.TryGetValue(uri.Host + ":" + uri.Port, out target) || Map.TryGetValue(uri.Host, out target);
            }
            if (found)
            {
                string scheme = "http";
                string hostPort = target;
                int sep = target.IndexOf("://", StringComparison.Ordinal);
                if (sep > 0)
                {
                    scheme = target.Substring(0, sep);
                    hostPort = target.Substring(sep + 3).TrimEnd('/');
                }
                UriBuilder b = new UriBuilder(uri) { Scheme = scheme };
                int colon = hostPort.LastIndexOf(':');
                if (colon > 0 && !hostPort.EndsWith("]", StringComparison.Ordinal))
                {
                    b.Host = hostPort.Substring(0, colon);
                    b.Port = int.Parse(hostPort.Substring(colon + 1));
                }
                else
                {
                    b.Host = hostPort;
                    if (uri.IsDefaultPort) b.Port = -1;
                }
                uri = b.Uri;
            }
            if (!IsLoopback(uri.Host))
            {
                error = "Cannot connect to destination host";
                return null;
            }
            return uri;
        }

        internal static bool IsLoopback(string host)
        {
            if (string.Equals(host, "localhost", StringComparison.OrdinalIgnoreCase)) return true;
            IPAddress ip;
            return IPAddress.TryParse(host.Trim('[', ']'), out ip) && IPAddress.IsLoopback(ip);
        }

        private static HttpClient client;

        /// <summary>One client whose connections can only ever be opened to loopback addresses.</summary>
        internal static HttpClient Client
        {
            get
            {
                lock (gate)
                {
                    if (client != null) return client;
                    SocketsHttpHandler handler = new SocketsHttpHandler
                    {
                        UseProxy = false,
                        AllowAutoRedirect = false,
                        UseCookies = false,
                        AutomaticDecompression = DecompressionMethods.All,
                        ConnectCallback = ConnectLoopbackOnly
                    };
                    client = new HttpClient(handler) { Timeout = Timeout.InfiniteTimeSpan };
                    return client;
                }
            }
        }

        private static async ValueTask<Stream> ConnectLoopbackOnly(SocketsHttpConnectionContext context, CancellationToken token)
        {
            string host = context.DnsEndPoint.Host;
            IPAddress ip;
            // The name localhost always connects to the IPv4 loopback address here, whereas a
            // normal name lookup may also try ::1. A server listening only on ::1 is reached only
            // through the literal address [::1].
            if (string.Equals(host, "localhost", StringComparison.OrdinalIgnoreCase)) ip = IPAddress.Loopback;
            else if (!IPAddress.TryParse(host.Trim('[', ']'), out ip) || !IPAddress.IsLoopback(ip))
            {
                throw new HttpRequestException("Cannot connect to destination host");
            }
            Socket socket = new Socket(ip.AddressFamily, SocketType.Stream, ProtocolType.Tcp) { NoDelay = true };
            try
            {
                await socket.ConnectAsync(new IPEndPoint(ip, context.DnsEndPoint.Port), token).ConfigureAwait(false);
                return new NetworkStream(socket, true);
            }
            catch
            {
                socket.Dispose();
                throw;
            }
        }
    }

    /// <summary>What a finished exchange brought back; built on a worker thread, applied on the main thread.</summary>
    internal sealed class HttpOutcome
    {
        public long ResponseCode;
        public byte[] Body;
        public string ContentType;
        public string Error;
        public bool NetworkError;
        public string FinalUrl;
        public Dictionary<string, string> Headers = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);

        internal static HttpOutcome Failed(string error)
        {
            return new HttpOutcome { Error = error, NetworkError = true };
        }

        /// <summary>Sends the request to the (mapped) loopback address, following redirects the same way.</summary>
        internal static async Task<HttpOutcome> Send(string url, string method, byte[] body, string uploadContentType,
            List<KeyValuePair<string, string>> headers, int redirectLimit, CancellationToken token)
        {
            string current = url;
            for (int hop = 0; ; hop++)
            {
                string error;
                Uri uri = HostMap.Resolve(current, out error);
                if (uri == null) return Failed(error);
                if (uri.IsFile) return ReadFile(uri);
                using (HttpRequestMessage request = new HttpRequestMessage(new HttpMethod(method), uri))
                {
                    if (body != null)
                    {
                        request.Content = new ByteArrayContent(body);
                        if (!string.IsNullOrEmpty(uploadContentType)) request.Content.Headers.TryAddWithoutValidation("Content-Type", uploadContentType);
                    }
                    foreach (KeyValuePair<string, string> h in headers)
                    {
                        if (request.Content != null && h.Key.StartsWith("Content-", StringComparison.OrdinalIgnoreCase))
                        {
                            request.Content.Headers.Remove(h.Key);
                            request.Content.Headers.TryAddWithoutValidation(h.Key, h.Value);
                        }
                        else
                        {
                            request.Headers.Remove(h.Key);
                            request.Headers.TryAddWithoutValidation(h.Key, h.Value);
                        }
                    }
                    HttpResponseMessage response;
                    try
                    {
                        response = await HostMap.Client.SendAsync(request, token).ConfigureAwait(false);
                    }
                    catch (OperationCanceledException)
                    {
                        throw;
                    }
                    catch (Exception)
                    {
                        return Failed("Cannot connect to destination host");
                    }
                    using (response)
                    {
                        int code = (int)response.StatusCode;
                        if (code >= 300 && code < 400 && response.Headers.Location != null && redirectLimit > 0)
                        {
                            if (hop >= redirectLimit) return Failed("Redirect limit exceeded");
                            current = new Uri(uri, response.Headers.Location).ToString();
                            if (code == 303) method = "GET";
                            if (method == "GET") body = null;
                            continue;
                        }
                        HttpOutcome outcome = new HttpOutcome { ResponseCode = code, FinalUrl = uri.ToString() };
                        try
                        {
                            outcome.Body = await response.Content.ReadAsByteArrayAsync(token).ConfigureAwait(false);
                        }
                        catch (OperationCanceledException)
                        {
                            throw;
                        }
                        catch (Exception)
                        {
                            return Failed("Failed to receive data");
                        }
                        foreach (KeyValuePair<string, IEnumerable<string>> h in response.Headers.Concat(response.Content.Headers))
                        {
                            outcome.Headers[h.Key] = string.Join(", ", h.Value);
                        }
                        outcome.ContentType = response.Content.Headers.ContentType == null ? null : response.Content.Headers.ContentType.ToString();
                        if (code >= 400) outcome.Error = "HTTP/1.1 " + code + " " + response.ReasonPhrase;
                        return outcome;
                    }
                }
            }
        }

        private static HttpOutcome ReadFile(Uri uri)
        {
            try
            {
                return new HttpOutcome { ResponseCode = 0, Body = File.ReadAllBytes(uri.LocalPath), FinalUrl = uri.ToString() };
            }
            catch (Exception)
            {
                return Failed("Cannot connect to destination host");
            }
        }
    }
}
