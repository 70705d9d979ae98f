// Stand-in for the Playground web service: sign-in, replays of an app, presigned form uploads of their traces and the traces served back, on 127.0.0.1.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;
using System.Threading.Tasks;

namespace Playground
{
    public sealed class PlaygroundServer : IDisposable
    {
        public sealed class StoredReplay
        {
            public long Id;
            public string PackageId, Name, Owner, TraceKey;
        }

        private readonly HttpListener m_Listener = new HttpListener();
        private readonly string m_Email, m_Password;
        private readonly byte[] m_Secret = RandomNumberGenerator.GetBytes(32);
        private readonly Dictionary<string, string> m_Tokens = new Dictionary<string, string>();
        private readonly List<StoredReplay> m_Replays = new List<StoredReplay>();
        private readonly Dictionary<string, byte[]> m_Objects = new Dictionary<string, byte[]>();
        private readonly object m_Lock = new object();

        /// <summary>Starts on a free port of 127.0.0.1, accepting one user.</summary>
        public PlaygroundServer(string email, string password)
        {
            m_Email = email;
            m_Password = password;
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            BaseUrl = $"http://127.0.0.1:{port}";
            m_Listener.Prefixes.Add(BaseUrl + "/");
            m_Listener.Start();
            Task.Run(Serve);
        }

        public string BaseUrl { get; }

        public IReadOnlyList<StoredReplay> Replays { get { lock (m_Lock) return m_Replays.ToList(); } }

        public byte[] GetObject(string key) { lock (m_Lock) return m_Objects.TryGetValue(key, out byte[] data) ? data : null; }

        public void Dispose() => m_Listener.Close();

        private async Task Serve()
        {
            while (m_Listener.IsListening)
            {
                HttpListenerContext context;
                try { context = await m_Listener.GetContextAsync(); }
                catch (Exception) { return; }
                _ = Task.Run(() => Handle(context));
            }
        }

        private void Handle(HttpListenerContext context)
        {
            HttpListenerRequest request = context.Request;
            int status;
            string body, contentType = "application/json";
            try
            {
                byte[] input;
                using (var buffer = new MemoryStream())
                {
                    request.InputStream.CopyTo(buffer);
                    input = buffer.ToArray();
                }
                string path = request.Url.AbsolutePath;
                lock (m_Lock) (status, body) = Route(request.HttpMethod, path, request.Headers["Authorization"], request.ContentType, input);
                if (path.StartsWith("/uploads") && status == 201) contentType = "application/xml";
                else if (path.StartsWith("/traces/") && status == 200) contentType = "application/json";
            }
            catch (Exception ex) when (ex is JsonException || ex is KeyNotFoundException || ex is InvalidOperationException || ex is FormatException)
            {
                (status, body) = (400, Error("Malformed request: " + ex.Message));
            }
            byte[] output = Encoding.UTF8.GetBytes(body ?? "");
            context.Response.StatusCode = status;
            context.Response.ContentType = contentType;
            context.Response.ContentLength64 = output.Length;
            context.Response.OutputStream.Write(output, 0, output.Length);
            context.Response.Close();
        }

        private (int, string) Route(string method, string path, string authorization, string contentType, byte[] input)
        {
            if (method == "POST" && path == "/users/sign_in") return SignIn(input);
            if (method == "POST" && path == "/uploads") return Upload(contentType, input);
            if (method == "GET" && path.StartsWith("/traces/"))
                return m_Objects.TryGetValue(path.Substring(1), out byte[] trace) ? (200, Encoding.UTF8.GetString(trace)) : (404, Error("No such trace."));

            string user = authorization != null && authorization.StartsWith("Bearer ") && m_Tokens.TryGetValue(authorization.Substring(7), out string owner) ? owner : null;
            if (user == null) return (401, Error("You need to sign in before continuing."));
            if (method == "POST" && path == "/replays") return Create(user, input);
            if (method == "POST" && path == "/replays/object") return Presign(user, input);
            if (method == "GET" && path.StartsWith("/replays/")) return List(Uri.UnescapeDataString(path.Substring("/replays/".Length)));
            return (404, Error("No route for " + method + " " + path));
        }

        private (int, string) SignIn(byte[] input)
        {
            JsonElement user = JsonDocument.Parse(input).RootElement.GetProperty("user");
            if (user.GetProperty("email").GetString() != m_Email || user.GetProperty("password").GetString() != m_Password)
                return (401, Error("Invalid email or password."));
            string token = Convert.ToHexString(RandomNumberGenerator.GetBytes(16));
            m_Tokens[token] = m_Email;
            return (200, JsonSerializer.Serialize(new Dictionary<string, string> { ["token"] = token }));
        }

