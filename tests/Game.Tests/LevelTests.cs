/*
 * Drives the game through Start with scripted commands and checks the text dumps its screen
 * commands produce: the first play of a new data folder, the Play window's level carousel with its
 * locks and medals, the level preview popup, and the character XP unlock. Each test builds a data
 * folder with Start.NewDataDir, runs commands against it and reads Start.Screens, where index 1
 * holds the first dump. Running twice on one folder checks what the game saved between runs. The
 * version test adds a local GameServer and a level file the game must refuse.
 */
using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using Microsoft.Extensions.Hosting;
using Xunit;

/// <summary>
/// The built-in levels, the Play window, the level preview popup and the characters, driven through the start.
/// </summary>
public class LevelTests
{
	// the carousel's own arrows (the first pair of arrows belongs to the character selection)
	private const string LEFT = "clickat 596 410", RIGHT = "clickat 1007 410";

	/// <summary>A player who finished level_1 with three race medals and who saved the playable level "mine" (a copy of level_3).</summary>
	private static string Player()
	{
		// The JSON seeds saved values as a name mapped to a [type, value] pair.
		string dir = Start.NewDataDir("{\"level_1F\":[\"int\",\"1\"],\"level_1RaceMM\":[\"int\",\"3\"]}");
		foreach (string ext in new[] { ".lvl1", ".lvl2" })
		{
			// Copies level_3's file pair from the built-in levels under the test binaries' folder,
			// so Player needs those assets copied next to the tests.
			File.Copy(Path.Combine(AppContext.BaseDirectory, "Assets", "StreamingAssets", "BuildInLevels", "level_3" + ext), Path.Combine(dir, "mine" + ext));
		}
		return dir;
	}


	[Fact]
	public void FirstPlayStartsLevel1InTrickModeAndOnceFinishedPlayOpensThePlayWindow()
	{
		string data = Start.NewDataDir();
		string output = Start.Run(data, "wait 3", "click Play", "wait 5", "screen", "touch Player Objects/GameLogic/FinishLine", "wait 3", "screen");
		// Only the output before the click Play echo is searched for ERROR, so startup and the
		// menu must log none; later errors are not checked here.
		Assert.DoesNotContain("ERROR", output.Substring(0, output.IndexOf("> click Play", StringComparison.Ordinal)));
		string[] screens = Start.Screens(output);
		// The pattern accepts any reading from 01:50 to 01:59, which leaves room for timing jitter
		// in the five-second wait.
		Assert.Matches("Box \"01:5\\d\" \\[v3_timer\\]", screens[1]);
		Assert.Contains("Box \"Completed\"", screens[2]);

		// A second run on the same folder sees the saved finish, so Play opens the Play window
		// with the Level Editor and Multiplayer entries instead of starting level 1.
		string again = Start.Run(data, "wait 3", "click Play", "wait 1", "screen");
		Assert.Contains("Box \"Level\\nEditor\" [v3_btn_box]", again);
		Assert.Contains("Button \"Multiplayer\"", again);
	}

	[Fact]
	public void PlayWindowCarouselListsTheLevelsLocksAndMedals()
	{
		// SelectMany flattens the repeated pair into four RIGHT clicks, each followed by a
		// one-second wait, giving five dumps: the start, after LEFT, after two RIGHTs and click
		// none, after four more RIGHTs, and after one last RIGHT.
		string output = Start.Run(Player(), new[] { "wait 3", "click Play", "wait 2", "screen", LEFT, "wait 1", "screen", RIGHT, "wait 1", RIGHT, "wait 1", "click none", "wait 0.5", "screen" }
			.Concat(Enumerable.Repeat(new[] { RIGHT, "wait 1" }, 4).SelectMany(c => c)).Concat(new[] { "screen", RIGHT, "wait 1", "screen" }).ToArray());
		string[] screens = Start.Screens(output);
		Assert.Contains("Box \"Level\\nEditor\" [v3_btn_box] (516,344,175,134)", screens[1]);
		// Three gold clocks at x 582 match the three race medals saved by Player.
		Assert.Equal(3, Regex.Matches(screens[1], "Texture \"ClockGold\" \\[\\] \\(582,\\d+,49,49\\)").Count);
		Assert.Contains("Box \"Level\\nEditor\" [v3_btn_box]", screens[2]);
		Assert.Contains("Box \"\" [v3_image_overlay_grey] (645,254,313,313)", screens[3]);
		Assert.Contains("Box \"Finish all preceding levels to unlock!\"", screens[3]);
		Assert.Contains("Box \"\" [v3_image_overlay] (645,254,313,313)", screens[4]);
		Assert.Contains("Box \"Community\\nLevels\" [v3_btn_box] (756,293,308,235)", screens[4]);
		Assert.Contains("Box \"Community\\nLevels\" [v3_btn_box] (597,254,411,313)", screens[5]);
		// The right arrow is disabled in the last dump, so Community Levels is the carousel's
		// final entry.
		Assert.Contains("Button \"\" [v3_btn_right] (960,363,95,95) disabled", screens[5]);
	}

