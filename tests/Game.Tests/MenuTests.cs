/*
 * Checks the main menu without a server: the loading screen, settings kept across runs, the How To
 * pages, the Credits and More Games links, the exit prompt, the debug overlay and the pulsing star
 * of an unfinished level. Each test runs Start on a new data folder and checks its text output,
 * either split with Start.Screens or cut with After.
 */
using System;
using Xunit;

/// <summary>
/// The main menu's offline jobs, driven through the start with typed commands.
/// </summary>
public class MenuTests
{
	/// <summary>
	/// Returns the output from the last echo of p_command on, failing the test if it was never
	/// echoed; LastIndexOf matters where a command repeats, as key S does in the debug test.
	/// </summary>
	private static string After(string p_output, string p_command)
	{
		int index = p_output.LastIndexOf("> " + p_command + "\n", StringComparison.Ordinal);
		Assert.True(index >= 0, "command not echoed: " + p_command);
		return p_output.Substring(index);
	}

	[Fact]
	public void LoadingScreenWithGameTipThenMainMenu()
	{
		string output = Start.Run(Start.NewDataDir(), "wait 0.1", "screen", "wait 3", "screen");
		// Everything before the wait 3 echo is the loading phase, where a tip shows and the Play
		// button does not yet.
		string loading = output.Substring(0, output.IndexOf("> wait 3", StringComparison.Ordinal));
		Assert.Contains("Game tip:", loading);
		Assert.DoesNotContain("\"Play\"", loading);
		string menu = After(output, "wait 3");
		foreach (string button in new[] { "Play", "Settings", "How To", "Credits", "More Games" })
		{
			Assert.Contains("Button \"" + button + "\"", menu);
		}
	}

	[Fact]
	public void SettingsAreAppliedAndKeptAfterARestart()
	{
		string data = Start.NewDataDir();
		string output = Start.Run(data, "wait 3", "click Settings", "wait 1", "click 1067x600", "wait 3",
			"click low", "wait 3", "clickat 150 430", "wait 0.5", "screen");
		Assert.Contains("Toggle \"853x480\" [toggle] (25,71,276,40)", After(output, "screen"));

		// A second run on the same folder checks that the resolution, the quality and both slider
		// values were saved.
		string again = After(Start.Run(data, "wait 3", "click Settings", "wait 1", "screen"), "screen");
		Assert.Contains("Toggle on \"1067x600\"", again);
		Assert.Contains("Toggle on \"low\"", again);
		Assert.Contains("Slider \"0.219\"", again);
		Assert.Contains("Slider \"0.6\"", again);
	}

	[Fact]
	public void HowToPagesTurnWithTheArrowsAndHomeReturns()
	{
		string output = Start.Run(Start.NewDataDir(), "wait 3", "click How To", "wait 1", "screen",
			"click v3_btn_right", "wait 1", "screen", "click v3_btn_left", "wait 1", "screen", "click v3_btn_home", "wait 1", "screen");
		string[] screens = Start.Screens(output);
		Assert.Contains("Texture \"Move", screens[1]);
		Assert.Contains("[v3_btn_left] (10,510,95,95) disabled", screens[1]);
		Assert.DoesNotContain("Texture \"Move", screens[2]);
		// The newline right after the rect shows the left arrow is no longer marked disabled on
		// the second page.
		Assert.Contains("[v3_btn_left] (10,510,95,95)\n", screens[2]);
		Assert.Contains("Texture \"Move", screens[3]);
		Assert.Contains("Button \"Play\"", screens[4]);
	}

	[Fact]
	public void CreditsAndMoreGamesOpenTheirPages()
	{
		string output = Start.Run(Start.NewDataDir(), "wait 3", "click Credits", "wait 1", "screen",
			"click Webpage", "click v3_btn_home", "wait 1", "click More Games", "wait 0.5", "screen");
		Assert.Contains("Box \"Credits\"", Start.Screens(output)[1]);
		// Each URL must be logged on the line right after its click echo.
		Assert.Matches("> click Webpage\nOpenURL: http://\\S+\n", output);
		Assert.Matches("> click More Games\nOpenURL: http://\\S+\n", output);
		Assert.Contains("Button \"Play\"", After(output, "screen"));
	}

	[Fact]
	public void EscapeAsksBeforeTheGameExits()
	{
		string output = Start.Run(Start.NewDataDir(), "wait 3", "key Escape", "wait 0.5", "screen",
			"click v3_btn_close", "wait 0.5", "screen", "key Escape", "wait 0.5", "click v3_btn_accept", "wait 1", "screen");
		string[] screens = Start.Screens(output);
		Assert.Contains("Box \"Exit Game?\"", screens[1]);
		Assert.DoesNotContain("Exit Game?", screens[2]);
		Assert.Contains("Button \"Play\"", screens[2]);
		// Index 0 holds the output before the first screen, so three screen commands would give
		// four parts; three parts means the last one never ran, as accepting the prompt quit the
		// game.
		Assert.Equal(3, screens.Length);
	}

	[Fact]
	public void DebugOverlayOpensWithItsCodeAndRunsCodes()
	{
		// A, W, D, S once opens the overlay; the doubled sequence afterward runs the printUrls
		// code.
		string output = Start.Run(Start.NewDataDir(), "wait 3", "key A", "key W", "key D", "key S", "wait 0.1", "screen",
			"key A", "key A", "key W", "key W", "key D", "key D", "key S", "key S", "wait 0.2");
		Assert.Matches("Label \"DEBUG: \\d+ FPS\\t\\t1280x720\\\\n", After(output, "screen"));
		Assert.Contains("exec: printUrls", After(output, "key S"));
	}

	[Fact]
	public void UnfinishedLevelStarStillPulsesAfterHalfAnHour()
	{
		// After 1800 seconds three dumps are taken 0.2 seconds apart, so a moving star shows at
		// least one change of rect.
		string output = Start.Run(Start.NewDataDir(Start.LEVEL_1_FINISHED), "wait 3", "click Play", "wait 1800",
			"screen", "wait 0.2", "screen", "wait 0.2", "screen");
		string[] screens = Start.Screens(output);
		string[] stars = new string[3];
		for (int i = 0; i < stars.Length; i++)
		{
			string screen = screens[i + 1];
			// The last IconStar texture is used; its line up to the newline holds its rect.
			int index = screen.LastIndexOf("Texture \"IconStar\"", StringComparison.Ordinal);
			Assert.True(index >= 0, "no star drawn");
			stars[i] = screen.Substring(index, screen.IndexOf('\n', index) - index);
		}
		// Fails only when all three rects are equal, so any movement passes.
		Assert.False(stars[0] == stars[1] && stars[1] == stars[2], "the star's rect stays " + stars[0]);
	}
}
