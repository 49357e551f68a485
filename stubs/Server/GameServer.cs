// Stand-in for the game's web server: answers each WebDatabase call pA on MissionInfo's path content[pA].
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Logging;

/// <summary>
/// The web server stand-in: accounts, highscores, friends, replays and community levels, kept in
/// DIR/server.json (level files in DIR/levels). Every answer is HTTP 200 with the plain text the client parses.
/// </summary>
public class GameServer
{
    public class Account { public string PassHash; public string SavedGame = ""; public List<string> Friends = new(); }
    public class Score { public string Name; public int Value; public long Time; }
    public class Level { public int TrickTime, Width, Length, Downloads, Plays; public long Bytes, Uploaded; }
    public class Data
    {
        public Dictionary<string, Account> Accounts = new();
        public Dictionary<string, List<Score>> Scores = new();                       // table -> submissions
        public Dictionary<string, Dictionary<string, string>> Replays = new();      // table -> "name#score" -> replay
        public Dictionary<string, Level> Levels = new();
    }

    /// <summary>The fields of one call (urlencoded or multipart) and its uploaded files.</summary>
    class Call
    {
        public IFormCollection Form;
        public Dictionary<string, byte[]> Files = new();
        public string this[string key] => Form == null ? "" : Form[key].ToString();
        public int Int(string key) => int.TryParse(this[key], out int v) ? v : 0;
    }

    const string CameraName = "Main Camera";   // Camera.main.name of every scene; its [8] is part of the login hash and the token
    const string GlobalRankTable = "GlobalRankingTable";
    const int PageSize = 20;
    static readonly JsonSerializerOptions s_json = new() { IncludeFields = true };
    static readonly HashSet<int> s_readOnly = new() { 1, 4, 7, 8, 19, 20, 22, 24, 25, 26 };
    static readonly HashSet<int> s_passChecked = new() { 3, 6, 9, 10, 21 };   // the calls that change an account's data
    static readonly string[] s_tokenFields = { "name", "saved_game", "pass_hash", "access_token", "email", "score", "table_name", "int1", "int2" };

    readonly string m_dir, m_secret;
    readonly Data m_data;
    readonly Dictionary<int, Func<Call, string>> m_calls;

    static long Now => DateTimeOffset.UtcNow.ToUnixTimeSeconds();

    static string Sha1(string text) => Convert.ToHexStringLower(SHA1.HashData(Encoding.UTF8.GetBytes(text)));

    /// <summary>
    /// Builds the server on <paramref name="dataDir"/>, listening on <paramref name="url"/> (null: MissionInfo content[0];
    /// port 0 picks a free port, read it from app.Urls after StartAsync). Call Run or StartAsync on the result.
    /// </summary>
    public static WebApplication Create(string dataDir, string url = null)
    {
        string[] c = LoadMissionInfo();
        var server = new GameServer(dataDir, c);
        url ??= c[0];
        var builder = WebApplication.CreateSlimBuilder();
        builder.Logging.SetMinimumLevel(LogLevel.Warning);
        builder.WebHost.UseUrls(new Uri(url).GetLeftPart(UriPartial.Authority));
        var app = builder.Build();
        foreach (var call in server.m_calls)
        {
            // the client posts to content[0] + content[pA] as plain string concatenation
            app.MapPost(new Uri(url + c[call.Key]).AbsolutePath, (RequestDelegate)(ctx => server.Answer(ctx, call.Key)));
        }
        return app;
    }

    static string[] LoadMissionInfo()
    {
        foreach (string start in new[] { Directory.GetCurrentDirectory(), AppContext.BaseDirectory })
        {
            for (var d = new DirectoryInfo(start); d != null; d = d.Parent)
            {
                string path = Path.Combine(d.FullName, "Assets", "Resources", "Missions", "MissionInfo.asset");
                if (File.Exists(path))
                {
                    using var doc = JsonDocument.Parse(File.ReadAllText(path));
                    return doc.RootElement.GetProperty("fields").GetProperty("content").EnumerateArray().Select(e => e.GetString()).ToArray();
                }
            }
        }
        throw new FileNotFoundException("Assets/Resources/Missions/MissionInfo.asset not found above the current or program directory");
    }

