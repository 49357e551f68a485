/*
 * Plays the built-in levels end to end by starting the host on a fresh data folder, feeding it one
 * script of typed commands and checking the printed screens. Run joins the command arrays in order
 * into that script and splits the output at each "screen" command, so index 0 holds the output
 * before the first screen and index n holds the n-th screen. A new data folder puts a first-time
 * player into the level_1 trick countdown, while Player() marks level_1 finished so that Play
 * opens the Play window. PlayGhostTests also starts a GameServer host on a fixed address for the
 * length of one run and stops it before checking.
 */
using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using Microsoft.Extensions.Hosting;
using Xunit;

/// <summary>
/// Playing the built-in levels (level_2 where a deadly surface is needed), driven through the start with typed commands.
/// </summary>
public class PlayTests
{
	// the first Play of a new player starts level_1 in trick mode; the countdown takes 3 s
	internal static readonly string[] TRICK = { "wait 3", "click Play", "wait 5" };
	/// <summary>
	/// A 0.1 s press of Space, joined after TRICK wherever a test needs a jump.
	/// </summary>
	internal static readonly string[] JUMP = { "hold Space", "wait 0.1", "release Space" };
	/// <summary>
	/// Ends the run at once by touching the finish line object instead of riding there.
	/// </summary>
	internal const string FINISH = "touch Player Objects/GameLogic/FinishLine";

	/// <summary>A data folder of a player who has finished level_1, so that Play opens the Play window.</summary>
	private static string Player()
	{
		return Start.NewDataDir(Start.LEVEL_1_FINISHED);
	}

	/// <summary>From the main menu to the preview of level_2 (the next level), or of level_1 left of it, then a race or trick button.</summary>
	private static string[] Preview(string p_button, bool p_isLevel1 = true)
	{
		// When p_isLevel1 is false, "wait 0" takes the place of the left click, so level_2 stays
		// selected and the script keeps the same shape.
		return new[] { "wait 3", "click Play", "wait 2", p_isLevel1 ? "click v3_btn_left" : "wait 0", "wait 1", "click none", "wait 1", p_button, "wait 1" };
	}


	/// <summary>
	/// The parts run back to back as one script, so screen indexes count across all parts.
	/// </summary>
	internal static string[] Run(string p_dir, params string[][] p_parts)
	{
		return Start.Screens(Start.Run(p_dir, p_parts.SelectMany(p => p).ToArray()));
	}

	private static string Timer(string p_screen)
	{
		// Matches a zero-padded mm:ss time, which may be negative, and returns an empty string
		// when no timer box is printed.
		return Regex.Match(p_screen, "Box \"(-?\\d\\d:\\d\\d)\" \\[v3_timer").Groups[1].Value;
	}

	[Fact]
	public void CountdownThenTheTrickTimerRunsDownToTimeOutAndTheRaceTimerUp()
	{
		// The screens are taken 0.5, 1, 2, 3, 4.5, 6.5 and 606.5 s after Play: "3", "2", "1",
		// "GO", two timer readings, and then a time out.
		string[] trick = Run(Start.NewDataDir(), new[] { "wait 3", "click Play", "wait 0.5", "screen", "wait 0.5", "screen", "wait 1", "screen",
			"wait 1", "screen", "wait 1.5", "screen", "wait 2", "screen", "wait 600", "screen" });
		Assert.Contains("Label \"<size=77>3</size>\"", trick[1]);
		Assert.Contains("Label \"<size=77>2</size>\"", trick[2]);
		Assert.Contains("Label \"<size=77>1</size>\"", trick[3]);
		Assert.Contains("Label \"<size=77>GO</size>\"", trick[4]);
		Assert.Contains("[v3_btn_multiplayer]", trick[5]);
		// The two readings are zero-padded and of equal length, so an ordinal comparison orders
		// them like times: "00:58" is greater than "00:56". A larger earlier reading shows the
		// trick timer counting down.
		Assert.True(string.CompareOrdinal(Timer(trick[5]), Timer(trick[6])) > 0, Timer(trick[5]) + " then " + Timer(trick[6]));
		Assert.Contains("Label \"Time Out!", trick[7]);

		// The timer shows 00:00 during the 3 s countdown, and 5 s after the click it shows 00:02,
		// so here the race timer counts up.
		string[] race = Run(Player(), Preview("click v3_btn_play"), new[] { "screen", "wait 5", "screen" });
		Assert.Equal("00:00", Timer(race[1]));
		Assert.Equal("00:02", Timer(race[2]));
	}

	[Fact]
	public void JumpGrabAndLandScoresTheTrickButLandingWhileGrabbingBails()
	{
		// The first grab is released after 0.3 s and lands before screen 1 is taken. The second
		// grab is held for 3 s, through the landing.
		string[] screens = Run(Start.NewDataDir(), TRICK, JUMP, new[] { "hold V", "wait 0.3", "release V", "wait 2.5", "screen" },
			JUMP, new[] { "hold V", "wait 3", "screen" });
		Assert.Contains("Label \"Grab\" [v3_trick_name]", screens[1]);
		Assert.Matches("Label \"[1-9]\\d+\" \\[v3_trick_score", screens[1]);
		Assert.Contains("Box \"Game Over\"", screens[2]);
		Assert.Contains("Label \"Release the grab before landing!", screens[2]);
	}

