// Stand-in for Unity's WWW: a real HTTP GET on a background task (honours http_proxy); isDone flips when it ends.
using System;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class WWW
    {
        private volatile bool done;

        public bool isDone { get { return done; } }
        public string error { get; private set; }   // null on success, else the failure (also for a non-2xx status)
        public string text { get; private set; } = "";

        public WWW(string url)
        {
            Task.Run(() => Fetch(url));
        }

        private async Task Fetch(string url)
        {
            try
            {
                using (var client = new HttpClient(Handler()))
                using (var response = await client.GetAsync(url))
                {
                    text = await response.Content.ReadAsStringAsync();
                    if (!response.IsSuccessStatusCode)
                        error = (int)response.StatusCode + " " + response.ReasonPhrase;
                }
            }
            catch (Exception e)
            {
                error = e.InnerException != null ? e.Message + " " + e.InnerException.Message : e.Message;
            }
            done = true;
        }

        // The default handler reads http_proxy once per process; read it per request so a changed setting applies.
        private static HttpMessageHandler Handler()
        {
            string proxy = Environment.GetEnvironmentVariable("http_proxy") ?? Environment.GetEnvironmentVariable("HTTP_PROXY");
            var handler = new HttpClientHandler();
            if (!string.IsNullOrEmpty(proxy))
            {
                handler.Proxy = new WebProxy(proxy);
                handler.UseProxy = true;
            }
            return handler;
        }
    }
}
