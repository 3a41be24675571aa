// Stand-in for the Unity engine: WWW, the older web request API, handed on to UnityWebRequest
// (loopback only, see HostMap).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using UnityEngine.Networking;

namespace UnityEngine
{
    /// <summary>A GET (or, with a body, POST) request that starts at once; yield it in a coroutine to wait for it.</summary>
    public class WWW : CustomYieldInstruction, IDisposable
    {
        private readonly UnityWebRequest request;

        public WWW(string url)
        {
            request = UnityWebRequest.Get(url);
            request.SendWebRequest();
        }

        public bool isDone
        {
            get { return request.isDone; }
        }

        public override bool keepWaiting
        {
            get { return !request.isDone; }
        }

        public string error
        {
            get
            {
                if (!request.isDone) return null;
                return request.isNetworkError || request.isHttpError ? (request.error ?? request.responseCode + " Error") : null;
            }
        }

        public byte[] bytes
        {
            get
            {
                if (!request.isDone) throw new UnityException("WWW is not finished downloading yet");
                return request.downloadHandler.data ?? new byte[0];
            }
        }

        public string text
        {
            get
            {
                if (!request.isDone) throw new UnityException("WWW is not finished downloading yet");
                return request.downloadHandler.text ?? "";
            }
        }

        public void Dispose()
        {
            request.Dispose();
        }

        /// <summary>Escapes a string for a URL, spaces as '+', as the engine does.</summary>
        public static string EscapeURL(string s)
        {
            return s == null ? null : WebUtility.UrlEncode(s);
        }

        public static string UnEscapeURL(string s)
        {
            return s == null ? null : WebUtility.UrlDecode(s);
        }
    }
}
