// Stand-in for the game's servers: clock, level updates, remote config and promo posts, over HTTP on 127.0.0.1.
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.RegularExpressions;
using System.Threading.Tasks;

public class StandInServer
{
    static readonly Regex LevelUpdate = new Regex(@"^/api/v2/apps/[^/]+/configs/update-level$");
    static readonly Regex Remote = new Regex(@"^/api/v2/apps/[^/]+/configs/remote$");
    static readonly Regex Promo = new Regex(@"^/api/v2/apps/(.+/)?(ads/)?(impression|click)$");
    static readonly Regex SafeId = new Regex(@"^[A-Za-z0-9_-]+$");

    readonly HttpListener listener = new HttpListener();
    readonly string dataDir;

    public string Url { get; private set; }

    // How far the clock runs ahead of the machine's (the host's `pause` moves it on).
    public static TimeSpan ClockAhead;

    StandInServer(int port, string dataDir)
    {
        this.dataDir = dataDir;
        Url = "http://127.0.0.1:" + port;
        listener.Prefixes.Add(Url + "/");
        listener.Prefixes.Add("http://localhost:" + port + "/");
    }

    // Port 0 picks a free port.
    public static StandInServer Start(int port, string dataDir)
    {
        if (port == 0)
        {
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
        }
        var server = new StandInServer(port, dataDir);
        server.listener.Start();
        Task.Run(server.Loop);
        Console.WriteLine("[server] listening on " + server.Url + ", data " + dataDir);
        return server;
    }

    public void Stop()
    {
        if (listener.IsListening)
            listener.Stop();
        listener.Close();
    }

    async Task Loop()
    {
        while (listener.IsListening)
        {
            HttpListenerContext context;
            try
            {
                context = await listener.GetContextAsync();
            }
            catch (Exception)
            {
                return;
            }
            _ = Task.Run(() => Handle(context));
        }
    }

    void Handle(HttpListenerContext context)
    {
        var request = context.Request;
        var path = request.Url.AbsolutePath;
        int status = 200;
        string body;
        try
        {
            if (request.HttpMethod == "GET" && path == "/timestamp")
                body = "{\"timestamp\":" + (DateTimeOffset.UtcNow + ClockAhead).ToUnixTimeMilliseconds() + "}";
            else if (request.HttpMethod == "GET" && LevelUpdate.IsMatch(path))
                body = Levels(request.QueryString["ids"] ?? string.Empty);
            else if (request.HttpMethod == "GET" && Remote.IsMatch(path))
                body = File.ReadAllText(Path.Combine(dataDir, "remote.json"));
            else if (request.HttpMethod == "POST" && Promo.IsMatch(path))
            {
                using (var reader = new StreamReader(request.InputStream, Encoding.UTF8))
                    Console.WriteLine("[server] promo " + Promo.Match(path).Groups[3].Value + ": " + reader.ReadToEnd());
                body = "{\"status\":\"ok\"}";
            }
            else
            {
                status = 404;
                body = "{\"error\":\"not found\"}";
            }
        }
        catch (Exception e)
        {
            status = 500;
            body = JsonSerializer.Serialize(new { error = e.Message });
        }
        Console.WriteLine("[server] " + request.HttpMethod + " " + request.Url.PathAndQuery + " -> " + status);
        var bytes = Encoding.UTF8.GetBytes(body);
        var response = context.Response;
        response.StatusCode = status;
        response.ContentType = "application/json";
        response.ContentLength64 = bytes.Length;
        try
        {
            response.OutputStream.Write(bytes, 0, bytes.Length);
            response.Close();
        }
        catch (Exception)
        {
        }
    }

    // {"<id>":{"level":n,"data":"<stage json>"}} for each asked id with a file levels/<id>.json ({"level":n,"data":{...}}).
    string Levels(string ids)
    {
        using (var stream = new MemoryStream())
        {
            using (var writer = new Utf8JsonWriter(stream, new JsonWriterOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping }))
            {
                writer.WriteStartObject();
                foreach (var raw in ids.Split(','))
                {
                    var id = raw.Trim();
                    var file = Path.Combine(dataDir, "levels", id + ".json");
                    if (!SafeId.IsMatch(id) || !File.Exists(file))
                        continue;
                    using (var doc = JsonDocument.Parse(File.ReadAllText(file)))
                    {
                        var data = doc.RootElement.GetProperty("data");
                        writer.WriteStartObject(id);
                        writer.WriteNumber("level", doc.RootElement.GetProperty("level").GetInt32());
                        writer.WriteString("data", data.ValueKind == JsonValueKind.String ? data.GetString() : JsonSerializer.Serialize(data));
                        writer.WriteEndObject();
                    }
                }
                writer.WriteEndObject();
            }
            return Encoding.UTF8.GetString(stream.ToArray());
        }
    }
}
