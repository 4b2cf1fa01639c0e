// Stands in for dreamlo's leaderboard HTTP service (dreamlo.com/lb/...): one board, in memory, on 127.0.0.1.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Net;
using System.Text.Encodings.Web;
using System.Text.Json;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Logging;

public static class DreamloServer
{
    static readonly JsonSerializerOptions Json = new JsonSerializerOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };

    sealed class Entry
    {
        public string Name, Text, Date;
        public int Score, Seconds;
        public long Order;
    }

    // Starts the server on http://127.0.0.1:port (0 = any free port; read app.Urls) with an empty board; returns once listening.
    // The game only calls through a proxy (http_proxy), so targets come absolute (GET http://dreamlo.com/lb/...); Kestrel routes
    // those by path, and route values come URL-decoded (%20 -> space). Every key (private or public code) names the same board.
    public static WebApplication Start(int port)
    {
        WebApplicationBuilder builder = WebApplication.CreateSlimBuilder();
        builder.Logging.SetMinimumLevel(LogLevel.Warning);
        builder.WebHost.ConfigureKestrel(o => o.Listen(IPAddress.Loopback, port));
        WebApplication app = builder.Build();

        object gate = new object();
        Dictionary<string, Entry> board = new Dictionary<string, Entry>(StringComparer.Ordinal);
        long added = 0;
        Func<List<Entry>> ranked = () => board.Values.OrderByDescending(e => e.Score).ThenBy(e => e.Seconds).ThenBy(e => e.Order).ToList();

        app.MapGet("/lb/{key}/add/{name}/{score}/{seconds?}/{text?}", (string name, string score, string seconds, string text) =>
        {
            int s, sec = 0;
            if (!int.TryParse(score, NumberStyles.Integer, CultureInfo.InvariantCulture, out s)
                || (!string.IsNullOrEmpty(seconds) && !int.TryParse(seconds, NumberStyles.Integer, CultureInfo.InvariantCulture, out sec)))
                return Results.Text("ERROR: score and seconds must be whole numbers", "text/plain", null, 400);
            lock (gate)
            {
                Entry old;
                if (!board.TryGetValue(name, out old) || s > old.Score)
                    board[name] = new Entry
                    {
                        Name = name, Score = s, Seconds = sec, Text = text ?? string.Empty, Order = ++added,
                        Date = DateTime.UtcNow.ToString("M/d/yyyy h:mm:ss tt", CultureInfo.InvariantCulture),
                    };
            }
            return Results.Text("OK", "text/plain");
        });

        app.MapGet("/lb/{key}/pipe-get/{name}", (string name) =>
        {
            lock (gate)
            {
                List<Entry> list = ranked();
                int i = list.FindIndex(e => e.Name == name);
                if (i < 0) return Results.Text(string.Empty, "text/plain");
                Entry e = list[i];
                return Results.Text(string.Join("|", e.Name, e.Score, e.Seconds, e.Text, e.Date, i), "text/plain");
            }
        });

        app.MapGet("/lb/{key}/json", () =>
        {
            object leaderboard;
            lock (gate)
            {
                List<Entry> list = ranked();
                // Like dreamlo, an empty board is "leaderboard":null; "entry" is always a list here (dreamlo gives a lone entry as an object).
                leaderboard = list.Count == 0 ? null : new
                {
                    entry = list.Select(e => new Dictionary<string, string>
                    {
                        ["name"] = e.Name, ["score"] = e.Score.ToString(CultureInfo.InvariantCulture),
                        ["seconds"] = e.Seconds.ToString(CultureInfo.InvariantCulture), ["text"] = e.Text, ["date"] = e.Date,
                    }).ToList(),
                };
            }
            return Results.Text(JsonSerializer.Serialize(new { dreamlo = new { leaderboard } }, Json), "application/json");
        });

        app.StartAsync().GetAwaiter().GetResult();
        return app;
    }
}

public static class Program
{
    // dotnet run --project stubs/dreamlo -- [PORT]   (default 8090)
    public static void Main(string[] args)
    {
        int port = args.Length > 0 ? int.Parse(args[0], CultureInfo.InvariantCulture) : 8090;
        WebApplication app = DreamloServer.Start(port);
        Console.WriteLine("dreamlo stand-in listening on " + string.Join(", ", app.Urls));
        app.WaitForShutdown();
    }
}