	[Fact]
	public void DeadlySurfaceOrKEndsTheRunWithGameOverAndRRestarts()
	{
		// Preview(..., false) keeps level_2 selected, because that level has the deadly surface.
		string[] screens = Run(Player(), Preview("click v3_btn_play", false), new[] { "wait 4", "touch Player Objects/Obstacles/DeadlySurface", "wait 0.5",
			"screen", "key R", "wait 1", "screen", "wait 4", "key K", "wait 0.5", "screen", "click v3_btn_restart", "wait 1", "screen" });
		Assert.Contains("Box \"Game Over\"", screens[1]);
		Assert.Contains("Label \"You crashed!\\n(hit 'R' to restart)\"", screens[1]);
		// The line for each of the two buttons, home and restart, must end in a bracketed
		// rectangle, and together they must give exactly two matches.
		Assert.Equal(2, Regex.Matches(screens[1], "\\[v3_btn_(home|restart)\\] \\([^)]*\\)\n").Count);
		Assert.Contains("Label \"<size=77>", screens[2]);
		Assert.Contains("Label \"Self-destruction!", screens[3]);
		Assert.DoesNotContain("Game Over", screens[4]);
		Assert.Contains("Label \"<size=77>", screens[4]);
	}

	[Fact]
	public void FinishShowsTheResultAndKeepsTheRunTheTopTenAndTheFinishedState()
	{
		string[] screens = Run(Player(), Preview("click v3_btn_play"), new[] { "wait 5", FINISH, "wait 3", "screen",
			"click v3_btn_replay", "wait 1", "screen", "wait 10", "key Return", "wait 2", "click v3_btn_account", "wait 1", "screen",
			"click Replay", "wait 1", "screen", "click v3_btn_close", "wait 1", "click v3_btn_home", "wait 3", "screen" });
		Assert.Contains("Box \"Completed\"", screens[1]);
		Assert.Matches("Box \"00:0\\d\" \\[v3_score_level_end_box\\]", screens[1]);
		Assert.Matches("Box \"[1-9][\\d.]*\" \\[v3_level_and_xp\\]", screens[1]);
		Assert.Contains("Texture \"ClockGold\"", screens[1]);
		Assert.Contains("Label \"+500XP\"", screens[1]);
		Assert.Contains("Label \"you\"", screens[2]);
		Assert.Contains("Box \"Top 10 (local)\"", screens[3]);
		Assert.Matches("Label \"\\d+,\\d{3}\" \\[v3_score_right\\]", screens[3]);
		Assert.Contains("[v3_btn_pause]", screens[4]);
		// Back on the level list, exactly three gold clock textures of 49 by 49 must appear.
		Assert.Equal(3, Regex.Matches(screens[5], "Texture \"ClockGold\" \\[\\] \\(\\d+,\\d+,49,49\\)").Count);
	}

	[Fact]
	public void HomeGoesBackToTheEditorWhenTheLevelWasPlayedFromThere()
	{
		string dir = Player();
		foreach (string ext in new[] { ".lvl1", ".lvl2" })
		{
			// Copies both level_1 files under the name "mine" so that the editor's Load list has
			// an entry. The later "clickat 905 234" selects that entry.
			File.Copy(Path.Combine(AppContext.BaseDirectory, "Assets", "StreamingAssets", "BuildInLevels", "level_1" + ext), Path.Combine(dir, "mine" + ext));
		}
		string[] screens = Run(dir, new[] { "wait 3", "click Play", "wait 2", "click Level Editor", "wait 3", "click Level", "wait 1",
			"click Load", "wait 1", "clickat 905 234", "wait 2", "click Play", "wait 5", "screen", "click v3_btn_home", "wait 3", "screen" });
		Assert.Contains("[v3_timer]", screens[1]);
		Assert.Contains("Button \"Render Level Icon\"", screens[2]);
	}

	[Fact]
	public void SplitScreenCoopAndVersusEndWhenAllFinishedOrDied()
	{
		string[] join = { "key Space", "key RightShift", "wait 0.5" };
		// The Space and RightShift presses join the two split-screen players before a colour
		// button is picked. Judging by the assertions, white leads to coop here and cyan to
		// versus.
		string[] coop = Run(Player(), Preview("click v3_btn_play_split_screen"), join, new[] { "click v3_btn_white", "wait 7",
			"touch PlayerA Objects/GameLogic/FinishLine", "wait 1", "screen", "touch PlayerB Objects/GameLogic/FinishLine", "wait 3", "screen" });
		Assert.Contains("Label \"Wait for your slow friends.", coop[1]);
		Assert.Contains("coop score:", coop[2]);
		Assert.Contains("Player 2</size>", coop[2]);

		string[] versus = Run(Player(), Preview("click v3_btn_play_split_screen", false), join, new[] { "click v3_btn_cyan", "wait 7",
			"touch PlayerA Objects/Obstacles/DeadlySurface", "wait 1", "screen", "touch PlayerB Objects/GameLogic/FinishLine", "wait 3", "screen" });
		Assert.Contains("Box \"Game Over\"", versus[1]);
		Assert.Contains("Label \"<color=#d03c01ff><size=40>Player 2 won!</size></color>\"", versus[2]);
		Assert.Contains("Box \"<size=27>-DNF-</size>\"", versus[2]);
	}

