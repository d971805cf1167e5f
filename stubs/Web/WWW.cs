// Stand-in for UnityEngine.WWW: a real HTTP GET that a coroutine can wait on, and Unity's form-url EscapeURL.
using System;
using System.Net;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class WWW : CustomYieldInstruction
    {
        private readonly Task<WebResult> fetch;

        public WWW(string url)
        {
            fetch = WebFetch.Get(url);
        }

        /// <summary>Form-url-encoding: spaces become '+', other reserved and non-ASCII bytes %XX (UTF-8).</summary>
        public static string EscapeURL(string s)
        {
            return WebUtility.UrlEncode(s);
        }

        public bool isDone
        {
            get { return fetch.IsCompleted; }
        }

        public override bool keepWaiting
        {
            get { return !isDone; }
        }

        /// <summary>Null while running and after a 2xx answer; otherwise "404 Not Found" style, or the transport error.</summary>
        public string error
        {
            get
            {
                if (!isDone)
                {
                    return null;
                }
                WebResult result = fetch.Result;
                if (result.transportError != null)
                {
                    return result.transportError;
                }
                return result.status >= 200 && result.status < 300 ? null : result.status + " " + result.reason;
            }
        }

        /// <summary>The response body ("" while running or when nothing came back).</summary>
        public string text
        {
            get { return isDone ? fetch.Result.body : string.Empty; }
        }
    }
}
