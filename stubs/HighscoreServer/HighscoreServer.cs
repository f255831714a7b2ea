// Stand-in for the game's online highscore board, a game server that can't be had here. It listens on
// 127.0.0.1 only: POST /highscore.php with a username and a whole-number score stores them and answers 1
// (anything else stores nothing and answers 0); GET /highscores.php lists what is stored, best first.
// Scores live as long as the server runs.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Web;

public static class HighscoreServer
{
    /// <summary>Argument: the port (default 8765).</summary>
    public static void Main(string[] args) => Serve(args.Length > 0 ? int.Parse(args[0]) : 8765);

    public static void Serve(int port)
    {
        var listener = new HttpListener();
        listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
        listener.Start();
        Console.WriteLine("Highscore board at http://127.0.0.1:" + port + "/highscores.php");
        var scores = new List<(string name, int score)>();
        while (true)
        {
            var context = listener.GetContext();
            var reply = Encoding.UTF8.GetBytes(Answer(context.Request, scores));
            context.Response.OutputStream.Write(reply);
            context.Response.Close();
        }
    }

    static string Answer(HttpListenerRequest request, List<(string name, int score)> scores)
    {
        switch (request.HttpMethod + " " + request.Url.AbsolutePath)
        {
            case "POST /highscore.php":
                var form = HttpUtility.ParseQueryString(new StreamReader(request.InputStream).ReadToEnd());
                if (string.IsNullOrEmpty(form["username"]) || !int.TryParse(form["score"], out var score)) return "0";
                scores.Add((form["username"], score));
                return "1";
            case "GET /highscores.php":
                return string.Concat(scores.OrderByDescending(s => s.score).Select(s => s.name + " " + s.score + "\n"));
            default:
                return "0";
        }
    }
}
