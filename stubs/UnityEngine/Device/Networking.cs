// Stand-in for Unity's UnityWebRequest (the Unity engine is not here): a real HTTP request with HttpClient, made at once on SendWebRequest.
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Text;
using System.Threading;

namespace UnityEngine
{
    // One blocking HTTP exchange, shared by UnityWebRequest and WWW; waits at most the timeout (10 s when none or longer).
    internal sealed class WebFetch
    {
        static readonly HttpClient client = new HttpClient { Timeout = Timeout.InfiniteTimeSpan };
        public long code;
        public byte[] body = new byte[0];
        public string error, reason;
        public bool networkError;
        public readonly Dictionary<string, string> headers = new Dictionary<string, string>();

        public static WebFetch Run(string method, string url, Dictionary<string, string> requestHeaders, int timeoutSeconds)
        {
            var f = new WebFetch();
            // Unity sets no limit when timeout is 0 and keeps limits over 10 seconds; here both
            // become 10 seconds.
            int seconds = timeoutSeconds > 0 && timeoutSeconds < 10 ? timeoutSeconds : 10;
            try
            {
                using (var msg = new HttpRequestMessage(new HttpMethod(method), url))
                using (var cts = new CancellationTokenSource(TimeSpan.FromSeconds(seconds)))
                {
                    if (requestHeaders != null) foreach (var h in requestHeaders) msg.Headers.TryAddWithoutValidation(h.Key, h.Value);
                    using (var resp = client.Send(msg, HttpCompletionOption.ResponseContentRead, cts.Token))
                    {
                        f.code = (long)resp.StatusCode;
                        f.reason = resp.ReasonPhrase;
                        foreach (var h in resp.Headers) f.headers[h.Key] = string.Join(", ", h.Value);
                        foreach (var h in resp.Content.Headers) f.headers[h.Key] = string.Join(", ", h.Value);
                        f.body = resp.Content.ReadAsByteArrayAsync(cts.Token).GetAwaiter().GetResult();
                        if (f.code >= 400) f.error = "HTTP/1.1 " + f.code + " " + f.reason;
                    }
                }
            }
            catch (OperationCanceledException) { f.Fail("Request timeout"); }
            catch (HttpRequestException e) { f.Fail(e.InnerException is System.Net.Sockets.SocketException s && s.SocketErrorCode == System.Net.Sockets.SocketError.HostNotFound ? "Cannot resolve destination host" : "Cannot connect to destination host"); }
            catch (Exception e) when (e is InvalidOperationException || e is UriFormatException || e is NotSupportedException) { f.Fail("Invalid URL"); }
            return f;
        }
        void Fail(string message) { networkError = true; error = message; code = 0; body = new byte[0]; }
    }
}

namespace UnityEngine.Networking
{
    public class DownloadHandler : IDisposable
    {
        internal byte[] bytes;
        public bool isDone { get; internal set; }
        public byte[] data { get { return bytes; } }
        public string text { get { return bytes == null ? null : Encoding.UTF8.GetString(bytes); } }
        public void Dispose() { }
    }
    public sealed class DownloadHandlerBuffer : DownloadHandler { }

    public sealed class UnityWebRequestAsyncOperation : AsyncOperation
    {
        public UnityWebRequest webRequest { get; internal set; }
    }

    public class UnityWebRequest : IDisposable
    {
        /// <summary>
        /// DataProcessingError is never reported here; Unity gives it when a download handler fails
        /// to process the data.
        /// </summary>
        public enum Result { InProgress, Success, ConnectionError, ProtocolError, DataProcessingError }
        public const string kHttpVerbGET = "GET";
        readonly Dictionary<string, string> requestHeaders = new Dictionary<string, string>();
        WebFetch fetch;

        public string url { get; set; }
        public string method { get; set; } = kHttpVerbGET;
        public int timeout { get; set; }
        public DownloadHandler downloadHandler { get; set; }
        public bool isDone { get { return fetch != null; } }
        public long responseCode { get { return fetch == null ? -1 : fetch.code; } }
        public string error { get { return fetch == null ? null : fetch.error; } }
        public bool isNetworkError { get { return fetch != null && fetch.networkError; } }
        public bool isHttpError { get { return fetch != null && !fetch.networkError && fetch.code >= 400; } }
        public Result result { get { return fetch == null ? Result.InProgress : isNetworkError ? Result.ConnectionError : isHttpError ? Result.ProtocolError : Result.Success; } }
        public float downloadProgress { get { return fetch == null ? 0f : 1f; } }

        public UnityWebRequest() { }
        public UnityWebRequest(string url) { this.url = url; }
        public UnityWebRequest(string url, string method) { this.url = url; this.method = method; }
        public static UnityWebRequest Get(string uri) { return new UnityWebRequest(uri, kHttpVerbGET) { downloadHandler = new DownloadHandlerBuffer() }; }

        public void SetRequestHeader(string name, string value) { requestHeaders[name] = value; }
        public string GetResponseHeader(string name)
        {
            if (fetch != null) foreach (var h in fetch.headers) if (string.Equals(h.Key, name, StringComparison.OrdinalIgnoreCase)) return h.Value;
            return null;
        }

        public UnityWebRequestAsyncOperation SendWebRequest()
        {
            if (fetch != null) throw new InvalidOperationException("UnityWebRequest has already been sent; its fields cannot be altered");
            var op = new UnityWebRequestAsyncOperation { webRequest = this };
            // Unity returns at once and finishes the request over later frames; this call blocks
            // until the response or failure, so the returned operation and isDone are already
            // complete.
            fetch = WebFetch.Run(method, url, requestHeaders, timeout);
            if (downloadHandler != null) { downloadHandler.bytes = fetch.body; downloadHandler.isDone = true; }
            op.Complete();
            return op;
        }
        [Obsolete("Use SendWebRequest. It returns a UnityWebRequestAsyncOperation which contains a reference to the WebRequest object.")]
        public UnityWebRequestAsyncOperation Send() { return SendWebRequest(); }
        /// <summary>
        /// Does nothing here, since the request has already ended by the time SendWebRequest
        /// returns; in Unity, Abort stops a request in flight.
        /// </summary>
        public void Abort() { }
        public void Dispose() { if (downloadHandler != null) downloadHandler.Dispose(); }
    }
}