        private (int, string) Create(string user, byte[] input)
        {
            JsonElement app = JsonDocument.Parse(input).RootElement.GetProperty("app");
            var replay = new StoredReplay
            {
                Id = m_Replays.Count + 1, Owner = user,
                PackageId = app.GetProperty("package_id").GetString(), Name = app.GetProperty("name").GetString()
            };
            if (string.IsNullOrEmpty(replay.PackageId)) return (422, Error("package_id can't be blank"));
            m_Replays.Add(replay);
            return (201, JsonSerializer.Serialize(new Dictionary<string, string> { ["id"] = replay.Id.ToString() }));
        }

        /// <summary>The trace goes to the latest replay of this user with the trace's name; the form fields are signed for its key.</summary>
        private (int, string) Presign(string user, byte[] input)
        {
            string name = JsonDocument.Parse(input).RootElement.GetProperty("name").GetString();
            StoredReplay replay = m_Replays.LastOrDefault(r => r.Owner == user && r.Name == name);
            if (replay == null) return (404, Error("No replay named " + name));
            string key = $"traces/{replay.Id}.json";
            var fields = new[]
            {
                new Dictionary<string, string> { ["key"] = "key", ["value"] = key },
                new Dictionary<string, string> { ["key"] = "signature", ["value"] = Sign(key) },
            };
            return (200, JsonSerializer.Serialize(new Dictionary<string, object> { ["url"] = BaseUrl + "/uploads", ["fields"] = fields }));
        }

        private (int, string) Upload(string contentType, byte[] input)
        {
            Dictionary<string, byte[]> form = ParseMultipart(contentType, input);
            string Field(string name) => form.TryGetValue(name, out byte[] v) ? Encoding.UTF8.GetString(v) : null;
            string key = Field("key");
            if (key == null || Field("signature") != Sign(key) || !form.ContainsKey("file")) return (403, Error("The request signature does not match."));
            m_Objects[key] = form["file"];
            StoredReplay replay = m_Replays.FirstOrDefault(r => $"traces/{r.Id}.json" == key);
            if (replay != null) replay.TraceKey = key;
            return int.TryParse(Field("success_action_status"), out int status) && (status == 200 || status == 201)
                ? (status, $"<PostResponse><Location>{BaseUrl}/{key}</Location><Key>{key}</Key></PostResponse>")
                : (204, "");
        }

        private (int, string) List(string packageId)
        {
            var replays = m_Replays.Where(r => r.PackageId == packageId).Select(r =>
            {
                var item = new Dictionary<string, object> { ["id"] = r.Id, ["name"] = r.Name };
                if (r.TraceKey != null)
                {
                    item["trace_url"] = BaseUrl + "/" + r.TraceKey;
                    item["trace"] = new Dictionary<string, string> { ["url"] = BaseUrl + "/" + r.TraceKey };
                }
                return item;
            });
            return (200, JsonSerializer.Serialize(new Dictionary<string, object> { ["replays"] = replays.ToArray() }));
        }

        private string Sign(string key)
        {
            using var hmac = new HMACSHA256(m_Secret);
            return Convert.ToHexString(hmac.ComputeHash(Encoding.UTF8.GetBytes(key)));
        }

        private static string Error(string message) => JsonSerializer.Serialize(new Dictionary<string, string> { ["error"] = message });

        /// <summary>multipart/form-data parts by name; the bytes are kept as sent.</summary>
        private static Dictionary<string, byte[]> ParseMultipart(string contentType, byte[] input)
        {
            var parts = new Dictionary<string, byte[]>();
            string boundary = contentType?.Split(';').Select(p => p.Trim()).FirstOrDefault(p => p.StartsWith("boundary="))?.Substring(9).Trim('"');
            if (boundary == null) return parts;
            string text = Encoding.Latin1.GetString(input);
            foreach (string part in text.Split("--" + boundary).Skip(1))
            {
                int split = part.IndexOf("\r\n\r\n", StringComparison.Ordinal);
                if (split < 0) continue;
                string headers = part.Substring(0, split);
                int at = headers.IndexOf("name=", StringComparison.Ordinal);
                if (at < 0) continue;
                string name = headers.Substring(at + 5).Split(';', '\r')[0].Trim().Trim('"');
                string content = part.Substring(split + 4);
                if (content.EndsWith("\r\n")) content = content.Substring(0, content.Length - 2);
                parts[name] = Encoding.Latin1.GetBytes(content);
            }
            return parts;
        }
    }
}