    GameServer(string dataDir, string[] c)
    {
        m_dir = dataDir;
        Directory.CreateDirectory(Path.Combine(m_dir, "levels"));
        string file = Path.Combine(m_dir, "server.json");
        m_data = File.Exists(file) ? JsonSerializer.Deserialize<Data>(File.ReadAllText(file), s_json) : new Data();
        m_secret = c[2] + c[int.Parse(c[11])] + c[int.Parse(c[13]) - int.Parse(c[15])] + "f" + CameraName[8] + "e";
        m_calls = new()
        {
            [1] = q => Acc(q["name"]) is Account a && a.PassHash == q["pass_hash"]
                ? Sha1(a.SavedGame + m_secret) + ";" + a.SavedGame : "ERROR: WRONG PASSWORD!",
            [3] = SaveAccount,
            [4] = q => Acc(q["name"]) != null ? "EXISTS" : "OK",
            [5] = q =>
            {
                if (Acc(q["name"]) != null) { return "EXISTS"; }
                m_data.Accounts[q["name"]] = new Account { PassHash = q["pass_hash"] };
                return "OK";
            },
            [6] = q => { CountPlay(q["table_name"]); return Submit(q["table_name"], q["name"], q.Int("score")); },
            [7] = GetScore,
            [8] = q => Acc(q["name"]) is Account a ? string.Join("#", a.Friends) : "ERROR: USER NOT FOUND!",
            [9] = AddFriend,
            [10] = q => { Acc(q["name"])?.Friends.Remove(q["saved_game"]); return "OK"; },
            [19] = GetReplaysList,
            [20] = q => m_data.Replays.GetValueOrDefault(q["table_name"])?.GetValueOrDefault(q["name"] + "#" + q.Int("score")) ?? "ERROR: REPLAY NOT FOUND!",
            [21] = q => { Get(m_data.Replays, q["table_name"])[q["name"] + "#" + q.Int("score")] = q["saved_game"]; return "OK"; },
            [22] = q => m_data.Levels.ContainsKey(q["name"]) ? "ERROR: there is already a level called '" + q["name"] + "'!" : "OK",
            [23] = UploadLevel,
            [24] = GetLevelList,
            [25] = q => LevelFile(q["name"], ".lvl2"),
            [26] = q => LevelFile(q["name"], ".lvl1"),
            [27] = q =>
            {
                if (!m_data.Levels.TryGetValue(q["name"], out var l)) { return "ERROR: LEVEL NOT FOUND!"; }
                l.Downloads++;
                return "OK";
            },
            [28] = q => { CountPlay(q["table_name"]); return "OK"; },
        };
    }

    async Task Answer(HttpContext ctx, int pA)
    {
        var call = new Call { Form = ctx.Request.HasFormContentType ? await ctx.Request.ReadFormAsync() : null };
        foreach (var file in call.Form?.Files ?? (IEnumerable<IFormFile>)Array.Empty<IFormFile>())
        {
            using var ms = new MemoryStream();
            await file.CopyToAsync(ms);
            call.Files[file.Name] = ms.ToArray();
        }
        string answer;
        lock (m_data)
        {
            // the client's token: SHA1 of the sent fields in s_tokenFields' order and the secret
            if (call["token"] != Sha1(string.Concat(s_tokenFields.Select(k => call[k])) + m_secret)) { answer = "ERROR: WRONG TOKEN!"; }
            else if (s_passChecked.Contains(pA) && Acc(call["name"])?.PassHash != call["pass_hash"]) { answer = "ERROR: WRONG PASSWORD!"; }
            else { answer = m_calls[pA](call); }
            if (!s_readOnly.Contains(pA))
            {
                string file = Path.Combine(m_dir, "server.json");
                File.WriteAllText(file + ".tmp", JsonSerializer.Serialize(m_data, s_json));
                File.Move(file + ".tmp", file, true);
            }
        }
        ctx.Response.ContentType = "text/plain; charset=utf-8";
        await ctx.Response.WriteAsync(answer);
    }

