// Stand-in of the game's score service (scores.example), there so the game runs here: a small
// HTTP service on this machine, reached as the game's HTTP proxy. It keeps each submitted entry
// with the Unix time it came in, in a file, and answers "get" with every entry, best score first.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace ScoreService
{
    public static class ScoreService
    {
        /// <summary>
        /// ScoreService [port [file]]: serves on 127.0.0.1 until stopped.
        /// </summary>
        public static void Main(string[] args)
        {
            int port = args.Length > 0 ? int.Parse(args[0]) : 8642;
            string file = args.Length > 1 ? args[1] : "scores.txt";
            TcpListener listener = Start(port, file);
            Console.WriteLine("score service on http://" + listener.LocalEndpoint + "/, keeping " + Path.GetFullPath(file));
            Thread.Sleep(Timeout.Infinite);
        }

        /// <summary>
        /// Starts serving on 127.0.0.1 (port 0 takes a free one) in the background.
        /// </summary>
        public static TcpListener Start(int port, string file)
        {
            TcpListener listener = new TcpListener(IPAddress.Loopback, port);
            listener.Start();
            new Thread(() =>
            {
                while (true)
                {
                    using (TcpClient client = listener.AcceptTcpClient())
                    {
                        try
                        {
                            Serve(client.GetStream(), file);
                        }
                        catch (Exception e)
                        {
                            Console.Error.WriteLine("score service: " + e.Message);
                        }
                    }
                }
            }) { IsBackground = true }.Start();
            return listener;
        }

        private static void Serve(NetworkStream stream, string file)
        {
            StreamReader reader = new StreamReader(stream, Encoding.UTF8);
            string line = reader.ReadLine();
            if (line == null) return;
            string[] request = line.Split(' ');
            int length = 0;
            for (line = reader.ReadLine(); !string.IsNullOrEmpty(line); line = reader.ReadLine())
            {
                string[] header = line.Split(':', 2);
                if (header[0].Equals("Content-Length", StringComparison.OrdinalIgnoreCase)) length = int.Parse(header[1]);
                if (header[0].Equals("Expect", StringComparison.OrdinalIgnoreCase)) Write(stream, "HTTP/1.1 100 Continue\r\n\r\n");
            }
            char[] body = new char[length];
            for (int read = 0; read < length; ) read += reader.Read(body, read, length - read);
            Dictionary<string, string> form = new string(body).Split('&').Select(f => f.Split('=', 2))
                .GroupBy(f => WebUtility.UrlDecode(f[0])).ToDictionary(g => g.Key, g => WebUtility.UrlDecode(g.First().ElementAtOrDefault(1) ?? ""));

            string path = new Uri(new Uri("http://scores.example/"), request[1]).AbsolutePath;
            string reply;
            if (path == "/getscores.php" && form.GetValueOrDefault("action") == "get")
            {
                // The game splits the reply at '&' and '=', so a name's own are escaped.
                reply = string.Concat(Entries(file).OrderByDescending(e => long.Parse(e[1]))
                    .Select(e => "name=" + e[0].Replace("&", "%26").Replace("=", "%3D") + "&score=" + e[1] + "&time=" + e[2] + "&"));
            }
            else if (path == "/submit" && form.ContainsKey("score") && form.ContainsKey("name"))
            {
                File.AppendAllText(file, form["name"] + "\t" + long.Parse(form["score"]) + "\t" + DateTimeOffset.UtcNow.ToUnixTimeSeconds() + "\n");
                reply = "ok";
            }
            else
            {
                Write(stream, "HTTP/1.1 404 Not Found\r\nContent-Length: 0\r\nConnection: close\r\n\r\n");
                return;
            }
            byte[] bytes = Encoding.UTF8.GetBytes(reply);
            Write(stream, "HTTP/1.1 200 OK\r\nContent-Type: text/plain; charset=utf-8\r\nContent-Length: " + bytes.Length + "\r\nConnection: close\r\n\r\n");
            stream.Write(bytes);
        }

        /// <summary>
        /// The kept entries, a line each: name, score and time, tab-separated.
        /// </summary>
        private static IEnumerable<string[]> Entries(string file)
        {
            return File.Exists(file) ? File.ReadAllLines(file).Where(l => l.Length > 0).Select(l => l.Split('\t')) : new string[0][];
        }

        private static void Write(NetworkStream stream, string text)
        {
            stream.Write(Encoding.ASCII.GetBytes(text));
        }
    }
}
