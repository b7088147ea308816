// Stand-in for the online leaderboard server that HighScores calls. It takes the game's requests
// as an HTTP proxy would, so the URL in the game's code stays as it is and http_proxy points the
// game here. It keeps one score a name, the higher one, and answers only two requests:
//   <any path>/add/<name>/<score>       adds a score
//   <any path>/pipe/<start>/<count>     the entries from start, highest first, "name|score" a line
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

public class LeaderboardServer
{
    readonly TcpListener listener;
    readonly Dictionary<string, int> scores = new Dictionary<string, int>();

    public int Port { get; }

    /// <summary>Listens on the loopback address; port 0 takes a free one.</summary>
    public LeaderboardServer(int port)
    {
        listener = new TcpListener(IPAddress.Loopback, port);
        listener.Start();
        Port = ((IPEndPoint)listener.LocalEndpoint).Port;
        Task.Run(Serve);
    }

    public void Stop() => listener.Stop();

    async Task Serve()
    {
        while (true)
        {
            TcpClient client;
            try
            {
                client = await listener.AcceptTcpClientAsync();
            }
            catch (Exception)
            {
                return;
            }
            _ = Task.Run(() => Handle(client));
        }
    }

    void Handle(TcpClient client)
    {
        using (client)
        {
            var stream = client.GetStream();
            var reader = new StreamReader(stream, Encoding.ASCII);
            string[] request = (reader.ReadLine() ?? "").Split(' ');
            while (!string.IsNullOrEmpty(reader.ReadLine())) { }
            string status = "200 OK", body;
            try
            {
                body = Answer(request.Length > 1 ? request[1] : "");
            }
            catch (Exception e) when (e is FormatException || e is KeyNotFoundException || e is UriFormatException)
            {
                status = "404 Not Found";
                body = "";
            }
            byte[] content = Encoding.UTF8.GetBytes(body);
            byte[] head = Encoding.ASCII.GetBytes("HTTP/1.1 " + status + "\r\nContent-Type: text/plain; charset=utf-8\r\nContent-Length: " +
                content.Length + "\r\nConnection: close\r\n\r\n");
            stream.Write(head);
            stream.Write(content);
        }
    }

    /// <summary>The proxy's request names the whole URL; only its path counts.</summary>
    string Answer(string target)
    {
        string path = target.StartsWith("/") ? target : new Uri(target).AbsolutePath;
        string[] parts = path.Split('/').Select(WebUtility.UrlDecode).ToArray();
        int n = parts.Length;
        if (n >= 3 && parts[n - 3] == "add")
        {
            string name = parts[n - 2];
            int score = int.Parse(parts[n - 1]);
            lock (scores)
            {
                if (!scores.TryGetValue(name, out int best) || score > best) scores[name] = score;
            }
            return "OK";
        }
        if (n >= 3 && parts[n - 3] == "pipe")
        {
            int start = int.Parse(parts[n - 2]), count = int.Parse(parts[n - 1]);
            lock (scores)
            {
                return string.Concat(scores.OrderByDescending(s => s.Value).Skip(start).Take(count)
                    .Select(s => s.Key + "|" + s.Value + "\n"));
            }
        }
        throw new KeyNotFoundException(path);
    }

    public static void Main(string[] args)
    {
        var server = new LeaderboardServer(args.Length > 0 ? int.Parse(args[0]) : 8099);
        Console.WriteLine("leaderboard replacement on 127.0.0.1:" + server.Port + "; start the game with http_proxy=http://127.0.0.1:" + server.Port);
        Thread.Sleep(Timeout.Infinite);
    }
}
