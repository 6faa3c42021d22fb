// Stand-in for Unity's WWW (the Unity engine is not here): a real HTTP GET with HttpClient, made at once in the constructor.
using System;
using System.Collections.Generic;
using System.Text;

namespace UnityEngine
{
    public class WWW : CustomYieldInstruction, IDisposable
    {
        readonly WebFetch fetch;
        public string url { get; private set; }
        /// <summary>
        /// Blocks until the fetch ends, so keepWaiting is false at once; Unity's constructor
        /// returns before the download finishes.
        /// </summary>
        public WWW(string url) { this.url = url; fetch = WebFetch.Run("GET", url, null, 0); }
        public bool isDone { get { return true; } }
        public float progress { get { return 1f; } }
        public override bool keepWaiting { get { return !isDone; } }
        public byte[] bytes { get { return fetch.body; } }
        public string text { get { return Encoding.UTF8.GetString(fetch.body); } }
        public string error { get { return fetch.networkError ? fetch.error : fetch.code >= 400 ? fetch.code + " " + fetch.reason : null; } }
        public Dictionary<string, string> responseHeaders
        {
            get
            {
                var d = new Dictionary<string, string>(fetch.headers, StringComparer.OrdinalIgnoreCase);
                if (fetch.code > 0) d["STATUS"] = "HTTP/1.1 " + fetch.code + " " + fetch.reason;
                return d;
            }
        }
        public void Dispose() { }
    }
}