	[Fact]
	public void TrickVersusWinnerIsTheBestFinisherAndTheOneWhoDiedGetsNoMedals()
	{
		// a changed level file: no XP, so the XP cannot tell the winner
		string dir = Start.NewDataDir("{\"level_1F\":[\"int\",\"1\"],\"level_2H\":[\"string\",\"changed\"]}");
		// Both players jump and grab twice. Then PlayerA dies on the deadly surface and PlayerB
		// finishes.
		string output = Start.Run(dir, Preview("clickat 1032 642", false).Concat(new[] { "key Space", "key RightShift", "wait 0.5",
			"click v3_btn_cyan", "wait 7", "hold Space", "wait 0.1", "release Space", "hold V", "wait 0.5", "release V", "wait 2",
			"hold Space", "wait 0.1", "release Space", "hold V", "wait 0.5", "release V", "wait 2",
			"touch PlayerA Objects/Obstacles/DeadlySurface", "wait 1", "touch PlayerB Objects/GameLogic/FinishLine", "wait 4", "screen" }).ToArray());
		// No negative value may be printed after "milli=".
		Assert.DoesNotContain("milli=-", output);
		string screen = Start.Screens(output)[1];
		Assert.Contains("Player 2 won!", screen);
		// No 30 by 30 gold star may appear with a y between 150 and 169.
		Assert.DoesNotMatch("StarGold\" \\[\\] \\(\\d+,1[5-6]\\d,30,30\\)", screen);
	}

	[Fact]
	public void RestartAfterTheFinishCountsThePlayTimeOnce()
	{
		string dir = Start.NewDataDir();
		Start.Run(dir, TRICK.Concat(new[] { "wait 1", FINISH, "wait 3" }).ToArray());
		// Reads the float stored under "lg6" after one finish, with no restart afterwards.
		string once = Regex.Match(File.ReadAllText(Path.Combine(dir, "PlayerPrefs.json")), "\"lg6\":\\[\"float\",\"([\\d.]+)\"").Groups[1].Value;
		string dir2 = Start.NewDataDir();
		Start.Run(dir2, TRICK.Concat(new[] { "wait 1", FINISH, "wait 3", "key R", "wait 0.5" }).ToArray());
		// A second player restarts with R after the same finish. The stored value must equal the
		// first run's, so the restart does not add the play time again.
		Assert.Contains("\"lg6\":[\"float\",\"" + once + "\"]", File.ReadAllText(Path.Combine(dir2, "PlayerPrefs.json")));
	}
}

/// <summary>
/// The ghost list of a level, with the server stand-in in-process on MissionInfo's fixed address.
/// </summary>
[Collection("server")]
public class PlayGhostTests
{
	[Fact]
	public async Task TheBestRunRidesAlongAsGhostAndTheGhostListNamesYou()
	{
		// This folder holds the server's data. The player plays from a separate new data folder.
		string dir = Start.NewDataDir();
		// someone else's run on the server, so that it lists ghosts for the level
		File.WriteAllText(Path.Combine(dir, "server.json"), "{\"Scores\":{\"level_1Trick\":[{\"Name\":\"bob\",\"Value\":900,\"Time\":"
			+ DateTimeOffset.UtcNow.ToUnixTimeSeconds() + "}]},\"Replays\":{\"level_1Trick\":{\"bob#900\":\"1|0|100|0,0,0,0,0,0,0,0,0;\"}}}");
		// The host listens on the fixed local address that the game calls.
		using (IHost server = GameServer.Create(dir, "http://127.0.0.1:5180/"))
		{
			server.Start();
			string[] screens = PlayTests.Run(Start.NewDataDir(), PlayTests.TRICK, PlayTests.JUMP, new[] { "wait 2", PlayTests.FINISH, "wait 3", "key Return", "wait 2",
				"click v3_btn_restart", "wait 5", "screen", "click v3_btn_multiplayer", "wait 1", "screen" });
			// Stops the server once the run has ended and before the screens are checked.
			await server.StopAsync();
			// The screen prints a newline inside text as a backslash followed by n, so the regex
			// matches a literal backslash.
			Assert.Matches("Label \"you\\\\n[\\d.]+\" \\[v3_ghost_text\\]", screens[1]);
			Assert.Matches("Box \"<size=21>you\\\\n\\d+</size>\"", screens[2]);
			Assert.Contains("Box \"<size=21>bob\\n900</size>\"", screens[2]);
		}
	}
}
