// Stand-in for the Unity engine (WWW): a plain web request over HttpClient, honouring the standard proxy variables.
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
    /// <summary>
    /// Starts the request in the constructor. isDone waits for that request to end (at most its 10 s timeout) so that
    /// the host's game-time stepping never races the wall clock. With http_proxy/https_proxy set, the request goes to
    /// the proxy as a plain HTTP request for the same path and Host (the local stand-in site answers it); else direct.
    /// </summary>
    public class WWW
    {
        /// <summary>Header names upper-cased as Unity gives them, with STATUS holding the status line.</summary>
        public Dictionary<string, string> responseHeaders { get; private set; } = new Dictionary<string, string>();
        readonly Task request;

        public WWW(string url) { request = Task.Run(() => Fetch(url)); }

        public bool isDone => request.Wait(TimeSpan.FromSeconds(11));

        async Task Fetch(string url)
        {
            var headers = new Dictionary<string, string>();
            try
            {
                var uri = new Uri(url);
                var proxy = HttpClient.DefaultProxy.GetProxy(uri);
                bool viaProxy = proxy != null && proxy != uri && !HttpClient.DefaultProxy.IsBypassed(uri);
                using var client = new HttpClient(new SocketsHttpHandler { UseProxy = false }) { Timeout = TimeSpan.FromSeconds(10) };
                var req = new HttpRequestMessage(HttpMethod.Get, viaProxy ? new Uri(proxy, uri.PathAndQuery) : uri);
                if (viaProxy) req.Headers.Host = uri.Authority;
                using var resp = await client.SendAsync(req);
                headers["STATUS"] = $"HTTP/{resp.Version} {(int)resp.StatusCode} {resp.ReasonPhrase}";
                foreach (var h in resp.Headers) headers[h.Key.ToUpperInvariant()] = string.Join(", ", h.Value);
                foreach (var h in resp.Content.Headers) headers[h.Key.ToUpperInvariant()] = string.Join(", ", h.Value);
            }
            catch (Exception) { }
            responseHeaders = headers;
        }

        const string Forbidden = "@&;:<>=?\"'/\\!#%+$,{}|^[]`";
        /// <summary>Unity's escaping: space as '+', other unsafe bytes of the UTF-8 text as lower-case %xx.</summary>
        public static string EscapeURL(string s)
        {
            var sb = new StringBuilder();
            foreach (byte b in Encoding.UTF8.GetBytes(s))
            {
                if (b == ' ') sb.Append('+');
                else if (b < 32 || b > 126 || Forbidden.IndexOf((char)b) >= 0) sb.Append('%').Append(b.ToString("x2"));
                else sb.Append((char)b);
            }
            return sb.ToString();
        }
    }
}
