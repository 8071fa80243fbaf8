/*
 * Stand-in for the game's statistics server: HTTP on 127.0.0.1, answering
 * POST /index.php?m=GameRec&c=index&a=ACTION with the form fields UrlController sends. While it
 * runs it keeps the users, their events and the replays, and prints each request.
 *   Get_game_user        the user id of that UserName: a new one the first time, the same after
 *   UploadGameMoveDate   records the event (module, name, parameters) under the user
 *   Get_Level_AD         "LoseAdLevel:WinAdLevel" from its own settings
 *   UserSaveReplay       stores the result: user, level, win or loss, time, stars, recording
 *   UserLoadReplay2,     the recording of the Index-th stored replay of that level, counting
 *   UserLoadRaceReplay   round past the last; an empty reply when there is none
 * Arguments: PORT [LOSE_AD_LEVEL WIN_AD_LEVEL], by default 5080 5 4.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;

public class StatServer
{
    public class Replay
    {
        public string User, Level, Result, Time, Star, GameData;
    }

    readonly HttpListener listener = new HttpListener();
    readonly int loseAdLevel, winAdLevel;
    readonly Dictionary<string, string> users = new Dictionary<string, string>();
    readonly Dictionary<string, List<Replay>> replays = new Dictionary<string, List<Replay>>();
    public readonly List<string> Events = new List<string>();
    public TextWriter Output = Console.Out;

    public StatServer(int port, int loseAdLevel = 5, int winAdLevel = 4)
    {
        listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
        this.loseAdLevel = loseAdLevel;
        this.winAdLevel = winAdLevel;
    }

    public static void Main(string[] args)
    {
        int[] numbers = args.Select(int.Parse).ToArray();
        int port = numbers.Length > 0 ? numbers[0] : 5080;
        var server = new StatServer(port, numbers.Length > 2 ? numbers[1] : 5, numbers.Length > 2 ? numbers[2] : 4);
        server.Start();
        Console.WriteLine("[server] statistics server on http://127.0.0.1:" + port);
        Thread.Sleep(Timeout.Infinite);
    }

    public void Start()
    {
        listener.Start();
        new Thread(Serve) { IsBackground = true }.Start();
    }

    public void Stop() => listener.Close();

    public List<Replay> Replays(string level)
    {
        lock (replays) return replays.TryGetValue(level, out List<Replay> list) ? list.ToList() : new List<Replay>();
    }

    void Serve()
    {
        while (listener.IsListening)
        {
            try
            {
                Handle(listener.GetContext());
            }
            catch (Exception e)
            {
                if (listener.IsListening) lock (Output) Output.WriteLine("[server] " + e.Message);
            }
        }
    }

    void Handle(HttpListenerContext context)
    {
        string body = new StreamReader(context.Request.InputStream, Encoding.UTF8).ReadToEnd();
        Dictionary<string, string> form = body.Split('&', StringSplitOptions.RemoveEmptyEntries)
            .Select(pair => pair.Split('=', 2))
            .ToDictionary(pair => WebUtility.UrlDecode(pair[0]), pair => pair.Length > 1 ? WebUtility.UrlDecode(pair[1]) : "");
        string action = context.Request.QueryString["a"];
        string reply = context.Request.HttpMethod == "POST" && context.Request.Url.AbsolutePath == "/index.php" ? Answer(action, form) : null;
        lock (Output) Output.WriteLine("[server] " + action + " " + string.Join(" ", form.Where(f => f.Key != "GameData").Select(f => f.Key + "=" + f.Value)) +
                                       " -> " + (reply == null ? "404" : reply.Length > 60 ? reply.Substring(0, 60) + "..." : reply));
        context.Response.StatusCode = reply == null ? 404 : 200;
        byte[] bytes = Encoding.UTF8.GetBytes(reply ?? "unknown action");
        context.Response.OutputStream.Write(bytes, 0, bytes.Length);
        context.Response.Close();
    }

    string Field(Dictionary<string, string> form, string name) => form.TryGetValue(name, out string value) ? value : "";

    string Answer(string action, Dictionary<string, string> form)
    {
        lock (replays)
        {
            switch (action)
            {
                case "Get_game_user":
                    string name = Field(form, "UserName");
                    if (!users.ContainsKey(name)) users[name] = (users.Count + 1).ToString();
                    return users[name];
                case "UploadGameMoveDate":
                    Events.Add(Field(form, "UserID") + " " + Field(form, "ModuleName") + " " + Field(form, "EventName") + " " + Field(form, "Param"));
                    return "1";
                case "Get_Level_AD":
                    return loseAdLevel + ":" + winAdLevel;
                case "UserSaveReplay":
                    string level = Field(form, "Level");
                    if (!replays.ContainsKey(level)) replays[level] = new List<Replay>();
                    replays[level].Add(new Replay
                    {
                        User = Field(form, "UserID"), Level = level, Result = Field(form, "Result"), Time = Field(form, "TimesCount"),
                        Star = Field(form, "Star"), GameData = Field(form, "GameData")
                    });
                    return "1";
                case "UserLoadReplay2":
                case "UserLoadRaceReplay":
                    List<Replay> stored = replays.TryGetValue(Field(form, "Level"), out List<Replay> list) ? list : new List<Replay>();
                    return stored.Count == 0 ? "" : stored[int.Parse(Field(form, "Index")) % stored.Count].GameData;
                default:
                    return null;
            }
        }
    }
}
