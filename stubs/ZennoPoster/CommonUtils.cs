// Replacement for the author's helper library ezUtils: only the HttpClient factory OKShared calls.
using System.Net;
using System.Net.Http;

namespace ezUtils
{
    public static class CommonUtils
    {
        /// <summary>
        /// A new client that goes through the proxy when one is given and sends the user agent.
        /// </summary>
        public static HttpClient HttpClientFactory(string proxy, string userAgent)
        {
            var handler = new HttpClientHandler { UseProxy = !string.IsNullOrEmpty(proxy) };
            if (handler.UseProxy)
                handler.Proxy = new WebProxy(proxy);
            var client = new HttpClient(handler);
            client.DefaultRequestHeaders.TryAddWithoutValidation("User-Agent", userAgent);
            return client;
        }
    }
}
