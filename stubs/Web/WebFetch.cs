// Stand-in for the engine's HTTP stack behind WWW and UnityWebRequest: a real GET through HttpClient, which honours HTTP_PROXY.
using System;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
    /// <summary>What came back from one GET: HTTP status and body, or a transport error (no response at all).</summary>
    internal sealed class WebResult
    {
        public long status;
        public string reason;
        public string body = string.Empty;
        public string transportError;
    }

    internal static class WebFetch
    {
        // The default handler takes its proxy from the environment (HTTP_PROXY, HTTPS_PROXY, NO_PROXY) on Linux,
        // read once per process at the first request.
        private static readonly HttpClient client = new HttpClient(new HttpClientHandler());

        /// <summary>Starts the GET off the frame thread; the task never faults.</summary>
        public static Task<WebResult> Get(string url)
        {
            return Task.Run(async () =>
            {
                WebResult result = new WebResult();
                try
                {
                    using (HttpResponseMessage response = await client.GetAsync(url).ConfigureAwait(false))
                    {
                        result.status = (long)response.StatusCode;
                        result.reason = response.ReasonPhrase;
                        result.body = await response.Content.ReadAsStringAsync().ConfigureAwait(false);
                    }
                }
                catch (Exception e)
                {
                    result.transportError = e.GetBaseException().Message;
                }
                return result;
            });
        }
    }
}
