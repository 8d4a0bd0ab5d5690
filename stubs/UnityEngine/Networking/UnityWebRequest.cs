// Stand-in for Unity's UnityEngine.Networking.UnityWebRequest: HttpClient on a background task (file:// read from disk), finished on the main thread through EngineLoop.Post (headless engine for .NET; not Unity's code).
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine.Networking
{
    public class UnityWebRequestAsyncOperation : AsyncOperation
    {
        internal void Finish()
        {
            Complete();
        }
    }

    public class UnityWebRequest : IDisposable
    {
        public enum Result
        {
            InProgress,
            Success,
            ConnectionError,
            ProtocolError,
            DataProcessingError
        }

        public const string kHttpVerbGET = "GET";
        public const string kHttpVerbHEAD = "HEAD";
        public const string kHttpVerbPOST = "POST";

        private static readonly HttpClient s_Client = new HttpClient(new HttpClientHandler { UseProxy = false })
        {
            Timeout = Timeout.InfiniteTimeSpan
        };

        private readonly Dictionary<string, string> m_RequestHeaders = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
        private CancellationTokenSource m_Cancel;
        private UnityWebRequestAsyncOperation m_Operation;
        private bool m_Aborted;

        public UnityWebRequest()
            : this(null, kHttpVerbGET)
        {
        }

        public UnityWebRequest(string url, string method)
        {
            this.url = url;
            this.method = method;
            disposeDownloadHandlerOnDispose = true;
            disposeUploadHandlerOnDispose = true;
        }

        public UnityWebRequest(string url, string method, DownloadHandler downloadHandler, UploadHandler uploadHandler)
            : this(url, method)
        {
            this.downloadHandler = downloadHandler;
            this.uploadHandler = uploadHandler;
        }

        public string url { get; set; }
        public string method { get; set; }
        public int timeout { get; set; }
        /// <summary>
        /// Stored but never read: the body is always sent with a fixed length, whereas Unity uses
        /// chunked transfer encoding for the upload when this is true.
        /// </summary>
        public bool chunkedTransfer { get; set; }
        public bool disposeDownloadHandlerOnDispose { get; set; }
        public bool disposeUploadHandlerOnDispose { get; set; }
        public DownloadHandler downloadHandler { get; set; }
        public UploadHandler uploadHandler { get; set; }
        public long responseCode { get; private set; }
        public string error { get; private set; }
        public Result result { get; private set; }
        public bool isDone { get; private set; }

        public bool isNetworkError
        {
            get { return result == Result.ConnectionError; }
        }

        public static UnityWebRequest Get(string uri)
        {
            return new UnityWebRequest(uri, kHttpVerbGET, new DownloadHandlerBuffer(), null);
        }

        public static UnityWebRequest Head(string uri)
        {
            return new UnityWebRequest(uri, kHttpVerbHEAD);
        }

        public static UnityWebRequest Post(string uri, WWWForm formData)
        {
            UploadHandlerRaw upload = new UploadHandlerRaw(formData.data);
            string contentType;
            if (formData.headers.TryGetValue("Content-Type", out contentType))
            {
                upload.contentType = contentType;
            }
            return new UnityWebRequest(uri, kHttpVerbPOST, new DownloadHandlerBuffer(), upload);
        }

        /// <summary>
        /// Headers are copied when the request is sent, so a header set after SendWebRequest is
        /// stored but never sent; Unity throws an InvalidOperationException instead.
        /// </summary>
        public void SetRequestHeader(string name, string value)
        {
            if (string.IsNullOrEmpty(name))
            {
                throw new ArgumentException("Cannot set a Request Header with a null or empty name");
            }
            m_RequestHeaders[name] = value;
        }

        public UnityWebRequestAsyncOperation Send()
        {
            return SendWebRequest();
        }

        public UnityWebRequestAsyncOperation SendWebRequest()
        {
            if (m_Operation != null)
            {
                throw new InvalidOperationException("UnityWebRequest has already been sent; its field cannot be changed");
            }
            m_Operation = new UnityWebRequestAsyncOperation();
            m_Cancel = new CancellationTokenSource();
            if (timeout > 0)
            {
                m_Cancel.CancelAfter(TimeSpan.FromSeconds(timeout));
            }
            string requestUrl = url;
            string verb = string.IsNullOrEmpty(method) ? kHttpVerbGET : method;
            byte[] body = uploadHandler != null ? uploadHandler.data : null;
            string contentType = uploadHandler != null ? uploadHandler.contentType : null;
            Dictionary<string, string> headers = new Dictionary<string, string>(m_RequestHeaders, StringComparer.OrdinalIgnoreCase);
            CancellationToken token = m_Cancel.Token;
            Task.Run(() => Transfer(requestUrl, verb, body, contentType, headers, token));
            return m_Operation;
        }

        private sealed class Response
        {
            public long Code;
            public byte[] Body = new byte[0];
            public long Length;
            public Result Result = Result.Success;
            public string Error;
        }

        private async Task Transfer(string requestUrl, string verb, byte[] body, string contentType,
            Dictionary<string, string> headers, CancellationToken token)
        {
            Response response = new Response();
            try
            {
                Uri uri = new Uri(requestUrl);
                if (uri.IsFile)
                {
                    ReadFile(uri.LocalPath, verb, response);
                }
                else
                {
                    await SendHttp(uri, verb, body, contentType, headers, token, response);
                }
            }
            catch (OperationCanceledException)
            {
                response.Result = Result.ConnectionError;
                response.Error = m_Aborted ? "Request aborted" : "Request timeout";
                response.Code = 0;
            }
            catch (Exception e) when (e is HttpRequestException || e is IOException || e is UriFormatException || e is WebException)
            {
                response.Result = Result.ConnectionError;
                response.Error = e is UriFormatException ? "Malformed URL" : "Cannot connect to destination host";
                response.Code = 0;
            }
            EngineLoop.Post(() => Finish(response));
        }

        private void ReadFile(string path, string verb, Response response)
        {
            if (!File.Exists(path))
            {
                response.Result = Result.ConnectionError;
                response.Error = "Cannot connect to destination host";
                return;
            }
            response.Code = 200;
            response.Length = new FileInfo(path).Length;
            if (verb != kHttpVerbHEAD)
            {
                response.Body = File.ReadAllBytes(path);
            }
        }

        private async Task SendHttp(Uri uri, string verb, byte[] body, string contentType, Dictionary<string, string> headers,
            CancellationToken token, Response response)
        {
            using (HttpRequestMessage message = new HttpRequestMessage(new HttpMethod(verb), uri))
            {
                if (body != null)
                {
                    message.Content = new ByteArrayContent(body);
                }
                foreach (KeyValuePair<string, string> h in headers)
                {
                    if (!message.Headers.TryAddWithoutValidation(h.Key, h.Value) && message.Content != null)
                    {
                        message.Content.Headers.Remove(h.Key);
                        message.Content.Headers.TryAddWithoutValidation(h.Key, h.Value);
                    }
                }
                if (message.Content != null && !headers.ContainsKey("Content-Type") && !string.IsNullOrEmpty(contentType))
                {
                    message.Content.Headers.TryAddWithoutValidation("Content-Type", contentType);
                }
                using (HttpResponseMessage reply = await s_Client.SendAsync(message, HttpCompletionOption.ResponseHeadersRead, token))
                {
                    response.Code = (long)reply.StatusCode;
                    long total = reply.Content.Headers.ContentLength ?? -1;
                    response.Length = total;
                    using (Stream stream = await reply.Content.ReadAsStreamAsync(token))
                    using (MemoryStream collected = new MemoryStream())
                    {
                        byte[] buffer = new byte[16384];
                        int read;
                        while ((read = await stream.ReadAsync(buffer, 0, buffer.Length, token)) > 0)
                        {
                            collected.Write(buffer, 0, read);
                        }
                        response.Body = collected.ToArray();
                    }
                    if (total < 0)
                    {
                        response.Length = response.Body.Length;
                    }
                    if (response.Code >= 400)
                    {
                        response.Result = Result.ProtocolError;
                        response.Error = "HTTP/1.1 " + response.Code + " " + reply.ReasonPhrase;
                    }
                }
            }
        }

        private void Finish(Response response)
        {
            if (isDone)
            {
                return;
            }
            responseCode = response.Code;
            result = response.Result;
            error = response.Error;
            if (downloadHandler != null && response.Result != Result.ConnectionError)
            {
                try
                {
                    downloadHandler.Deliver(response.Length, response.Body, 4096);
                }
                catch (Exception e)
                {
                    result = Result.DataProcessingError;
                    error = e.Message;
                }
            }
            isDone = true;
            m_Operation.Finish();
        }

        public void Abort()
        {
            if (m_Cancel != null && !isDone)
            {
                m_Aborted = true;
                m_Cancel.Cancel();
            }
        }

        public void Dispose()
        {
            Abort();
            if (disposeDownloadHandlerOnDispose && downloadHandler != null)
            {
                downloadHandler.Dispose();
            }
            if (disposeUploadHandlerOnDispose && uploadHandler != null)
            {
                uploadHandler.Dispose();
            }
        }
    }
}
