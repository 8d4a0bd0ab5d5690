// Stand-in for Unity's UnityEngine.Networking download and upload handlers (headless engine for .NET; not Unity's code).
using System;
using System.IO;
using System.Text;

namespace UnityEngine.Networking
{
    public class DownloadHandler : IDisposable
    {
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
            return null;
        }

        protected virtual string GetText()
        {
            byte[] bytes = GetData();
            return bytes != null ? Encoding.UTF8.GetString(bytes) : null;
        }

        protected virtual bool ReceiveData(byte[] data, int dataLength)
        {
            return true;
        }

        protected virtual void ReceiveContentLength(int contentLength)
        {
        }

        protected virtual void CompleteContent()
        {
        }

        public virtual void Dispose()
        {
        }

        // Feeds a finished response body the way Unity's native side does: length, chunks, completion.
        internal virtual void Deliver(long contentLength, byte[] body, int chunkSize)
        {
            ReceiveContentLength((int)Math.Min(int.MaxValue, contentLength));
            int size = Math.Max(1, chunkSize);
            // This one array is reused for every chunk, so a handler must copy what it keeps
            // before returning; Unity's DownloadHandlerScript fills the preallocatedBuffer handed
            // to its constructor, but here only that buffer's length is used.
            byte[] chunk = new byte[size];
            for (int offset = 0; offset < body.Length; offset += size)
            {
                int count = Math.Min(size, body.Length - offset);
                Buffer.BlockCopy(body, offset, chunk, 0, count);
                if (!ReceiveData(chunk, count))
                {
                    break;
                }
            }
            CompleteContent();
        }
    }

    public sealed class DownloadHandlerBuffer : DownloadHandler
    {
        private readonly MemoryStream m_Stream = new MemoryStream();

        protected override bool ReceiveData(byte[] data, int dataLength)
        {
            m_Stream.Write(data, 0, dataLength);
            return true;
        }

        protected override byte[] GetData()
        {
            return m_Stream.ToArray();
        }

        public override void Dispose()
        {
            m_Stream.Dispose();
        }
    }

    public abstract class DownloadHandlerScript : DownloadHandler
    {
        private readonly int m_ChunkSize = 4096;

        protected DownloadHandlerScript()
        {
        }

        protected DownloadHandlerScript(byte[] preallocatedBuffer)
        {
            m_ChunkSize = preallocatedBuffer != null && preallocatedBuffer.Length > 0 ? preallocatedBuffer.Length : 4096;
        }

        internal override void Deliver(long contentLength, byte[] body, int chunkSize)
        {
            base.Deliver(contentLength, body, m_ChunkSize);
        }
    }

    public class UploadHandler : IDisposable
    {
        public byte[] data { get; protected set; }
        public string contentType { get; set; }

        public virtual void Dispose()
        {
            data = null;
        }
    }

    public sealed class UploadHandlerRaw : UploadHandler
    {
        public UploadHandlerRaw(byte[] data)
        {
            this.data = data;
        }
    }
}
