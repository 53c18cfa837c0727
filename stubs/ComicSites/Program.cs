// Stand-in for the comic sites and the comic server, which can't be reached from here. One HTTP
// server that the code reaches through its own proxy setting, NetworkConfig.SetProxy("127.0.0.1",
// port, "", ""). It serves each site's pages from sites/<host>/ and computes the comic server's
// answers (list1_6.php, log1_5.php) and the picture addresses of Dm5's ajax handler.
// Usage: ComicSites.exe <port> [sites folder]
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;

namespace ComicSites
{
    public class Program
    {
        public static void Main(string[] args)
        {
            string root = args.Length > 1 ? args[1] : Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "sites");
            new ComicSitesServer(int.Parse(args[0]), root).Start();
            Console.WriteLine("Comic sites stand-in on port {0}, serving {1}", args[0], root);
            System.Threading.Thread.Sleep(System.Threading.Timeout.Infinite);
        }
    }

    public class ComicSitesServer
    {
        public const string ServerHost = "comic-server.example";
        public const int ListPageSize = 3;

        private readonly HttpListener _listener = new HttpListener();
        private readonly string _root;
        private readonly Random _random = new Random();

        /// <summary>
        /// Each value posted to log1_5.php, as sent.
        /// </summary>
        public readonly List<string> Logs = new List<string>();

        public int Port { get; private set; }

        public ComicSitesServer(int port, string root)
        {
            Port = port;
            _root = root;
            _listener.Prefixes.Add(string.Format("http://*:{0}/", port));
        }

        /// <summary>
        /// Starts a server for the given folder on a port that is free on this machine.
        /// </summary>
        public static ComicSitesServer StartOnFreePort(string root)
        {
            var probe = new System.Net.Sockets.TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            var server = new ComicSitesServer(port, root);
            server.Start();
            return server;
        }

        public void Start()
        {
            _listener.Start();
            new System.Threading.Thread(() =>
            {
                while (_listener.IsListening)
                {
                    try
                    {
                        var context = _listener.GetContext();
                        System.Threading.ThreadPool.QueueUserWorkItem(o => OnRequest(context));
                    }
                    catch (Exception) { }
                }
            }) { IsBackground = true }.Start();
        }

        public void Stop()
        {
            _listener.Close();
        }

        private void OnRequest(HttpListenerContext context)
        {
            try
            {
                byte[] answer = Answer(context.Request);
                if (answer == null) context.Response.StatusCode = 404;
                else context.Response.OutputStream.Write(answer, 0, answer.Length);
                context.Response.Close();
            }
            catch (Exception e)
            {
                Console.Error.WriteLine("{0}: {1}", context.Request.Url, e.Message);
                context.Response.Abort();
            }
        }

        private byte[] Answer(HttpListenerRequest request)
        {
            Uri url = request.Url;
            var form = ReadForm(request);
            if (url.Host == ServerHost && url.AbsolutePath == "/list1_6.php")
            {
                var lines = File.ReadAllLines(Path.Combine(_root, ServerHost, "list.txt"));
                int page = int.Parse(form["p"]);
                return Encoding.UTF8.GetBytes(string.Join("\n", lines.Skip(page * ListPageSize).Take(ListPageSize)));
            }
            if (url.Host == ServerHost && url.AbsolutePath == "/log1_5.php")
            {
                lock (Logs) Logs.Add(form["v"]);
                return new byte[0];
            }
            if (url.Host == "www.dm5.com" && url.AbsolutePath.StartsWith("/ajax/"))
            {
                return Encoding.UTF8.GetBytes(AnswerDm5(url.Query, form));
            }

            string path = url.AbsolutePath.EndsWith("/") ? url.AbsolutePath + "index.html" : url.AbsolutePath;
            string file = Path.Combine(_root, url.Host, Uri.UnescapeDataString(path).TrimStart('/') + url.Query.Replace('?', '@'));
            return File.Exists(file) ? File.ReadAllBytes(file) : null;
        }

        /// <summary>
        /// ImageDes gives an episode's pictures as tokens followed by a key; UnImageDes and
        /// UnImageDesTwo turn tokens back into addresses. A token is the address's UTF-8 bytes
        /// xor-ed with the key's, in Base64.
        /// </summary>
        private string AnswerDm5(string query, Dictionary<string, string> form)
        {
            if (query.Contains("_method=ImageDes&"))
            {
                string key = _random.Next(1000, 9999).ToString();
                var line = File.ReadAllLines(Path.Combine(_root, "www.dm5.com", "pictures.txt"))
                    .Select(o => o.Split(' ')).First(o => o[0] == form["strid"]);
                var tokens = line.Skip(1).Select(o => Convert.ToBase64String(Xor(Encoding.UTF8.GetBytes(o), key)));
                return "['" + string.Join("','", tokens) + "','" + key + "']";
            }
            if (query.Contains("_method=UnImageDes&"))
            {
                return "'" + Decode(form["date"], form["key"]) + "'";
            }
            return "['" + Decode(form["date1"], form["key"]) + "','" + Decode(form["date2"], form["key"]) + "']";
        }

        private static string Decode(string token, string key)
        {
            return Encoding.UTF8.GetString(Xor(Convert.FromBase64String(token), key));
        }

        private static byte[] Xor(byte[] data, string key)
        {
            return data.Select((b, i) => (byte)(b ^ key[i % key.Length])).ToArray();
        }

        private static Dictionary<string, string> ReadForm(HttpListenerRequest request)
        {
            var form = new Dictionary<string, string>();
            if (!request.HasEntityBody) return form;
            string body = new StreamReader(request.InputStream, Encoding.UTF8).ReadToEnd();
            foreach (var pair in body.Split('&').Where(o => o.Length > 0))
            {
                int i = pair.IndexOf('=');
                form[WebUtility.UrlDecode(i < 0 ? pair : pair.Substring(0, i))] = i < 0 ? "" : WebUtility.UrlDecode(pair.Substring(i + 1));
            }
            return form;
        }
    }
}