	[Fact]
	public void LevelPreviewShowsRaceAndTrickWithMedalsAndTargets()
	{
		// The first dump follows LEFT and the second follows closing that popup and moving RIGHT,
		// so they show level 1's and level 2's previews.
		string output = Start.Run(Player(), "wait 3", "click Play", "wait 2", LEFT, "wait 1", "click none", "wait 1", "screen", "click v3_btn_close", "wait 1", RIGHT, "wait 1", "click none", "wait 1", "screen");
		string[] screens = Start.Screens(output);
		Assert.Contains("Label \"<size=35>level 1</size>\"", screens[1]);
		Assert.Contains("Box \"Race\" [v3_box_head_small]", screens[1]);
		Assert.Contains("Box \"Trick\" [v3_box_head_small]", screens[1]);
		Assert.Equal(2, Regex.Matches(screens[1], "Button \"\" \\[v3_btn_play\\]").Count);
		// Three gold clocks in the race column and three grey stars in the trick column fit three
		// race medals and no trick medals in Player's data.
		Assert.Equal(3, Regex.Matches(screens[1], "Texture \"ClockGold\" \\[\\] \\(142,\\d+,65,65\\)").Count);
		Assert.Equal(3, Regex.Matches(screens[1], "Texture \"StarGrey\" \\[\\] \\(1074,\\d+,65,65\\)").Count);
		// Each target is matched as the text just before a closing size tag, so it must be the
		// whole value shown in its label.
		foreach (string target in new[] { "00:56", "01:24", "02:48", "11605", "5802", "1740" })
		{
			Assert.Contains(">" + target + "</size>", screens[1]);
		}
		Assert.Contains("Label \"<size=35>level 2</size>\"", screens[2]);
		// Level 2 has no saved medals, so no gold clock is drawn.
		Assert.DoesNotContain("ClockGold", screens[2]);
	}

	[Fact]
	public void CharacterArrowsShowTheXPNeededAndReachingItUnlocksOnce()
	{
		// 5900 XP collected so far (a plain value, as older saves kept it): the first character needs 5903
		string data = Start.NewDataDir("{\"level_1F\":[\"int\",\"1\"],\"g4\":[\"int\",\"5900\"]}");
		// Finishing the level in this run adds 500 XP, lifting 5900 past the 5903 needed; the
		// unlock is only checked on the next start.
		string before = Start.Run(data, "wait 3", "click Play", "wait 2", "screen", "clickat 367 371", "wait 1", "screen", LEFT, "wait 1", "click none", "wait 1",
			"click v3_btn_play", "wait 5", "touch Player Objects/GameLogic/FinishLine", "wait 6", "screen");
		string[] screens = Start.Screens(before);
		Assert.Contains("Button \"\" [v3_btn_left] (96,324,95,95) disabled", screens[1]);
		// The XP values use a dot as thousands separator, and the needed amount is coloured.
		Assert.Contains("Label \"<size=19>5.900/<color=#d03c01ff>5.903 XP</color></size>\"", screens[2]);
		Assert.Contains("Label \"+500XP\"", screens[3]);

		// The popup shows in the first dump after Play; once it is closed the XP label is gone,
		// and a third start shows no popup, so the unlock is announced once.
		string unlocked = Start.Run(data, "wait 3", "click Play", "wait 3", "screen", "click v3_btn_close", "wait 1", "clickat 367 371", "wait 1", "screen");
		Assert.Contains("Box \"Character Unlocked!\"", Start.Screens(unlocked)[1]);
		Assert.DoesNotContain(" XP</color>", Start.Screens(unlocked)[2]);
		Assert.DoesNotContain("Character Unlocked!", Start.Run(data, "wait 3", "click Play", "wait 3", "screen"));
	}
}

/// <summary>
/// A downloaded community level whose file version this game cannot read (needs the server stand-in).
/// </summary>
[Collection("server")]
public class LevelVersionTests
{
	[Fact]
	public async Task UnsupportedLevelVersionShowsVersionError()
	{
		// Start.LEVEL_1_FINISHED makes Play open the Play window, from which the community list is
		// reached.
		string server = Start.NewDataDir(), data = Start.NewDataDir(Start.LEVEL_1_FINISHED);
		// The server lists Future with one download and 1000 bytes, while its files already sit in
		// the player's data folder as if downloaded.
		File.WriteAllText(Path.Combine(server, "server.json"), "{\"Levels\":{\"Future\":{\"Downloads\":1,\"Bytes\":1000}}}");
		string level = Path.Combine(AppContext.BaseDirectory, "Assets", "StreamingAssets", "BuildInLevels", "level_3");
		File.Copy(level + ".lvl1", Path.Combine(data, "Future.lvl1"));
		MemoryStream meta = new MemoryStream();
		// The .lvl2 text is decompressed, its first byte set to 2 and compressed back, leaving the
		// .lvl1 copy untouched; the game must then refuse the level with a version error.
		UtilityCompression.Decompress(File.ReadAllText(level + ".lvl2")).CopyTo(meta);
		byte[] bytes = meta.ToArray();
		bytes[0] = 2;
		File.WriteAllText(Path.Combine(data, "Future.lvl2"), UtilityCompression.Compress(bytes));
		// Same fixed address as OnlineTests; the shared server collection keeps xUnit from running
		// these classes at once, so only one host binds it.
		IHost host = GameServer.Create(server, "http://127.0.0.1:5180/");
		host.Start();
		try
		{
			string output = Start.Run(data, "wait 3", "click Play", "wait 1", "click v3_btn_community", "wait 2", "clickat 1167 297", "wait 1", "screen");
			Assert.Contains("Box \"<color=#d03c01ff>Version Error</color>\"", output);
			Assert.Contains("Please update game to play this level...", output);
		}
		finally
		{
			// Stopping in finally frees the address even when an assertion fails.
			await host.StopAsync();
			host.Dispose();
		}
	}
}

