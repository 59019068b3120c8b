// Stand-in for the Unity engine: the HTTP transfer behind UnityWebRequest and WWW (HttpClient on a
// background task; the player loop polls isDone), and the server setting that redirects every request.
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine.Networking
{
    public static class ServerSetting
    {
        // With GAME_SERVER_URL set, an absolute http(s) URL keeps its path and query and goes to that base.
        public static string Rewrite(string url)
        {
            string server = Environment.GetEnvironmentVariable("GAME_SERVER_URL");
            if (string.IsNullOrEmpty(server) || !Uri.TryCreate(url, UriKind.Absolute, out Uri uri) || (uri.Scheme != "http" && uri.Scheme != "https"))
                return url;
            return server.TrimEnd('/') + uri.PathAndQuery;
        }
    }

    internal sealed class HttpCall
    {
        static readonly HttpClient client = new HttpClient(new SocketsHttpHandler { ConnectTimeout = TimeSpan.FromSeconds(15) })
        {
            Timeout = Timeout.InfiniteTimeSpan
        };

        volatile bool done;
        public long responseCode;
        public byte[] body;
        public string error;
        public bool networkError;

        public bool isDone
        {
            get { return done; }
        }

        public static HttpCall Start(string url, string method, byte[] data, string contentType, IDictionary<string, string> headers, int timeoutSeconds)
        {
            HttpCall call = new HttpCall();
            // Reachability is decided here, when the request is sent on the game's thread, so runs repeat.
            bool reachable = Application.internetReachability != NetworkReachability.NotReachable;
            UnityEngine.StandIn.Engine.Track(Task.Run(() => call.Run(url, method, data, contentType, headers, timeoutSeconds, reachable)));
            return call;
        }

        async Task Run(string url, string method, byte[] data, string contentType, IDictionary<string, string> headers, int timeoutSeconds, bool reachable)
        {
            using var cts = new CancellationTokenSource();
            if (timeoutSeconds > 0)
                cts.CancelAfter(TimeSpan.FromSeconds(timeoutSeconds));
            // Unity itself does not consult internetReachability before a transfer. Here a call
            // made while it reports NotReachable fails at once as a network error with Unity's
            // unresolved-host message, and no request is sent.
            if (!reachable)
            {
                Fail("Cannot resolve destination host");
                done = true;
                return;
            }
            try
            {
                var request = new HttpRequestMessage(new HttpMethod(method), ServerSetting.Rewrite(url));
                if (data != null)
                {
                    request.Content = new ByteArrayContent(data);
                    if (contentType != null)
                        request.Content.Headers.ContentType = MediaTypeHeaderValue.Parse(contentType);
                }
                if (headers != null)
                {
                    foreach (var h in headers)
                    {
                        if (string.Equals(h.Key, "Content-Type", StringComparison.OrdinalIgnoreCase))
                        {
                            if (request.Content != null)
                                request.Content.Headers.ContentType = MediaTypeHeaderValue.Parse(h.Value);
                        }
                        else if (!request.Headers.TryAddWithoutValidation(h.Key, h.Value))
                        {
                            request.Content?.Headers.TryAddWithoutValidation(h.Key, h.Value);
                        }
                    }
                }
                using HttpResponseMessage response = await client.SendAsync(request, cts.Token);
                body = await response.Content.ReadAsByteArrayAsync(cts.Token);
                responseCode = (long)response.StatusCode;
                if (responseCode >= 400)
                    error = "HTTP/1.1 " + responseCode + " " + response.ReasonPhrase;
            }
            catch (OperationCanceledException)
            {
                Fail("Request timeout");
            }
            catch (Exception e)
            {
                Fail(e is HttpRequestException || e.InnerException != null ? "Cannot connect to destination host" : e.Message);
            }
            done = true;
        }

        void Fail(string message)
        {
            networkError = true;
            responseCode = 0;
            body = new byte[0];
            error = message;
        }
    }
}