    Account Acc(string name) => m_data.Accounts.GetValueOrDefault(name);

    static V Get<V>(Dictionary<string, V> d, string key) where V : new()
    {
        if (!d.TryGetValue(key, out V v)) { d[key] = v = new V(); }
        return v;
    }

    // race tables ("<level>Race", "<level>RaceCoop<n>") count milliseconds; the others count points or XP
    static bool IsLowerBetter(string table) => Regex.IsMatch(table, "Race(Coop[0-9]+)?$");

    static bool Better(string table, int a, int b) => IsLowerBetter(table) ? a < b : a > b;

    string SaveAccount(Call q)
    {
        if (Acc(q["name"]) is not Account a) { return "ERROR: USER NOT FOUND!"; }
        a.SavedGame = q["saved_game"];
        // nothing submits the global ranking: it ranks the XP sum, field 5 of the saved game
        string[] vars = a.SavedGame.Split('|');
        if (vars.Length > 5 && int.TryParse(vars[5], out int xpSum)) { Submit(GlobalRankTable, q["name"], xpSum); }
        return "OK";
    }

    string Submit(string table, string name, int value)
    {
        var list = Get(m_data.Scores, table);
        var own = list.Where(s => s.Name == name).ToList();
        bool isRecord = own.All(s => Better(table, value, s.Value));
        // an older score that is not better than the new one is beaten in every period: drop it and its replay
        foreach (var s in own.Where(s => !Better(table, s.Value, value)))
        {
            list.Remove(s);
            if (s.Value != value) { Get(m_data.Replays, table).Remove(s.Name + "#" + s.Value); }
        }
        list.Add(new Score { Name = name, Value = value, Time = Now });
        return isRecord ? "NEW RECORD" : "OK";
    }

    void CountPlay(string table)
    {
        var m = Regex.Match(table, "^(.*)(Trick|Race)(Coop[0-9]+)?$");
        if (m.Success && m_data.Levels.TryGetValue(m.Groups[1].Value, out var l)) { l.Plays++; }
    }

    /// <summary>Best score per player not older than <paramref name="days"/> (0: all time), best first.</summary>
    List<Score> Board(string table, int days, Func<string, bool> filter = null)
    {
        long since = days == 0 ? long.MinValue : Now - days * 86400L;
        bool low = IsLowerBetter(table);
        return m_data.Scores.GetValueOrDefault(table, new List<Score>())
            .Where(s => s.Time >= since && (filter == null || filter(s.Name)))
            .GroupBy(s => s.Name).Select(g => low ? g.MinBy(s => s.Value) : g.MaxBy(s => s.Value))
            .OrderBy(s => low ? (long)s.Value : -(long)s.Value).ThenBy(s => s.Time).ToList();
    }

    // logged in: "player block;friends;24h;7d;30d;all", logged out: "24h;7d;30d;all"; each list "name#score#..." (top 10)
    string GetScore(Call q)
    {
        string table = q["table_name"], name = q["name"];
        var periods = new[] { 1, 7, 30, 0 }.Select(d => Board(table, d)).ToList();
        static string Top(List<Score> b) => string.Join("#", b.Take(10).Select(s => s.Name + "#" + s.Value));
        if (q["pass_hash"] == "") { return string.Join(";", periods.Select(Top)); }
        var friends = Acc(name)?.Friends ?? new List<string>();
        periods.Insert(0, Board(table, 0, n => n == name || friends.Contains(n)));
        string Value(List<Score> b) => b.Find(s => s.Name == name)?.Value.ToString() ?? "0";
        string Rank(List<Score> b) { int i = b.FindIndex(s => s.Name == name); return (i < 0 ? b.Count : i).ToString(); }
        // name#all#24h#7d#30d#friendsRank#24hRank#7dRank#30dRank#allRank (ranks 0-based)
        var block = new[] { name, Value(periods[4]), Value(periods[1]), Value(periods[2]), Value(periods[3]) }.Concat(periods.Select(Rank));
        return string.Join("#", block) + ";" + string.Join(";", periods.Select(Top));
    }

