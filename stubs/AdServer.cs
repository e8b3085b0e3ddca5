// Stands in for the ad mediation server behind NetworkLayer, on 127.0.0.1 at a free port.
// POST .../getAdNetworks: the body is the Base64 of a raw (stored) deflate JSON request with sceneID
// and adType; the reply, gzipped and in Base64 with Content-Encoding: gzip, lists the adIDs that
// adserver.json gives that sceneID ("interstitialAndVideo", or "rewardedVideo" for adType 1 =
// REWARDED); an unknown scene gets message "no sequence"; a request it can't read gets 400.
// Any other path takes mediation stats: the body is kept in StatsBodies, the reply is {"message":"completed"}.
using System.IO.Compression;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.Json;
using System.Text.Json.Nodes;

namespace AdServerStandIn
{
    public class AdServer : IDisposable
    {
        readonly HttpListener listener = new HttpListener();
        readonly JsonNode data = JsonNode.Parse(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "adserver.json")));

        public string Url { get; }
        public readonly List<string> StatsBodies = new List<string>();

        public static AdServer Start()
        {
            return new AdServer();
        }

        AdServer()
        {
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            Url = "http://127.0.0.1:" + port + "/";
            listener.Prefixes.Add(Url);
            listener.Start();
            Task.Run(Serve);
        }

        async Task Serve()
        {
            while (true)
            {
                HttpListenerContext context;
                try { context = await listener.GetContextAsync(); }
                catch { return; }
                try
                {
                    Answer(context);
                }
                catch (Exception)
                {
                    context.Response.StatusCode = 400;
                    context.Response.Close();
                }
            }
        }

        void Answer(HttpListenerContext context)
        {
            string body = new StreamReader(context.Request.InputStream).ReadToEnd();
            string reply = "{\"message\":\"completed\"}";
            if (context.Request.Url.AbsolutePath.EndsWith("getAdNetworks"))
            {
                reply = Convert.ToBase64String(Gzip(NetworkLists(Inflate(body))));
                context.Response.AddHeader("Content-Encoding", "gzip");
            }
            else
            {
                lock (StatsBodies)
                    StatsBodies.Add(body);
            }
            byte[] bytes = Encoding.UTF8.GetBytes(reply);
            context.Response.ContentLength64 = bytes.Length;
            context.Response.OutputStream.Write(bytes);
            context.Response.Close();
        }

        string NetworkLists(string request)
        {
            using JsonDocument document = JsonDocument.Parse(request);
            string sceneID = document.RootElement.GetProperty("sceneID").ToString();
            string key = document.RootElement.GetProperty("adType").ToString() == "1" ? "rewardedVideo" : "interstitialAndVideo";
            JsonNode ids = data[sceneID]?[key];
            if (ids == null)
                return "{\"message\":\"no sequence\"}";
            JsonArray list = new JsonArray(ids.AsArray().Select(id => (JsonNode)new JsonObject { ["adID"] = id.GetValue<int>() }).ToArray());
            JsonObject answer = new JsonObject
            {
                ["message"] = "completed",
                ["sessionToken"] = Guid.NewGuid().ToString(),
                ["sequences"] = new JsonArray(new JsonObject { [key] = list })
            };
            return answer.ToJsonString();
        }

        static string Inflate(string base64)
        {
            using DeflateStream inflater = new DeflateStream(new MemoryStream(Convert.FromBase64String(base64)), CompressionMode.Decompress);
            return new StreamReader(inflater, Encoding.UTF8).ReadToEnd();
        }

        static byte[] Gzip(string text)
        {
            MemoryStream memory = new MemoryStream();
            using (GZipStream gzip = new GZipStream(memory, CompressionLevel.Optimal))
                gzip.Write(Encoding.UTF8.GetBytes(text));
            return memory.ToArray();
        }

        public void Dispose()
        {
            listener.Close();
        }
    }
}
