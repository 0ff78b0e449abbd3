// Stand-in for the map server that Setup City (FormGPSMapsDownload) asks for its city list and
// packages; the real server cannot be had. It listens on 127.0.0.1 and the program reaches it
// through the http_proxy setting, with its URLs unchanged: a request for any host is answered
// from one folder of files, by the last segment of the path (gps.php is the city list, the
// rest are packages). Usage: MapServer.exe <folder> [port], default port 8642.
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace MapServer
{
    public class Server
    {
        private readonly string _Folder;
        private readonly TcpListener _Listener;

        public Server(string folder, int port)
        {
            _Folder = folder;
            _Listener = new TcpListener(IPAddress.Loopback, port);
        }

        public int Port { get { return ((IPEndPoint)_Listener.LocalEndpoint).Port; } }

        /// <summary>Starts answering on a background thread.</summary>
        public void Start()
        {
            _Listener.Start();
            Thread thread = new Thread(() =>
            {
                try { while (true) Answer(_Listener.AcceptTcpClient()); }
                catch (SocketException) { }  // stopped
            });
            thread.IsBackground = true;
            thread.Start();
        }

        public void Stop() { _Listener.Stop(); }

        private void Answer(TcpClient client)
        {
            using (client)
            {
                NetworkStream stream = client.GetStream();
                StreamReader reader = new StreamReader(stream, Encoding.ASCII);
                string request = reader.ReadLine() ?? "";
                while (!string.IsNullOrEmpty(reader.ReadLine())) { }
                string[] parts = request.Split(' ');
                string path = parts.Length > 1 ? parts[1] : "/";
                if (path.StartsWith("http://")) path = new Uri(path).AbsolutePath;
                string file = Path.Combine(_Folder, Path.GetFileName(Uri.UnescapeDataString(path)));
                byte[] body = File.Exists(file) ? File.ReadAllBytes(file) : Encoding.ASCII.GetBytes("not found");
                string status = File.Exists(file) ? "200 OK" : "404 Not Found";
                Console.WriteLine("{0} -> {1}", request, status);
                byte[] head = Encoding.ASCII.GetBytes("HTTP/1.0 " + status + "\r\nContent-Type: application/octet-stream\r\nContent-Length: "
                    + body.Length + "\r\nConnection: close\r\n\r\n");
                stream.Write(head, 0, head.Length);
                stream.Write(body, 0, body.Length);
            }
        }

        public static void Main(string[] args)
        {
            string folder = args[0];
            Server server = new Server(folder, args.Length > 1 ? int.Parse(args[1]) : 8642);
            server.Start();
            Console.WriteLine("Map server stand-in on http://127.0.0.1:{0}/ serving {1}", server.Port, folder);
            Thread.Sleep(Timeout.Infinite);
        }
    }
}