    string AddFriend(Call q)
    {
        string name = q["name"], friend = q["saved_game"];
        if (friend == name) { return "ERROR: YOU ARE ALWAYS YOUR FRIEND\nNEVER FORGET THIS!"; }
        if (Acc(name) is not Account a || Acc(friend) == null) { return "ERROR: USER NOT FOUND!"; }
        if (!a.Friends.Contains(friend)) { a.Friends.Add(friend); }
        return "OK";
    }

    // "OK#<friends>#<empty>#<all time>#<empty>#<30d>#<empty>#<7d>#<empty>#<24h>", entries "name;score;platform"
    string GetReplaysList(Call q)
    {
        string table = q["table_name"];
        var replays = m_data.Replays.GetValueOrDefault(table);
        if (replays == null || replays.Count == 0) { return "ERROR: TABLE NOT FOUND!"; }
        var friends = Acc(q["name"])?.Friends ?? new List<string>();
        var parts = new List<string> { "OK" };
        var categories = new[] { Board(table, 0, friends.Contains), Board(table, 0), Board(table, 30), Board(table, 7), Board(table, 1) };
        for (int i = 0; i < categories.Length; i++)
        {
            if (i > 0) { parts.Add(""); }   // an element without ';' moves on to the next category
            parts.AddRange(categories[i].Where(s => replays.ContainsKey(s.Name + "#" + s.Value)).Take(10).Select(s => s.Name + ";" + s.Value + ";0"));
        }
        return string.Join("#", parts);
    }

    string LevelPath(string name, string ext) => Path.Combine(m_dir, "levels", Uri.EscapeDataString(name) + ext);

    string UploadLevel(Call q)
    {
        string name = q["name"];
        if (m_data.Levels.ContainsKey(name)) { return "ERROR: there is already a level called '" + name + "'!"; }
        if (!q.Files.TryGetValue("lvl1", out byte[] data) || !q.Files.TryGetValue("lvl2", out byte[] meta)) { return "ERROR: MISSING LEVEL FILES!"; }
        File.WriteAllBytes(LevelPath(name, ".lvl1"), data);
        File.WriteAllBytes(LevelPath(name, ".lvl2"), meta);
        m_data.Levels[name] = new Level { TrickTime = q.Int("score"), Width = q.Int("int1"), Length = q.Int("int2"), Bytes = data.Length + meta.Length, Uploaded = Now };
        return "OK";
    }

    // "OK#name;sizeMB;trickTime;width;length;downloads;plays#..."; int1: 0 plays, 1 downloads, 2 newest, 3 hot; int2: page
    string GetLevelList(Call q)
    {
        Func<KeyValuePair<string, Level>, double> key = q.Int("int1") switch
        {
            0 => kv => kv.Value.Plays,
            1 => kv => kv.Value.Downloads,
            2 => kv => kv.Value.Uploaded,
            _ => kv => (kv.Value.Plays + kv.Value.Downloads) / ((Now - kv.Value.Uploaded) / 86400.0 + 1),
        };
        var page = m_data.Levels.OrderByDescending(key).ThenByDescending(kv => kv.Value.Uploaded).Skip(q.Int("int2") * PageSize).Take(PageSize);
        return "OK" + string.Concat(page.Select(kv => "#" + kv.Key + ";" + (kv.Value.Bytes / 1048576.0).ToString("0.000", CultureInfo.InvariantCulture)
            + ";" + kv.Value.TrickTime + ";" + kv.Value.Width + ";" + kv.Value.Length + ";" + kv.Value.Downloads + ";" + kv.Value.Plays));
    }

    // "OK#" + the file text exactly as uploaded (the client hashes what follows the first 3 chars)
    string LevelFile(string name, string ext) =>
        m_data.Levels.ContainsKey(name) ? "OK#" + File.ReadAllText(LevelPath(name, ext)) : "ERROR: LEVEL NOT FOUND!";
}
