// Stand-in for the Unity engine: WWW and WWWForm, the older web request API, handed on to UnityWebRequest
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
        private Texture2D m_Texture;

        public WWW(string url)
        {
            request = UnityWebRequest.Get(url);
            request.SendWebRequest();
        }

        public WWW(string url, WWWForm form)
        {
            request = UnityWebRequest.Post(url, form);
            request.SendWebRequest();
        }

        public WWW(string url, byte[] postData) : this(url, postData, new Dictionary<string, string>())
        {
        }

        public WWW(string url, byte[] postData, Dictionary<string, string> headers)
        {
            string method = postData == null ? UnityWebRequest.kHttpVerbGET : UnityWebRequest.kHttpVerbPOST;
            request = new UnityWebRequest(url, method, new DownloadHandlerBuffer(), postData == null ? null : new UploadHandlerRaw(postData) { contentType = "application/x-www-form-urlencoded" });
            if (headers != null) foreach (KeyValuePair<string, string> h in headers) request.SetRequestHeader(h.Key, h.Value);
            request.SendWebRequest();
        }

        public string url
        {
            get { return request.url; }
        }

        public bool isDone
        {
            get { return request.isDone; }
        }

        public override bool keepWaiting
        {
            get { return !request.isDone; }
        }

        public float progress
        {
            get { return request.downloadProgress < 0f ? 0f : request.downloadProgress; }
        }

        public float uploadProgress
        {
            get { return request.uploadProgress < 0f ? 0f : request.uploadProgress; }
        }

        public int bytesDownloaded
        {
            get { return (int)request.downloadedBytes; }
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

        public Dictionary<string, string> responseHeaders
        {
            get { return request.isDone ? (request.GetResponseHeaders() ?? new Dictionary<string, string>()) : new Dictionary<string, string>(); }
        }

        public Texture2D texture
        {
            get
            {
                if (m_Texture == null)
                {
                    m_Texture = new Texture2D(2, 2);
                    m_Texture.LoadImage(bytes);
                }
                return m_Texture;
            }
        }

        public void LoadImageIntoTexture(Texture2D texture)
        {
            texture.LoadImage(bytes);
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

        public static string EscapeURL(string s, Encoding e)
        {
            return EscapeURL(s);
        }

        public static string UnEscapeURL(string s)
        {
            return s == null ? null : WebUtility.UrlDecode(s);
        }

        public static string UnEscapeURL(string s, Encoding e)
        {
            return UnEscapeURL(s);
        }
    }

    /// <summary>Form fields, sent url-encoded, or as multipart when binary data is added.</summary>
    public class WWWForm
    {
        private readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();
        private readonly List<Tuple<string, byte[], string, string>> files = new List<Tuple<string, byte[], string, string>>();
        private readonly string boundary = "----TownFormBoundary" + Guid.NewGuid().ToString("N").Substring(0, 16);

        public void AddField(string fieldName, string value)
        {
            fields.Add(new KeyValuePair<string, string>(fieldName, value ?? ""));
        }

        public void AddField(string fieldName, string value, Encoding e)
        {
            AddField(fieldName, value);
        }

        public void AddField(string fieldName, int i)
        {
            AddField(fieldName, i.ToString());
        }

        public void AddBinaryData(string fieldName, byte[] contents)
        {
            AddBinaryData(fieldName, contents, null, null);
        }

        public void AddBinaryData(string fieldName, byte[] contents, string fileName)
        {
            AddBinaryData(fieldName, contents, fileName, null);
        }

        public void AddBinaryData(string fieldName, byte[] contents, string fileName, string mimeType)
        {
            files.Add(Tuple.Create(fieldName, contents ?? new byte[0], fileName ?? fieldName + ".dat", mimeType ?? "application/octet-stream"));
        }

        public Dictionary<string, string> headers
        {
            get
            {
                Dictionary<string, string> h = new Dictionary<string, string>();
                h["Content-Type"] = files.Count > 0 ? "multipart/form-data; boundary=\"" + boundary + "\"" : "application/x-www-form-urlencoded";
                return h;
            }
        }

        public byte[] data
        {
            get
            {
                if (files.Count == 0)
                {
                    string body = string.Join("&", fields.Select(f => WWW.EscapeURL(f.Key) + "=" + WWW.EscapeURL(f.Value)));
                    return Encoding.UTF8.GetBytes(body);
                }
                using (MemoryStream ms = new MemoryStream())
                {
                    foreach (KeyValuePair<string, string> f in fields)
                    {
                        Write(ms, "--" + boundary + "\r\nContent-Disposition: form-data; name=\"" + f.Key + "\"\r\nContent-Type: text/plain; charset=\"utf-8\"\r\n\r\n" + f.Value + "\r\n");
                    }
                    foreach (Tuple<string, byte[], string, string> file in files)
                    {
                        Write(ms, "--" + boundary + "\r\nContent-Disposition: form-data; name=\"" + file.Item1 + "\"; filename=\"" + file.Item3 + "\"\r\nContent-Type: " + file.Item4 + "\r\n\r\n");
                        ms.Write(file.Item2, 0, file.Item2.Length);
                        Write(ms, "\r\n");
                    }
                    Write(ms, "--" + boundary + "--\r\n");
                    return ms.ToArray();
                }
            }
        }

        private static void Write(Stream s, string text)
        {
            byte[] b = Encoding.UTF8.GetBytes(text);
            s.Write(b, 0, b.Length);
        }
    }
}
