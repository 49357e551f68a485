/*
 * Drives the game's online features through Start against an in-process GameServer at the fixed
 * URL: accounts and login, offline retry, saved progress, rankings, friends, score submission,
 * ghosts and replays, resending after failures, and community level download and upload. Each test
 * seeds the server's server.json with members built by Accounts or inline level data, and the
 * player's folder with Player. Start.Run also takes (action, commands) pairs whose action runs
 * between command batches; tests use it to stop or restart the server mid-run, assigning the new
 * host back to server so the finally block stops the current one.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Security.Cryptography;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using Microsoft.Extensions.Hosting;
using Xunit;

/// <summary>
/// The online jobs, driven through the start against the server stand-in (in-process on MissionInfo's fixed address).
/// </summary>
[Collection("server")]
public class OnlineTests
{
	private const string URL = "http://127.0.0.1:5180/";
	// from the main menu to the account page (the Play window opens once the first level is finished)
	private static readonly string[] ACCOUNT = { "wait 3", "click Play", "wait 1", "click v3_btn_account", "wait 1" };

	/// <summary>
	/// Creates and starts a host serving p_dir at URL; the caller stops it with StopServer to free
	/// the port.
	/// </summary>
	private static IHost StartServer(string p_dir)
	{
		IHost server = GameServer.Create(p_dir, URL);
		server.Start();
		return server;
	}

	private static void StopServer(IHost p_server)
	{
		// Blocks on StopAsync so the address is free before the next start or test, then disposes
		// the host.
		p_server.StopAsync().Wait();
		p_server.Dispose();
	}

	/// <summary>A new server data folder whose data file holds p_data (members of its JSON).</summary>
	private static string ServerDir(string p_data)
	{
		string dir = Start.NewDataDir();
		// p_data is wrapped in braces without escaping, so it must already be valid
		// comma-separated JSON members.
		File.WriteAllText(Path.Combine(dir, "server.json"), "{" + p_data + "}");
		return dir;
	}

	/// <summary>Runs p_test with a server on a new data folder that starts with p_data (the members of its data file's JSON).</summary>
	private static void WithServer(string p_data, Action<string> p_test)
	{
		// The finally stops the server even when p_test throws, so a failed assertion does not
		// leave the port bound.
		string dir = ServerDir(p_data);
		IHost server = StartServer(dir);
		try
		{
			p_test(dir);
		}
		finally
		{
			StopServer(server);
		}
	}

	/// <summary>The server data of accounts given as "name:secret:saved game[:friend,...]".</summary>
	private static string Accounts(params string[] p_accounts)
	{
		// Each entry is split on colons and needs at least three parts: rich:secret12::bob gives
		// name rich, PassHash as the lower-case hex SHA-1 of secret12's UTF-8 bytes, an empty
		// SavedGame and Friends ["bob"]; parts past the third are also split on commas. With no
		// entries the result is an empty Accounts object.
		return "\"Accounts\":{" + string.Join(",", p_accounts.Select(a => a.Split(':')).Select(a => "\"" + a[0] + "\":{\"PassHash\":\""
			+ Convert.ToHexStringLower(SHA1.HashData(Encoding.UTF8.GetBytes(a[1]))) + "\",\"SavedGame\":\"" + a[2] + "\",\"Friends\":["
			+ string.Join(",", a.Skip(3).SelectMany(f => f.Split(',')).Select(f => "\"" + f + "\"")) + "]}")) + "}";
	}

	/// <summary>A new data folder; with a name the player is logged in as name/secret; with p_isFinished level_1 is finished (Play opens the Play window).</summary>
	private static string Player(string p_name = null, string p_secret = null, bool p_isFinished = true)
	{
		// Values go into the JSON unescaped, so names and secrets must not hold quotes; with no
		// name the lg3 and lg4 entries are left out, and p_isFinished writes level_1F as 1 or 0.
		return Start.NewDataDir("{\"level_1F\":[\"int\",\"" + (p_isFinished ? 1 : 0) + "\"]" +
			(p_name == null ? "" : ",\"lg3\":[\"string\",\"" + p_name + "\"],\"lg4\":[\"string\",\"" + p_secret + "\"]") + "}");
	}

	/// <summary>Puts the built-in level_2's files on the server as the community level p_name's.</summary>
	private static void LevelFiles(string p_serverDir, string p_name)
	{
		// CreateDirectory does nothing when the folder exists, so this can be called once per
		// level name.
		Directory.CreateDirectory(Path.Combine(p_serverDir, "levels"));
		foreach (string ext in new[] { ".lvl1", ".lvl2" })
		{
			// File.Copy without overwrite throws if one name is used twice in the same server
			// folder.
			File.Copy(Path.Combine(AppContext.BaseDirectory, "Assets", "StreamingAssets", "BuildInLevels", "level_2" + ext), Path.Combine(p_serverDir, "levels", p_name + ext));
		}
	}


	[Fact]
	public void AccountIsCreatedRefusedLoggedIntoAndKept()
	{
		// The account table starts empty, so alice is free to register.
		WithServer(Accounts(), p_serverDir =>
		{
			string first = Player();
			string created = Start.Run(first, ACCOUNT.Concat(new[] { "click textfield", "type alice", "click v3_btn_accept", "wait 2", "screen" }).ToArray());
			// The generated eight-character secret is read from the account screen so the later
			// login can reuse it.
			string secret = Regex.Match(created, "Label \"Secret: ([A-Za-z0-9]{8})\"").Groups[1].Value;
			Assert.Contains("Box \"Online\"", created);
			Assert.Contains("Label \"Name: alice\"", created);

			// The second folder's dumps, in order: accepting with no name, registering the taken
			// name alice, logging in with a wrong secret, then with the real one.
			string[] other = Start.Screens(Start.Run(Player(), ACCOUNT.Concat(new[] { "click v3_btn_accept", "wait 1", "screen", "click v3_btn_accept", "wait 1",
				"click textfield", "type alice", "click v3_btn_accept", "wait 2", "screen", "click v3_btn_accept", "wait 1",
				"click I have a player name", "wait 1", "click textfield", "type alice", "clickat 640 460", "type wrong", "click v3_btn_accept", "wait 1", "screen",
				"click v3_btn_accept", "wait 1", "click I have a player name", "wait 1", "click textfield", "type alice", "clickat 640 460", "type " + secret,
				"click v3_btn_accept", "wait 1", "screen" }).ToArray()));
			Assert.Contains("Label \"Empty name or secret", other[1]);
			Assert.Contains("Label \"Sorry,\\n'alice'\\nis already registered,\\nplease try another name...\"", other[2]);
			Assert.Contains("Label \"Given name and password\\ndo not match!\"", other[3]);
			Assert.Contains("Box \"Online\"", other[4]);
			Assert.Contains("Label \"Secret: " + secret + "\"", other[4]);

			// Running the first folder again shows it stays logged in.
			Assert.Contains("Box \"Online\"", Start.Run(first, ACCOUNT.Append("screen").ToArray()));
		});
	}

	[Fact]
	public void OfflineAccountLogsInWithItsRetryButtonOnceTheServerIsBack()
	{
		// No server.json is written here, and bob is registered in this first run.
		string serverDir = Start.NewDataDir();
		IHost server = StartServer(serverDir);
		string player = Player();
		Start.Run(player, ACCOUNT.Concat(new[] { "click textfield", "type bob", "click v3_btn_accept", "wait 2" }).ToArray());
		// Stopping before the second run makes its first account dump show Offline.
		StopServer(server);
		try
		{
			// The action restarts the server before the retry click and stores the new host in
			// server, so finally stops that one.
			string[] screens = Start.Screens(Start.Run(player, ACCOUNT.Append("screen").ToArray(), (() => server = StartServer(serverDir),
				new[] { "click v3_btn_restart", "wait 2", "screen" })));
			Assert.Contains("Box \"<color=#d03c01ff>Offline</color>\"", screens[1]);
			Assert.Contains("Box \"Online\"", screens[2]);
			Assert.Contains("Label \"Name: bob\"", screens[2]);
		}
		finally
		{
			StopServer(server);
		}
	}

	[Fact]
	public void ProgressIsSavedOnChangeAndComesBackOnLoginInAnotherDataFolder()
	{
		WithServer(Accounts("carol:c:"), p_serverDir =>
		{
			// carol plays level_1 from an unfinished folder while logged in, so the result is
			// saved to her account.
			string end = Start.Run(Player("carol", "c", false), PlayTests.TRICK.Concat(PlayTests.JUMP).Concat(new[] { "wait 2.5", PlayTests.FINISH, "wait 3", "screen" }).ToArray());
			// The run's XP is the box value plus every +N XP medal label; a box of 1200 with
			// labels +500 and +300 gives 2000.
			int xp = int.Parse(Regex.Match(end, "Box \"(\\d+)\" \\[v3_level_and_xp\\]").Groups[1].Value)
				+ Regex.Matches(end, "Label \"\\+(\\d+)XP\" \\[v3_medal_xp\\]").Sum(m => int.Parse(m.Groups[1].Value));
			// the locked next character shows the XP sum (the run's XP and its medals' XP)
			string[] screens = Start.Screens(Start.Run(Player(), "wait 3", "click Play", "wait 1", "click v3_btn_right", "wait 1", "screen", "click v3_btn_account", "wait 1",
				"click I have a player name", "wait 1", "click textfield", "type carol", "clickat 640 460", "type c", "click v3_btn_accept", "wait 2",
				"click v3_btn_home", "wait 1", "click v3_btn_right", "wait 1", "screen"));
			// The first dump comes from a fresh folder before login and shows 0; the second, after
			// logging in as carol, shows the sum computed above, brought back from the server.
			Assert.Contains("Label \"<size=19>0/<color=#d03c01ff>", screens[1]);
			Assert.Contains("Label \"<size=19>" + xp + "/<color=#d03c01ff>", screens[2]);
		});
	}

	[Fact]
	public void GlobalRankingShowsRankAndXPAfterLoginAndOpensItsTable()
	{
		// Logging in brings rich's saved game into the fresh folder; the checks expect the unlock
		// popup, first place with 6000XP on the ranking button and rich in the friends table.
		WithServer(Accounts("rich:secret12:1|5|0|10|100|6000|||||"), p_serverDir =>
		{
			string[] screens = Start.Screens(Start.Run(Player(), ACCOUNT.Concat(new[] { "click I have a player name", "wait 1", "click textfield", "type rich",
				"clickat 640 460", "type secret12", "click v3_btn_accept", "wait 2", "screen", "click v3_btn_close", "wait 1", "click v3_btn_home", "wait 1",
				"click v3_btn_home", "wait 2", "screen", "click Global Ranking", "wait 2", "screen" }).ToArray()));
			Assert.Contains("Box \"Character Unlocked!\"", screens[1]);
			Assert.Contains("Button \"Global Ranking:\\n<size=26>1st with 6000XP</size>\"", screens[2]);
			// the player's own score is on the friends board, so it comes first
			Assert.Contains("Box \"Top 10 (friends)\"", screens[3]);
			Assert.Contains("Label \"<color=#d03c01ff>rich</color>\\n\" [v3_score_left]", screens[3]);
			Assert.Contains("Label \"<color=#d03c01ff>6.000</color>\\n\" [v3_score_right]", screens[3]);
		});
	}

	[Fact]
	public void FriendsAreAddedListedAndRemoved()
	{
		WithServer(Accounts("rich:secret12:1|5|0|10|100|6000|||||", "alice:a:"), p_serverDir =>
		{
			// Template for adding one friend; below, only the exact "type " entry gets a name
			// appended.
			string[] add = { "click v3_btn_plus", "wait 1", "click textfield", "type ", "click v3_btn_accept", "wait 2", "screen" };
			// Names are tried in order, one dump each: nobody is unknown, rich is the player's own
			// name, alice is added, and alice again is a duplicate.
			string[] commands = new[] { "wait 3", "click v3_btn_close", "wait 1", "click Global Ranking", "wait 2", "click v3_btn_community", "wait 1", "clickat 552 662", "wait 2" }
				.Concat(new[] { "nobody", "rich", "alice", "alice" }.SelectMany(n => add.Select(c => c == "type " ? c + n : c)))
				.Concat(new[] { "click v3_btn_close", "wait 2", "click v3_btn_accept", "wait 1", "clickat 552 662", "wait 2", "screen" }).ToArray();
			string[] screens = Start.Screens(Start.Run(Player("rich", "secret12"), commands));
			Assert.Contains("Box \"User 'nobody' not found!\"", screens[1]);
			Assert.Contains("Box \"You are always your friend,\\nNEVER FORGET THIS!\"", screens[2]);
			Assert.Contains("Box \"<size=21>alice</size>\"", screens[3]);
			Assert.Contains("Box \"Friend is already in the list!\"", screens[4]);
			// After the closing and accepting steps, alice is gone from the list in the last dump.
			Assert.DoesNotContain("alice", screens[5]);
		});
	}

	[Fact]
	public async Task CallsWithAMadeUpTokenOrAWrongPasswordAreRefused()
	{
		string dir = ServerDir(Accounts("rich:secret12:"));
		IHost server = StartServer(dir);
		try
		{
			using (HttpClient http = new HttpClient())
			{
				// The password hash is correct, so the refusal comes from the made-up token alone.
				FormUrlEncodedContent form = new FormUrlEncodedContent(new Dictionary<string, string> { { "name", "rich" },
					{ "pass_hash", Convert.ToHexStringLower(SHA1.HashData(Encoding.UTF8.GetBytes("secret12"))) }, { "score", "1" }, { "table_name", "level_1Trick" }, { "token", "made-up" } });
				Assert.Equal("ERROR: WRONG TOKEN!", await (await http.PostAsync(URL + "score/submit", form)).Content.ReadAsStringAsync());
			}
			// rich's secret changes on the server once the start has logged in with the old one
			string[] screens = Start.Screens(Start.Run(Player("rich", "secret12", false), new[] { "wait 3" }, (() =>
			{
				// This runs after the game logged in with secret12 during wait 3; the server
				// restarts on a file holding another hash, so the later submission fails with a
				// wrong password.
				StopServer(server);
				File.WriteAllText(Path.Combine(dir, "server.json"), "{" + Accounts("rich:other:") + "}");
				server = StartServer(dir);
			}, PlayTests.TRICK.Skip(1).Concat(PlayTests.JUMP).Concat(new[] { "wait 2.5", PlayTests.FINISH, "wait 3", "screen" }).ToArray())));
			Assert.Contains("Box \"Could not submit highscores!\\nRejected by server...\\nERROR: WRONG PASSWORD!\"", screens[1]);
		}
		finally
		{
			StopServer(server);
		}
	}

	[Fact]
	public void CommunityLevelsAreListedSortedAndPaged()
	{
		// 25 levels: Level_i has i downloads, 100 - i plays, and Level_07 is the newest, then Level_14
		string levels = string.Join(",", Enumerable.Range(0, 25).Select(i => "\"Level_" + i.ToString("00") + "\":{\"Downloads\":" + i + ",\"Plays\":" + (100 - i)
			+ ",\"Bytes\":524288,\"Uploaded\":" + (1000 + i * 7 % 25) + "}"));
		WithServer("\"Levels\":{" + levels + "}", p_serverDir =>
		{
			// Every listed level gets files on the server, all copied from level_2.
			for (int i = 0; i < 25; i++)
			{
				LevelFiles(p_serverDir, "Level_" + i.ToString("00"));
			}
			// Dumps in order: sorted by new, by plays, by downloads, and the downloads list after
			// loading more levels.
			string[] screens = Start.Screens(Start.Run(Player(), "wait 3", "click Play", "wait 1", "click v3_btn_community", "wait 2",
				"click new", "wait 2", "screen", "click plays", "wait 2", "screen", "click downloads", "wait 2", "screen",
				"clickat 1242 601", "wait 1", "click more levels", "wait 2", "clickat 1242 601", "wait 1", "screen"));
			Assert.Matches("Label \"Level_07\"[\\s\\S]*Label \"Level_14\"", screens[1]);
			Assert.Matches("Label \"Level_00\"[\\s\\S]*Label \"Level_01\"", screens[2]);
			Assert.Matches("Label \"Level_24\"[\\s\\S]*Label \"Level_23\"", screens[3]);
			// 524288 bytes over 1048576 per megabyte is 0.50Mb, and 24 is Level_24's download
			// count.
			Assert.Contains("Label \"<size=25>24</size><size=19>  (0.50Mb)</size>\"", screens[3]);
			Assert.Contains("Texture \"\" [] (58,247,100,100)", screens[3]);
			Assert.Matches("Label \"Level_01\"[\\s\\S]*Label \"Level_00\"", screens[4]);
			// With 25 levels the next page of the downloads sort ends with Level_01 then Level_00
			// and offers no further page.
			Assert.DoesNotContain("more levels", screens[4]);
		});
	}

	[Fact]
	public void LevelEndSubmitsTheScoreAndShowsTheHighscoresWithANewRecord()
	{
		// bob leads level_1's trick table and is rich's friend
		long now = DateTimeOffset.UtcNow.ToUnixTimeSeconds();
		// rich:secret12::bob gives rich an empty saved game and bob as friend.
		WithServer(Accounts("rich:secret12::bob", "bob:b:") + ",\"Scores\":{\"level_1Trick\":[{\"Name\":\"bob\",\"Value\":99999,\"Time\":" + now + "}]}", p_serverDir =>
		{
			// play is reused by the account-less folder below, so both runs take the same path to
			// the highscore dump.
			string[] play = PlayTests.TRICK.Concat(PlayTests.JUMP).Concat(new[] { "hold V", "wait 0.2", "release V", "wait 2.5", PlayTests.FINISH, "wait 3",
				"clickat 332 652", "wait 2", "screen" }).ToArray();
			string[] screens = Start.Screens(Start.Run(Player("rich", "secret12", false), play.Concat(new[] { "click 24h", "wait 1", "screen",
				"click v3_btn_account", "wait 1", "screen", "click all", "wait 1", "screen" }).ToArray()));
			// the friends tab comes first as the friend list is not empty
			Assert.Contains("Box \"Top 10 (friends)\"", screens[1]);
			Assert.Contains("Button \"7d\"", screens[1]);
			Assert.Contains("Button \"30d\"", screens[1]);
			Assert.Contains("Label \"<size=29>New friends record!</size>\"", screens[1]);
			Assert.Contains("Label \"2nd\"", screens[1]);
			Assert.Contains("Label \"bob\\n<color=#d03c01ff>rich</color>\\n\" [v3_score_left]", screens[1]);
			// rich's score must be five digits starting with 1, shown with a dot separator like
			// 12.345, below bob's 99.999.
			Assert.Matches("Label \"99.999\\\\n<color=#d03c01ff>1\\d\\.\\d{3}</color>\\\\n\" \\[v3_score_right\\]", screens[1]);
			Assert.Contains("Box \"Top 10 (24 hours)\"", screens[2]);
			Assert.Contains("Label \"2nd\"", screens[2]);
			Assert.Contains("Box \"Top 10 (local)\"", screens[3]);
			Assert.Contains("Label \"Best local scores\"", screens[3]);
			Assert.Contains("Box \"Top 10 (all time)\"", screens[4]);

			// Without an account the table opens on the 24-hour tab, asks for a player name and
			// lists rich from the earlier run without highlight.
			string[] offline = Start.Screens(Start.Run(Player(null, null, false), play));
			Assert.Contains("Label \"Set player name and be part of the community!\"", offline[1]);
			Assert.Contains("Box \"Top 10 (24 hours)\"", offline[1]);
			Assert.Contains("Label \"bob\\nrich\\n\" [v3_score_left]", offline[1]);
		});
	}

	[Fact]
	public void GhostsAreListedRiddenAndTop10ReplaysWatched()
	{
		WithServer(Accounts("rich:secret12::bob", "bob:b:"), p_serverDir =>
		{
			string[] ghosts = PlayTests.TRICK.Concat(new[] { "click v3_btn_multiplayer", "wait 1", "screen" }).ToArray();
			// Before bob plays, the ghost list is empty.
			Assert.Contains("Box \"No ghost have been uploaded\\nfor this level yet!\"", Start.Run(Player("rich", "secret12", false), ghosts));

			// bob finishing level_1 while logged in puts his ghost on the server.
			Start.Run(Player("bob", "b", false), PlayTests.TRICK.Concat(PlayTests.JUMP).Concat(new[] { "wait 2.5", PlayTests.FINISH, "wait 3" }).ToArray());
			string[] screens = Start.Screens(Start.Run(Player("rich", "secret12", false), ghosts.Concat(new[] { "clickat 492 601", "wait 0.5", "screen",
				"clickat 87 349", "wait 1", "click v3_btn_accept", "wait 0.5", "screen",
				PlayTests.FINISH, "wait 3", "clickat 332 652", "wait 2", "clickat 790 662", "wait 1", "click v3_btn_replay", "wait 1", "screen" }).ToArray()));
			// bob's score is read from his ghost entry and shown with a dot before the last three
			// digits, so 12345 becomes 12.345; Insert needs at least three digits.
			string bob = Regex.Match(screens[1], "Box \"<size=21>bob\\\\n(\\d+)</size>\"").Groups[1].Value;
			// bob must appear under Friends and All Time before Month, and under Week and 24h in
			// the next dump.
			Assert.Matches("Friends[\\s\\S]*bob[\\s\\S]*All Time[\\s\\S]*bob[\\s\\S]*Month", screens[1]);
			Assert.Matches("Week[\\s\\S]*bob[\\s\\S]*24h[\\s\\S]*bob", screens[2]);
			Assert.Contains("Label \"bob\\n" + bob.Insert(bob.Length - 3, ".") + "\" [v3_ghost_text]", screens[3]);
			// The pause button shows the replay is playing.
			Assert.Contains("[v3_btn_pause]", screens[4]);
			Assert.Contains("Label \"bob\\n" + bob.Insert(bob.Length - 3, ".") + "\" [v3_label_middle_left]", screens[4]);
		});
	}

	[Fact]
	public void AReplayWhoseDownloadFailedPlaysOnTheNextClick()
	{
		string dir = ServerDir(Accounts("rich:secret12::bob", "bob:b:"));
		IHost server = StartServer(dir);
		try
		{
			// bob's finished run puts a replay on the server; the server is stopped before the
			// first replay click, giving the error, and restarted before the second, which plays
			// it.
			Start.Run(Player("bob", "b", false), PlayTests.TRICK.Concat(PlayTests.JUMP).Concat(new[] { "wait 2.5", PlayTests.FINISH, "wait 3" }).ToArray());
			// the top entry's (bob's) replay button on the level end's highscores
			string[] screens = Start.Screens(Start.Run(Player("rich", "secret12", false), PlayTests.TRICK.Concat(new[] { "wait 2.5", PlayTests.FINISH, "wait 3", "clickat 332 652", "wait 2" }).ToArray(),
				(() => StopServer(server), new[] { "clickat 1028 662", "wait 1", "screen" }),
				(() => server = StartServer(dir), new[] { "clickat 1028 662", "wait 2", "screen" })));
			Assert.Contains("Box \"Could not load replay!\\nPlease check your internet connection!\"", screens[1]);
			Assert.Contains("Button \"\" [v3_btn_pause]", screens[2]);
		}
		finally
		{
			StopServer(server);
		}
	}

	[Fact]
	public void FailedSubmissionsShowOutOfSyncAndAreSentAgainWhenTheServerIsBack()
	{
		string dir = ServerDir(Accounts("rich:secret12:"));
		IHost server = StartServer(dir);
		try
		{
			// The server stops just before FINISH, so the level end cannot submit; the red help
			// button then opens the out-of-sync box with the queued packets.
			string[] screens = Start.Screens(Start.Run(Player("rich", "secret12", false), PlayTests.TRICK.Concat(PlayTests.JUMP).Append("wait 2.5").ToArray(),
				(() => StopServer(server), new[] { PlayTests.FINISH, "wait 3", "screen", "click v3_btn_help_red", "wait 1", "screen", "click v3_btn_accept", "wait 1" }),
				(() => server = StartServer(dir), new[] { "wait 20", "screen", "clickat 332 652", "wait 2", "click 24h", "wait 1", "screen" })));
			Assert.Contains("Box \"Could not submit highscores!\\nPlease check your internet connection!\"", screens[1]);
			Assert.Contains("Box \"<color=#d03c01ff>Out of Sync</color>\"", screens[2]);
			Assert.Contains("\\n3 packets to send\\n", screens[2]);
			// After the restart and 20 seconds the red button is gone, so the queue was sent, and
			// rich shows in the 24-hour table.
			Assert.DoesNotContain("v3_btn_help_red", screens[3]);
			Assert.Contains("Label \"<color=#d03c01ff>rich</color>\\n\" [v3_score_left]", screens[4]);
		}
		finally
		{
			StopServer(server);
		}
	}

	[Fact]
	public void CommunityLevelIsDownloadedAgainAfterAFailurePlayedOfflineAndDeleted()
	{
		// the community level Powder_Run is a copy of the built-in level_2
		string dir = ServerDir("\"Levels\":{\"Powder_Run\":{\"Bytes\":50000}}");
		LevelFiles(dir, "Powder_Run");
		IHost server = StartServer(dir);
		try
		{
			// Dumps in order: the list with its icon, the failed download while stopped, then
			// after restart 0% progress, the play button, the download and play counts after
			// playing, and the download button again after deleting.
			string[] screens = Start.Screens(Start.Run(Player(), new[] { "wait 3", "click Play", "wait 1", "click v3_btn_community", "wait 2", "screen" },
				(() => StopServer(server), new[] { "clickat 1167 297", "wait 1", "screen" }),
				(() => server = StartServer(dir), new[] { "clickat 1167 297", "screen", "wait 1", "screen", "clickat 1167 297", "wait 1", "clickat 1146 527" }
					.Concat(PlayTests.TRICK.Skip(2)).Concat(PlayTests.JUMP).Concat(new[] { "wait 2.5", PlayTests.FINISH, "wait 3", "clickat 332 652", "wait 2",
					"click v3_btn_home", "wait 3", "screen", "click v3_btn_delete", "wait 1", "click v3_btn_accept", "wait 1", "screen" }).ToArray())));
			Assert.Contains("Texture \"\" [] (58,247,100,100)", screens[1]);
			Assert.Contains("Button \"\" [v3_btn_download] (1120,250,95,95)\n", screens[2]);
			Assert.Contains("Box \"loading failed\\n\"", screens[2]);
			// The dump right after the click, with no wait, catches the download at 0% with its
			// button disabled.
			Assert.Contains("Button \"<size=19>0%</size>\" [v3_btn_toggle_empty] (1120,250,95,95) disabled", screens[3]);
			Assert.Contains("Button \"\" [v3_btn_play] (1120,250,95,95)", screens[4]);
			Assert.Contains("Texture \"\" [] (58,247,100,100)", screens[4]);
			// one download and one play, reported offline
			Assert.Contains("Label \"<size=25>1</size><size=19>  (0.05Mb)</size>\"", screens[5]);
			Assert.Contains("Label \"<size=25>1</size><size=19></size>\"", screens[5]);
			Assert.Contains("Button \"\" [v3_btn_download] (1120,250,95,95)", screens[6]);
		}
		finally
		{
			StopServer(server);
		}
	}

	[Fact]
	public void UploadedLevelIsRefusedUnderItsNameAgainAndScoredByAnotherPlayer()
	{
		WithServer(Accounts("rich:secret12:"), p_serverDir =>
		{
			// a 200x200 level with start and finish, its icon rendered, saved as My_Run; then the upload popup
			List<string> editor = new List<string> { "wait 3", "click Play", "wait 1", "click Level Editor", "wait 3" };
			// Both size fields are cleared with three backspaces and set to 200.
			foreach (int y in new[] { 94, 134 })
			{
				editor.AddRange(new[] { "clickat 1215 " + y, "key Backspace", "key Backspace", "key Backspace", "type 200" });
			}
			editor.AddRange(new[] { "click Create Terrain", "wait 0.5", "click Objects" });
			foreach (int i in new[] { 0, 1 })
			{
				// For i = 0 the object button is clicked at x 1060 and dropped at 480 370; for i =
				// 1 at x 1103, dropped at 480 530.
				editor.AddRange(new[] { "click GameLogic", "clickat " + (1060 + 43 * i) + " 110", "mouse 1107 222", "mousedown", "mouse 800 450", "mouse 480 " + (370 + 160 * i), "wait 0.1", "mouseup", "wait 0.1" });
			}
			// This level-end sequence is used twice, after each test play.
			string[] testPlay = { "wait 2.5", PlayTests.FINISH, "wait 3", "clickat 332 652", "wait 1", "click v3_btn_home", "wait 3" };
			// The first upload popup has no time limit; set/change followed by two test plays
			// fills the limits shown in the second dump.
			editor.AddRange(new[] { "click Level", "click Render Level Icon", "click Save", "click textfield", "type My_Run", "click Create", "wait 1", "click OK",
				"click Upload", "wait 1", "screen", "click set/change", "wait 4.5" });
			editor.AddRange(PlayTests.JUMP.Concat(testPlay).Concat(new[] { "clickat 707 458", "wait 4.5" }).Concat(testPlay));
			// The next three dumps show the name check, the successful upload, and a second upload
			// of My_Run refused.
			editor.AddRange(new[] { "screen", "click Upload", "wait 1", "click Upload", "screen", "wait 1", "screen",
				"click OK", "click Level", "click Upload", "wait 1", "click Upload", "wait 1", "click Upload", "wait 1", "screen" });
			string[] upload = Start.Screens(Start.Run(Player(), editor.ToArray()));
			Assert.Contains("Label \"Upload & Share With Community\"", upload[1]);
			Assert.Contains("Time Limit: <color=red>NOT SET!</color>", upload[1]);
			Assert.Matches("Time Limit: <b>\\d+</b> seconds\\\\nGold Score: <b>\\d+</b> points", upload[2]);
			Assert.Matches("Gold Time: <b>\\d+</b> seconds", upload[2]);
			Assert.Contains("Label \"Checking if level name is available...\"", upload[3]);
			Assert.Contains("Label \"Level Upload Successful\"", upload[4]);
			Assert.Contains("Label \"There is already a level called 'My_Run'!", upload[5]);

			// rich downloads My_Run from the community list, plays it and is listed in its friends
			// table.
			string[] play = Start.Screens(Start.Run(Player("rich", "secret12"), new[] { "wait 3", "click Play", "wait 1", "click v3_btn_community", "wait 2", "screen",
				"clickat 1167 297", "wait 1", "clickat 1167 297", "wait 1", "clickat 1146 527" }.Concat(PlayTests.TRICK.Skip(2)).Concat(PlayTests.JUMP)
				.Concat(new[] { "wait 1", PlayTests.FINISH, "wait 3", "clickat 332 652", "wait 2", "screen" }).ToArray()));
			Assert.Contains("Label \"My_Run\"", play[1]);
			Assert.Contains("Box \"Top 10 (friends)\"", play[2]);
			Assert.Contains("Label \"<color=#d03c01ff>rich</color>\\n\" [v3_score_left]", play[2]);
		});
	}
}
