// Stand-in for the game's cloud-config server: HTTP on 127.0.0.1, reached through HTTP_PROXY, answers the config path with {"code":200,"data":<cloud-config.json>}.
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace UnityEngine
{
    public static class CloudServer
    {
        public const string ConfigPath = "/api/tapontime/parameters";

        /// <summary>Test hook: the body served for the config path; null serves {"code":200,"data":...} with the data file.</summary>
        public static volatile string Body;

        static readonly object gate = new object();
        static TcpListener listener;
        static int port;

        /// <summary>The JSON data file beside the stand-ins' assembly.</summary>
        public static string DataFile
        {
            get { return Path.Combine(Path.GetDirectoryName(typeof(CloudServer).Assembly.Location), "CloudServer", "cloud-config.json"); }
        }

        /// <summary>Starts the server once (after Stop, again on the same port) and returns its proxy URL, for HTTP_PROXY.</summary>
        public static string Start()
        {
            lock (gate)
            {
                if (listener == null)
                {
                    listener = new TcpListener(IPAddress.Loopback, port);
                    listener.Start();
                    port = ((IPEndPoint)listener.LocalEndpoint).Port;
                    Thread thread = new Thread(Accept) { IsBackground = true, Name = "CloudServer" };
                    thread.Start(listener);
                }
                return "http://127.0.0.1:" + port;
            }
        }

        /// <summary>Stops listening: requests then fail as with no server.</summary>
        public static void Stop()
        {
            lock (gate)
            {
                if (listener != null) listener.Stop();
                listener = null;
            }
        }

        static void Accept(object state)
        {
            TcpListener own = (TcpListener)state;
            try
            {
                while (true)
                {
                    TcpClient client = own.AcceptTcpClient();
                    ThreadPool.QueueUserWorkItem(_ => Answer(client));
                }
            }
            catch (SocketException) { }
            catch (ObjectDisposedException) { }
        }

        // One request per connection: reads the head, answers, closes.
        static void Answer(TcpClient client)
        {
            using (client)
            {
                try
                {
                    client.ReceiveTimeout = 5000;
                    NetworkStream stream = client.GetStream();
                    StringBuilder head = new StringBuilder();
                    byte[] buffer = new byte[4096];
                    while (head.Length < 65536 && head.ToString().IndexOf("\r\n\r\n", StringComparison.Ordinal) < 0)
                    {
                        int n = stream.Read(buffer, 0, buffer.Length);
                        if (n <= 0) return;
                        head.Append(Encoding.ASCII.GetString(buffer, 0, n));
                    }
                    // "GET http://host/path HTTP/1.1" through a proxy, "GET /path HTTP/1.1" when asked directly.
                    string[] line = head.ToString().Split("\r\n")[0].Split(' ');
                    string target = line.Length > 1 ? line[1] : string.Empty;
                    Uri uri;
                    string path = Uri.TryCreate(target, UriKind.Absolute, out uri) ? uri.AbsolutePath : target.Split('?')[0];
                    bool found = line[0] == "GET" && path == ConfigPath;
                    string body = !found ? "{\"code\":404}" : Body ?? "{\"code\":200,\"data\":" + File.ReadAllText(DataFile).Trim() + "}";
                    byte[] content = Encoding.UTF8.GetBytes(body);
                    string status = found ? "200 OK" : "404 Not Found";
                    byte[] header = Encoding.ASCII.GetBytes("HTTP/1.1 " + status + "\r\nContent-Type: application/json; charset=utf-8\r\nContent-Length: "
                        + content.Length + "\r\nConnection: close\r\n\r\n");
                    stream.Write(header, 0, header.Length);
                    stream.Write(content, 0, content.Length);
                }
                catch (IOException) { }
            }
        }
    }
}
