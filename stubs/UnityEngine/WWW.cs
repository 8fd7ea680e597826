// Stand-in for the game engine's WWW: a real HTTP GET started when it is made, with the reply's
// text, or an error. The WWW_HOST environment variable (for example http://127.0.0.1:8080), when
// set, replaces the scheme and host of every URL, so a run can point the program at a server on
// this machine.
using System;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class WWW
    {
        static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
        readonly Task fetch;

        public WWW(string url)
        {
            fetch = Fetch(Redirect(url));
        }

        public string text { get; private set; } = "";

        public string error { get; private set; }

        public bool isDone { get { return fetch.IsCompleted; } }

        static string Redirect(string url)
        {
            string host = Environment.GetEnvironmentVariable("WWW_HOST");
            if (string.IsNullOrEmpty(host))
            {
                return url;
            }
            return host.TrimEnd('/') + new Uri(url).PathAndQuery;
        }

        async Task Fetch(string url)
        {
            try
            {
                using (HttpResponseMessage reply = await client.GetAsync(url))
                {
                    if (reply.IsSuccessStatusCode)
                    {
                        text = await reply.Content.ReadAsStringAsync();
                    }
                    else
                    {
                        error = (int)reply.StatusCode + " " + reply.ReasonPhrase;
                    }
                }
            }
            catch (Exception e)
            {
                error = e.Message;
            }
        }
    }
}
