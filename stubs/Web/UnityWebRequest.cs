// Stand-in for UnityEngine.Networking.UnityWebRequest: a real HTTP GET whose Send() operation a coroutine can wait on.
using System;
using System.Threading.Tasks;
using UnityEngine;

namespace UnityEngine.Networking
{
    public class DownloadHandler
    {
        private readonly UnityWebRequest request;

        internal DownloadHandler(UnityWebRequest request)
        {
            this.request = request;
        }

        /// <summary>The response body; null until the request is done.</summary>
        public string text
        {
            get { return request.isDone ? request.fetch.Result.body : null; }
        }
    }

    public class UnityWebRequest : IDisposable
    {
        private readonly string url;
        internal Task<WebResult> fetch;

        private UnityWebRequest(string url)
        {
            this.url = url;
            downloadHandler = new DownloadHandler(this);
        }

        public static UnityWebRequest Get(string uri)
        {
            return new UnityWebRequest(uri);
        }

        public DownloadHandler downloadHandler { get; private set; }

        /// <summary>Starts the GET; the returned operation is done when the answer (or the failure) is in.</summary>
        public AsyncOperation Send()
        {
            if (fetch == null)
            {
                fetch = WebFetch.Get(url);
            }
            return new WebRequestOperation(this);
        }

        /// <summary>Nothing native to free here; the answer stays readable.</summary>
        public void Dispose()
        {
        }

        internal bool isDone
        {
            get { return fetch != null && fetch.IsCompleted; }
        }

        /// <summary>A system error (no answer: DNS, connection, timeout). An HTTP error status is not one.</summary>
        public bool isError
        {
            get { return isDone && fetch.Result.transportError != null; }
        }

        private sealed class WebRequestOperation : AsyncOperation
        {
            private readonly UnityWebRequest request;

            public WebRequestOperation(UnityWebRequest request)
            {
                this.request = request;
            }

            public override bool isDone
            {
                get { return request.isDone; }
            }
        }
    }
}
