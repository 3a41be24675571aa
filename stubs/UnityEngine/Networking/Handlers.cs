// Stand-in for the Unity engine: the download and upload handlers of UnityWebRequest.
using System;
using System.Text;

namespace UnityEngine.Networking
{
    /// <summary>Receives a response body; the stand-in hands it the whole body once the request has finished.</summary>
    public class DownloadHandler : IDisposable
    {
        private byte[] m_Data;
        private string m_ContentType;

        public bool isDone { get; private set; }

        public byte[] data
        {
            get { return GetData(); }
        }

        public string text
        {
            get { return GetText(); }
        }

        protected virtual byte[] GetData()
        {
            return m_Data;
        }

        /// <summary>The body as text, decoded with the response's charset (UTF-8 when none is named).</summary>
        protected virtual string GetText()
        {
            byte[] bytes = GetData();
            if (bytes == null) return null;
            Encoding encoding = Encoding.UTF8;
            if (!string.IsNullOrEmpty(m_ContentType))
            {
                int i = m_ContentType.IndexOf("charset=", StringComparison.OrdinalIgnoreCase);
                if (i >= 0)
                {
                    string name = m_ContentType.Substring(i + 8).Split(';')[0].Trim().Trim('"');
                    try
                    {
                        encoding = Encoding.GetEncoding(name);
                    }
                    catch (ArgumentException)
                    {
                        encoding = Encoding.UTF8;
                    }
                }
            }
            return encoding.GetString(bytes);
        }

        protected virtual bool ReceiveData(byte[] data, int dataLength)
        {
            return true;
        }

        protected virtual void CompleteContent()
        {
        }

        internal void Deliver(byte[] body, string contentType)
        {
            m_Data = body ?? new byte[0];
            m_ContentType = contentType;
            ReceiveData(m_Data, m_Data.Length);
            isDone = true;
            CompleteContent();
        }

        internal void Fail()
        {
            isDone = true;
        }

        public virtual void Dispose()
        {
        }
    }

    /// <summary>Keeps the response body in memory.</summary>
    public sealed class DownloadHandlerBuffer : DownloadHandler
    {
    }

    /// <summary>Sends a request body.</summary>
    public class UploadHandler : IDisposable
    {
        protected byte[] m_Data;

        public byte[] data
        {
            get { return m_Data; }
        }

        public string contentType { get; set; } = "application/octet-stream";

        public float progress { get; internal set; }

        public virtual void Dispose()
        {
        }
    }

    /// <summary>Sends the given bytes as the request body.</summary>
    public sealed class UploadHandlerRaw : UploadHandler
    {
        public UploadHandlerRaw(byte[] data)
        {
            m_Data = data == null ? null : (byte[])data.Clone();
        }
    }
}
