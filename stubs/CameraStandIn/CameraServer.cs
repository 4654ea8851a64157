// Stands in for the IP camera's LAPI web server (the device that 031 IPCDevice / WebApiFunc and 038's LAPI helpers
// talk to over HTTP). It listens on 127.0.0.1 only, asks for Basic or Digest login, answers the LAPI paths listed in
// its settings file with the {"Response":{ResponseURL, CreatedID, StatusCode, StatusString, ResponseCode, ResponseString, Data}}
// envelope, keeps every PUT/POST body and returns it from later GETs of the same path. What the camera reports on its
// own comes from the settings file: its identity (/LAPI/V1.0/System/DeviceInfo and DeviceBasicInfo), the data of other
// paths (Reports), documents served outside the envelope (Documents), and what it reports once something was sent to
// a path (AfterSent, e.g. the upgrade status after a firmware upload). The run info's RunTime is the number of seconds
// since the stand-in started.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace CameraStandIn
{
    /// <summary>
    /// The camera's settings file (JSON): port, login, device identity and the paths it answers.
    /// </summary>
    public class CameraSettings
    {
        public int Port { get; set; }
        public string UserName { get; set; }
        public string Password { get; set; }
        /// <summary>"Digest" or "Basic".</summary>
        public string AuthScheme { get; set; } = "Digest";
        public string Realm { get; set; } = "CameraStandIn";
        /// <summary>Identity reported at /LAPI/V1.0/System/DeviceInfo (SerialNumber, DeviceModel, FirmwareVersion...).</summary>
        public JObject Device { get; set; } = new JObject();
        /// <summary>LAPI paths this camera answers; "{n}" stands for a number (channel, rule id...).</summary>
        public List<string> Paths { get; set; } = new List<string>();
        /// <summary>What the camera reports (the LAPI Data) at these paths until something is put there.</summary>
        public Dictionary<string, JToken> Reports { get; set; } = new Dictionary<string, JToken>();
        /// <summary>Documents the camera serves as they are, outside the LAPI envelope (the ODM check file is XML).</summary>
        public Dictionary<string, string> Documents { get; set; } = new Dictionary<string, string>();
        /// <summary>
        /// Once something is sent (PUT/POST) to a path ("{n}" = a number), the camera reports this data at these other
        /// paths; "{FileName}" stands for the name of the file uploaded.
        /// </summary>
        public Dictionary<string, Dictionary<string, JToken>> AfterSent { get; set; } = new Dictionary<string, Dictionary<string, JToken>>();

        public static CameraSettings Load(string file)
        {
            return JsonConvert.DeserializeObject<CameraSettings>(File.ReadAllText(file));
        }
    }

    public class CameraServer : IDisposable
    {
        // The stand-in's own status codes: 0 success, otherwise a failure named by StatusString.
        public const int NotSupported = 1;
        public const int InvalidFormat = 2;

        private const string DeviceInfoPath = "/LAPI/V1.0/System/DeviceInfo";
        private const string DeviceBasicInfoPath = "/LAPI/V1.0/System/DeviceBasicInfo";
        private const string RunInfoPath = "/LAPI/V1.0/System/DeviceRunInfo";

        private readonly CameraSettings _settings;
        private readonly List<Regex> _paths;
        private readonly Dictionary<string, string> _store = new Dictionary<string, string>(StringComparer.Ordinal);
        private readonly HashSet<string> _nonces = new HashSet<string>();
        private readonly object _lock = new object();
        private HttpListener _listener;
        private Thread _thread;
        private int _createdId;
        private DateTime _started = DateTime.UtcNow;

        public CameraServer(CameraSettings settings)
        {
            _settings = settings;
            _paths = settings.Paths.Select(PathPattern).ToList();
            _store[DeviceInfoPath] = _store[DeviceBasicInfoPath] = settings.Device.ToString(Formatting.None);
            foreach (var report in settings.Reports)
                _store[report.Key] = report.Value.ToString(Formatting.None);
        }

        private static Regex PathPattern(string path)
        {
            return new Regex("^" + Regex.Escape(path).Replace(@"\{n}", "[0-9]+") + "$");
        }

        public int Port { get { return _settings.Port; } }

        /// <summary>"127.0.0.1:port", the form the code puts into its URLs.</summary>
        public string Address { get { return "127.0.0.1:" + _settings.Port; } }

        public void Start()
        {
            _listener = new HttpListener();
            _listener.Prefixes.Add("http://127.0.0.1:" + _settings.Port + "/");
            _listener.Start();
            _started = DateTime.UtcNow;
            _thread = new Thread(Serve) { IsBackground = true, Name = "CameraStandIn" };
            _thread.Start();
        }

        public void Dispose()
        {
            if (_listener == null) return;
            try { _listener.Stop(); _listener.Close(); } catch (ObjectDisposedException) { }
            _listener = null;
        }

        private void Serve()
        {
            var listener = _listener;
            while (listener != null && listener.IsListening)
            {
                HttpListenerContext context;
                try { context = listener.GetContext(); }
                catch (Exception) { return; }
                ThreadPool.QueueUserWorkItem(_ => Handle(context));
            }
        }

        private void Handle(HttpListenerContext context)
        {
            try
            {
                if (!Authorised(context.Request))
                {
                    Challenge(context.Response);
                    return;
                }
                string body;
                using (var reader = new StreamReader(context.Request.InputStream, Encoding.UTF8))
                    body = reader.ReadToEnd();
                Answer(context, body);
            }
            catch (Exception ex)
            {
                Console.Error.WriteLine("CameraStandIn: " + ex.Message);
                try { context.Response.StatusCode = 500; } catch (Exception) { }
            }
            finally
            {
                try { context.Response.Close(); } catch (Exception) { }
            }
        }

        private void Answer(HttpListenerContext context, string body)
        {
            string path = context.Request.Url.AbsolutePath;
            string method = context.Request.HttpMethod.ToUpperInvariant();
            if (!_paths.Any(r => r.IsMatch(path)))
            {
                Reply(context.Response, path, NotSupported, "Not Supported", null, 0);
                return;
            }
            if (method == "GET" && path.EndsWith("/Snapshot", StringComparison.Ordinal))
            {
                Send(context.Response, "image/bmp", Picture());
                return;
            }
            string document;
            if (method == "GET" && _settings.Documents.TryGetValue(path, out document))
            {
                Send(context.Response, "text/xml; charset=utf-8", Encoding.UTF8.GetBytes(document));
                return;
            }
            if (method == "GET")
            {
                string stored;
                lock (_lock) _store.TryGetValue(path, out stored);
                JToken report = stored == null ? null : JToken.Parse(stored);
                if (path == RunInfoPath)
                {
                    var info = report as JObject ?? new JObject();
                    info["RunTime"] = (long)(DateTime.UtcNow - _started).TotalSeconds;
                    report = info;
                }
                Reply(context.Response, path, 0, "Succeed", report, 0);
                return;
            }
            // PUT and POST: a JSON body is kept as the resource's data; a multipart upload is kept as text.
            JToken data = null;
            bool multipart = (context.Request.ContentType ?? "").StartsWith("multipart/", StringComparison.OrdinalIgnoreCase);
            if (!multipart && body.Trim().Length > 0)
            {
                try { data = JToken.Parse(body); }
                catch (JsonReaderException)
                {
                    Reply(context.Response, path, InvalidFormat, "Invalid Format", null, 0);
                    return;
                }
            }
            int createdId = 0;
            lock (_lock)
            {
                _store[path] = data != null ? data.ToString(Formatting.None) : JsonConvert.ToString(body);
                if (method == "POST") createdId = ++_createdId;
                // What the camera reports once this was sent, with the uploaded file's name where the settings ask for it.
                Match file = Regex.Match(body, "filename=\"([^\"]*)\"");
                string fileName = JsonConvert.ToString(file.Success ? file.Groups[1].Value : string.Empty).Trim('"');
                foreach (var after in _settings.AfterSent.Where(a => PathPattern(a.Key).IsMatch(path)))
                    foreach (var report in after.Value)
                        _store[report.Key] = report.Value.ToString(Formatting.None).Replace("{FileName}", fileName);
            }
            Reply(context.Response, path, 0, "Succeed", null, createdId);
        }

        private static void Reply(HttpListenerResponse response, string path, int code, string text, JToken data, int createdId)
        {
            var envelope = new JObject
            {
                ["Response"] = new JObject
                {
                    ["ResponseURL"] = path,
                    ["CreatedID"] = createdId,
                    ["StatusCode"] = code,
                    ["StatusString"] = text,
                    // The same outcome under the names 038's IPCLapiHelper reads.
                    ["ResponseCode"] = code,
                    ["ResponseString"] = text,
                    ["Data"] = data ?? JValue.CreateNull()
                }
            };
            Send(response, "application/json; charset=utf-8", Encoding.UTF8.GetBytes(envelope.ToString(Formatting.None)));
        }

        private static void Send(HttpListenerResponse response, string contentType, byte[] bytes)
        {
            response.ContentType = contentType;
            response.ContentLength64 = bytes.Length;
            response.OutputStream.Write(bytes, 0, bytes.Length);
        }

        /// <summary>A blank 8x8 grey 24-bit bitmap, the stand-in's snapshot.</summary>
        private static byte[] Picture()
        {
            const int size = 8, rowBytes = size * 3, pixels = rowBytes * size;
            var ms = new MemoryStream();
            var w = new BinaryWriter(ms);
            w.Write((byte)'B'); w.Write((byte)'M'); w.Write(54 + pixels); w.Write(0); w.Write(54);
            w.Write(40); w.Write(size); w.Write(size); w.Write((short)1); w.Write((short)24);
            w.Write(0); w.Write(pixels); w.Write(2835); w.Write(2835); w.Write(0); w.Write(0);
            for (int i = 0; i < pixels; i++) w.Write((byte)0x80);
            w.Flush();
            return ms.ToArray();
        }

        #region login

        private bool Digest { get { return string.Equals(_settings.AuthScheme, "Digest", StringComparison.OrdinalIgnoreCase); } }

        private void Challenge(HttpListenerResponse response)
        {
            if (Digest)
            {
                string nonce = Guid.NewGuid().ToString("N");
                lock (_lock) _nonces.Add(nonce);
                response.AddHeader("WWW-Authenticate", string.Format("Digest realm=\"{0}\", qop=\"auth\", nonce=\"{1}\", algorithm=MD5", _settings.Realm, nonce));
            }
            else
            {
                response.AddHeader("WWW-Authenticate", string.Format("Basic realm=\"{0}\"", _settings.Realm));
            }
            response.StatusCode = 401;
        }

        private bool Authorised(HttpListenerRequest request)
        {
            string header = request.Headers["Authorization"];
            if (string.IsNullOrEmpty(header)) return false;
            if (!Digest)
            {
                if (!header.StartsWith("Basic ", StringComparison.OrdinalIgnoreCase)) return false;
                string pair;
                try { pair = Encoding.UTF8.GetString(Convert.FromBase64String(header.Substring(6).Trim())); }
                catch (FormatException) { return false; }
                return pair == _settings.UserName + ":" + _settings.Password;
            }
            if (!header.StartsWith("Digest ", StringComparison.OrdinalIgnoreCase)) return false;
            var fields = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            foreach (Match m in Regex.Matches(header.Substring(7), "([A-Za-z]+)=(?:\"([^\"]*)\"|([^,\\s]*))"))
                fields[m.Groups[1].Value] = m.Groups[2].Success ? m.Groups[2].Value : m.Groups[3].Value;
            string user, nonce, uri, response;
            if (!fields.TryGetValue("username", out user) || !fields.TryGetValue("nonce", out nonce)
                || !fields.TryGetValue("uri", out uri) || !fields.TryGetValue("response", out response))
                return false;
            lock (_lock)
                if (!_nonces.Contains(nonce)) return false;
            if (user != _settings.UserName) return false;
            string ha1 = Md5(user + ":" + _settings.Realm + ":" + _settings.Password);
            string ha2 = Md5(request.HttpMethod + ":" + uri);
            string qop, nc, cnonce;
            string expected = fields.TryGetValue("qop", out qop) && fields.TryGetValue("nc", out nc) && fields.TryGetValue("cnonce", out cnonce)
                ? Md5(ha1 + ":" + nonce + ":" + nc + ":" + cnonce + ":" + qop + ":" + ha2)
                : Md5(ha1 + ":" + nonce + ":" + ha2);
            return string.Equals(expected, response, StringComparison.OrdinalIgnoreCase);
        }

        private static string Md5(string text)
        {
            using (var md5 = MD5.Create())
                return string.Concat(md5.ComputeHash(Encoding.UTF8.GetBytes(text)).Select(b => b.ToString("x2")));
        }

        #endregion
    }
}
