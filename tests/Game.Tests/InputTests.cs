/*
 * Tests the game's input end to end: each test runs the host with a command script, splits the
 * printed output at each screen command and asserts on the widgets shown or on the replay the run
 * saved. The touch, joystick and tilt rides share one path. Ride builds the level_1 command
 * sequence from six press and release commands, and Replay takes the level_1TrickR string out of
 * PlayerPrefs.json. AssertRidden then checks the last two screens for the trick labels and
 * compares the replay with s_keyboardReplay. That baseline is an unsteered keyboard ride, built
 * lazily at most once in the test process by whichever test reads it first. Remapping tests check
 * the binding slots through Slot, which renders the expected start of a button's printed line.
 */
using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

/// <summary>
/// Control mode, key and pad remapping, split-screen joining and the menu keys, driven through the start.
/// </summary>
public class InputTests
{
	/// <summary>
	/// Opens the input page: from the start menu through Settings to the input settings button,
	/// waiting after each click so the next window has loaded.
	/// </summary>
	private static readonly string[] s_inputSettings = { "wait 3", "click Settings", "wait 1", "click v3_btn_settings", "wait 1" };

	/// <summary>
	/// Renders a printed button line only up to its x,y position and leaves width and height open,
	/// so Contains matches any size; an empty p_text gives an unlabelled slot, and Slot("J", 240,
	/// 534) gives Button "&lt;size=27&gt;J&lt;/size&gt;" [Button] (240,534, for example.
	/// </summary>
	private static string Slot(string p_text, int p_x, int p_y)
	{
		return "Button \"" + (p_text == "" ? "" : "<size=27>" + p_text + "</size>") + "\" [Button] (" + p_x + "," + p_y + ",";
	}

	[Fact]
	public void ControlModeHasTheKeyboardSelectedAndTheTouchModesToChoose()
	{
		string output = Start.Run(Start.NewDataDir(), "wait 3", "click Settings", "wait 1", "screen");
		Assert.DoesNotContain("touchscreen not found", output);
		// The trailing newline requires this line to end right after the size, so the ctrl mode
		// button is not marked disabled, unlike the keyboard button below.
		Assert.Contains("Button \"\" [v3_button_ctrl_mode] (391,219,420,174)\n", output);
		Assert.Contains("Button \"\" [v3_keyboard_ctrl_mode] (811,393,420,174) disabled", output);
		Assert.Contains("Toggle on \"always accelerate\"", output);
	}

	/// <summary>
	/// level_1 ridden from its start: a jump, a jump with a grab (a screen after each jump), a steer, the finish.
	/// Each action is a command that presses and one that lets go, one frame each.
	/// </summary>
	private static string[] Ride(string p_steer, string p_steerEnd, string p_jump, string p_jumpEnd, string p_grab, string p_grabEnd)
	{
		// The first command of PlayTests.TRICK is skipped and each caller puts its own opening
		// commands first. The two screen commands here are the last of the ride, so AssertRidden
		// reads them as the final two screens.
		return [.. PlayTests.TRICK.Skip(1), p_jump, "wait 0.1", p_jumpEnd, "wait 2", "screen", p_jump, "wait 0.1", p_jumpEnd,
			p_grab, "wait 0.3", p_grabEnd, "wait 2.5", "screen", p_steer, "wait 1", p_steerEnd, "wait 1", PlayTests.FINISH, "wait 3"];
	}

	/// <summary>The stored replay of the run on level_1 (the rider's path).</summary>
	private static string Replay(string p_dataDir)
	{
		// Takes the first capture of the level_1TrickR string entry; if the entry is missing the
		// match fails and Groups[1].Value is an empty string.
		return Regex.Match(File.ReadAllText(Path.Combine(p_dataDir, "PlayerPrefs.json")), "\"level_1TrickR\":\\[\"string\",\"([^\"]+)\"").Groups[1].Value;
	}

	/// <summary>The replay of the ride with the keyboard, jumping and grabbing at the same frames as the touch rides and not steering.</summary>
	private static readonly Lazy<string> s_keyboardReplay = new Lazy<string>(() =>
	{
		string data = Start.NewDataDir();
		// wait 0 in both steer slots means no steering at all; Space and V are held for the same
		// waits as the touch fingers, so jump and grab fall on the same frames as in the other
		// rides.
		Start.Run(data, ["wait 3", .. Ride("wait 0", "wait 0", "hold Space", "release Space", "hold V", "release V")]);
		return Replay(data);
	});

	/// <summary>Asserts that the ride's jump and grab scored and that its steering changed the path.</summary>
	private static void AssertRidden(string[] p_screens, string p_dataDir)
	{
		// The second to last screen comes after the plain jump, the last after the jump with a
		// grab.
		Assert.Contains("Label \"Jump\" [v3_trick_name]", p_screens[p_screens.Length - 2]);
		Assert.Contains("Label \"Grab\" [v3_trick_name]", p_screens[p_screens.Length - 1]);
		// A path that differs from the unsteered keyboard ride shows that the steer command took
		// effect.
		Assert.NotEqual(s_keyboardReplay.Value, Replay(p_dataDir));
	}

	[Fact]
	public void TouchButtonsShowOnTheChosenSideAndSteerJumpAndGrab()
	{
		string data = Start.NewDataDir();
		// Screen 1 is taken after the ctrl mode button is clicked and screen 2 after simple layout
		// and right are clicked; the ride adds screens 3 and 4. Against screen 2, finger 1 at
		// (1200,650) falls inside the right box (1141..1280, 581..720) and finger 2 at (100,620)
		// inside the jump box (0..198, 522..720).
		string[] screens = Start.Screens(Start.Run(data, ["wait 3", "click Settings", "wait 1", "click v3_button_ctrl_mode", "screen",
			"click simple layout", "click right", "screen", "wait 1", "click v3_btn_home", "wait 1",
			.. Ride("finger 1 1200 650", "lift 1", "finger 2 100 620", "lift 2", "finger 3 280 650", "lift 3")]));
		// the simple layout on the left: big left and right only; jump and grab on the right
		Assert.Contains("Box \"left\" [box] (0,522,198,198)", screens[1]);
		Assert.Contains("Box \"right\" [box] (218,522,198,198)", screens[1]);
		Assert.DoesNotContain("speed up", screens[1]);
		Assert.Contains("Box \"jump\" [box] (1082,522,198,198)", screens[1]);
		// the other layout on the right: small, set like the arrow keys; jump and grab on the left
		Assert.Contains("Box \"left\" [box] (825,581,139,139)", screens[2]);
		Assert.Contains("Box \"speed up\" [box] (983,423,139,139)", screens[2]);
		Assert.Contains("Box \"slow down\" [box] (983,581,139,139)", screens[2]);
		Assert.Contains("Box \"right\" [box] (1141,581,139,139)", screens[2]);
		Assert.Contains("Box \"jump\" [box] (0,522,198,198)", screens[2]);
		AssertRidden(screens, data);
	}

	[Fact]
	public void JoystickKeepsItsSizeAndSideAfterARestartAndSteersWithTheFingersOffset()
	{
		string data = Start.NewDataDir();
		// Screen 1 shows the joystick after the touch ctrl mode is chosen and screen 2 after the
		// two clickat commands; the boxes printed there are checked below.
		string first = Start.Run(data, "wait 3", "click Settings", "wait 1", "click v3_touch_ctrl_mode", "screen", "clickat 948 316", "clickat 1154 361", "screen");
		Assert.Contains("Box \"joystick\" [box] (0,320,400,400)", Start.Screens(first)[1]);
		Assert.Contains("Box \"joystick\" [box] (956,396,324,324)", Start.Screens(first)[2]);

		// The second run reuses the same data folder, so screen 1 shows the kept choice. Finger 1
		// at (1248,558) lies in the joystick box (956..1280, 396..720), 130 to the right of its
		// centre at (1118,558).
		string[] screens = Start.Screens(Start.Run(data, ["wait 3", "click Settings", "wait 1", "screen", "click v3_btn_home", "wait 1",
			.. Ride("finger 1 1248 558", "lift 1", "finger 2 100 620", "lift 2", "finger 3 280 650", "lift 3")]));
		Assert.Contains("Button \"\" [v3_touch_ctrl_mode] (811,219,420,174) disabled", screens[1]);
		Assert.Contains("Toggle on \"right\" [toggle] (1087,337,134,48)", screens[1]);
		Assert.Contains("Box \"joystick\" [box] (956,396,324,324)", screens[2]);
		AssertRidden(screens, data);
	}

	[Fact]
	public void TiltSteersAwayFromTheTiltCalibratedWhenTheControlWasMade()
	{
		// The tilt command comes before the tilt ctrl mode is chosen, so that reading is the one
		// in place when the control is made.
		string[] tilt = { "tilt 0.2 0 -0.98", "wait 3", "click Settings", "wait 1", "click v3_tilt_ctrl_mode", "wait 1", "click v3_btn_home", "wait 1" };
		string held = Start.NewDataDir(), steered = Start.NewDataDir();
		// The steer slots are waits, so the device stays at the starting tilt for the whole ride;
		// jump and grab are taken by fingers 2 and 3.
		Start.Run(held, [.. tilt, .. Ride("wait 0", "wait 0", "finger 2 1180 620", "lift 2", "finger 3 990 650", "lift 3")]);
		// held at the calibrated tilt the rider goes as straight as with no key pressed
		Assert.Equal(s_keyboardReplay.Value, Replay(held));
		// The steer command changes the first tilt value and its end command restores the starting
		// reading.
		string[] screens = Start.Screens(Start.Run(steered, [.. tilt,
			.. Ride("tilt 0.35 0 -0.94", "tilt 0.2 0 -0.98", "finger 2 1180 620", "lift 2", "finger 3 990 650", "lift 3")]));
		AssertRidden(screens, steered);
	}

	[Fact]
	public void AlwaysAccelerateOffGivesAnotherRunWithTheSameKeys()
	{
		string data = Start.NewDataDir();
		// Same keys and frames as the baseline, with always accelerate switched off first, so a
		// different replay shows that the toggle changed the ride.
		Start.Run(data, ["wait 3", "click Settings", "wait 1", "click always accelerate", "wait 1", "click v3_btn_home", "wait 1",
			.. Ride("wait 0", "wait 0", "hold Space", "release Space", "hold V", "release V")]);
		Assert.NotEqual(s_keyboardReplay.Value, Replay(data));
	}

	[Fact]
	public void KeysAreRemappedAndClearedAndKeptAfterARestart()
	{
		string data = Start.NewDataDir();
		// Space is clicked and given J, W is clicked and given F12, and the S slot is deleted.
		// Screen 1 is the input page and screen 2 the waiting prompt after Space is clicked.
		string output = Start.Run(data, [.. s_inputSettings, "screen", "click Space", "wait 0.3", "screen", "key J", "wait 0.3",
			"click >W<", "wait 0.3", "key F12", "wait 0.3", "click >S<", "wait 0.3", "click v3_btn_delete", "wait 0.3"]);
		string[] screens = Start.Screens(output);
		foreach (string tab in new[] { "v3_btn_account", "\"1\"", "\"2\"", "\"3\"", "\"4\"" })
		{
			Assert.Contains(tab, screens[1]);
		}
		Assert.Contains("Label \"Press any key...\"", screens[2]);

		// after a restart the slots are kept and the player jumps with J, no longer with Space
		string[] again = Start.Screens(Start.Run(data, [.. s_inputSettings, "screen", "click v3_btn_accept", "wait 0.5", "click v3_btn_home", "wait 1",
			"click Play", "wait 6", "hold Space", "wait 0.1", "release Space", "wait 2", "screen", "hold J", "wait 0.1", "release J", "wait 2", "screen"]));
		// The second run reuses the folder, so these slots come from the first run's changes.
		Assert.Contains(Slot("J", 240, 534), again[1]);
		Assert.Contains(Slot("", 435, 274), again[1]);
		Assert.Contains(Slot("", 435, 339), again[1]);
		Assert.Contains(Slot("D", 435, 404), again[1]);
		// Screen 2 follows the Space press and screen 3 the J press; only the J press scores a
		// jump.
		Assert.DoesNotContain("Label \"Jump\"", again[2]);
		Assert.Contains("Label \"Jump\" [v3_trick_name]", again[3]);
	}

	/// <summary>One key of a saved keyboard map (action id, pole, key).</summary>
	private static string SavedKey(int p_actionId, string p_pole, string p_key)
	{
		// Renders one ActionElementMap element; SavedKey(2, "Positive", "Space") gives
		// actionId='2', axisContribution='Positive' and keyCode='Space'.
		return "<ActionElementMap actionId='" + p_actionId + "' elementType='Button' elementIdentifierId='0' axisRange='Full' invert='false' axisContribution='"
			+ p_pole + "' keyCode='" + p_key + "' modifierKeyFlags='None' />";
	}

	[Fact]
	public void ASlotWithoutAKeyInASavedMapTakesAKeyOrIsCleared()
	{
		// a saved map of SINGLE with one key an action: the second slots have no element map
		string map = "<KeyboardMap categoryId='0' layoutId='0'>" + SavedKey(1, "Positive", "UpArrow") + SavedKey(1, "Negative", "DownArrow")
			+ SavedKey(0, "Positive", "RightArrow") + SavedKey(0, "Negative", "LeftArrow") + SavedKey(2, "Positive", "Space") + SavedKey(3, "Positive", "V") + "</KeyboardMap>";
		// The map is written to PlayerPrefs.json under its preferences key before the first run,
		// so the host starts with this keyboard map.
		string data = Start.NewDataDir("{\"s100&pN=SINGLE&dT=ControllerMap&cMT=KeyboardMap&cId=0&lId=0&hId=Keyboard\":[\"string\",\"" + map + "\"]}");
		// (500,560) is 65 right of and 26 below the slot at (435,534), and (500,625) lies the same
		// way from the slot at (435,599); J goes to the first slot and F12 to the second.
		string[] screens = Start.Screens(Start.Run(data, [.. s_inputSettings, "screen", "clickat 500 560", "wait 0.3", "key J", "wait 0.3",
			"clickat 500 625", "wait 0.3", "key F12", "wait 0.3", "screen"]));
		Assert.Contains(Slot("", 435, 534), screens[1]);
		Assert.Contains(Slot("Space", 240, 534), screens[2]);
		Assert.Contains(Slot("J", 435, 534), screens[2]);
		Assert.Contains(Slot("V", 240, 599), screens[2]);
		Assert.Contains(Slot("", 435, 599), screens[2]);
	}

	[Fact]
	public void APadIsAssignedRemappedAndFollowsItsPlug()
	{
		// Screen 1 comes after tab 2 is chosen, screen 2 after pad button 3 assigns the pad,
		// screen 3 after the remaps and the delete, screen 4 after the unplug, and screen 5 after
		// the pad is plugged in again.
		string output = Start.Run(Start.NewDataDir(), [.. s_inputSettings, "pad connect Pad X", "click 2", "wait 0.3", "screen",
			"pad button 0 3", "wait 0.3", "screen", "click Axis 1", "wait 0.3", "pad axis 0 2 -0.9", "wait 0.3", "pad axis 0 2 0",
			"click Button 0", "wait 0.3", "pad button 0 5", "wait 0.3", "click Button 1", "wait 0.3", "click v3_btn_delete", "wait 0.3", "screen",
			"pad disconnect 0", "wait 0.3", "screen", "pad connect Pad X", "wait 0.3", "screen"]);
		string[] screens = Start.Screens(output);
		Assert.Contains("Label \"not assigned\"", screens[1]);
		Assert.Contains("Label \"Press any joystick button...", screens[1]);
		Assert.Contains("Label \"Pad X\"", screens[2]);
		Assert.Contains("Button \"<size=21>Right Control</size>\"", screens[2]);
		Assert.Contains("Button \"<size=27>Button 1</size>\" [Button] (855,529,", screens[2]);
		// Axis 1 was remapped while pad 0 held axis 2 at -0.9, and the slot shows Axis 2 inverted.
		Assert.Contains("Button \"<size=21>Axis 2 (inverted)</size>\" [Button] (915,334,", screens[3]);
		Assert.Contains(Slot("Button 5", 855, 464), screens[3]);
		Assert.Contains(Slot("", 855, 529), screens[3]);
		Assert.Contains("Label \"not assigned\"", screens[4]);
		Assert.Contains("Label \"Pad X\"", screens[5]);
		Assert.Contains(Slot("Button 5", 855, 464), screens[5]);
	}

	[Fact]
	public void ARemappedPadGetsItsOwnMapBackAfterARestartAndOtherPadsTheDefault()
	{
		string data = Start.NewDataDir();
		// The first run remaps Button 0 to Button 5 on Pad X in this folder. The second run
		// connects Pad X and Pad Y, so screen 1 shows Pad X's kept map and screen 2 shows Pad Y
		// with Button 0.
		Start.Run(data, [.. s_inputSettings, "pad connect Pad X", "pad button 0 3", "wait 0.3", "click Button 0", "wait 0.3", "pad button 0 5", "wait 0.3"]);
		string output = Start.Run(data, [.. s_inputSettings, "pad connect Pad X", "pad connect Pad Y", "pad button 0 3", "wait 0.3", "screen",
			"click v3_btn_close", "wait 0.3", "pad button 1 3", "wait 0.3", "screen"]);
		string[] screens = Start.Screens(output);
		Assert.Contains(Slot("Button 5", 855, 464), screens[1]);
		Assert.Contains("Label \"Pad Y\"", screens[2]);
		Assert.Contains(Slot("Button 0", 855, 464), screens[2]);
	}

	[Fact]
	public void SplitScreenPlayersJoinWithTheirJumpKeyOrAPadAndTwoStartTheChosenMode()
	{
		string data = Start.NewDataDir(Start.LEVEL_1_FINISHED);
		// Screen 1 is the join page. Screen 2 comes after Space joins P1 and a play click with one
		// player shows the error. Screen 3 follows the pad joining as P2, screen 4 a player
		// touching the deadly surface, and screen 5 a return visit.
		string output = Start.Run(data, "wait 3", "click Play", "wait 1", "click none", "wait 1", "click v3_btn_play_split_screen", "wait 1", "screen",
			"key Space", "wait 0.3", "click v3_btn_white", "wait 0.3", "screen", "pad connect Pad X", "pad button 0 0", "wait 0.3", "screen",
			"click v3_btn_white", "wait 5", "touch PlayerA Objects/Obstacles/DeadlySurface", "wait 1", "screen",
			"click v3_btn_home", "wait 4", "click none", "wait 1", "click v3_btn_play_split_screen", "wait 1", "key Space", "pad button 0 0", "wait 0.3", "screen");
		string[] screens = Start.Screens(output);
		Assert.Contains("Box \"Split Screen\"", screens[1]);
		Assert.Contains("Box \"P1: 'Space'/any joystick button to join\"", screens[1]);
		Assert.Contains("Box \"<color=#cf3c00ff>P1: joined\\nKeyboard</color>\"", screens[2]);
		Assert.Contains("Box \"At least two players must join to play in split screen mode!\" [v3_error_message_box]", screens[2]);
		Assert.Contains("Box \"<color=#cf3c00ff>P2: joined\\nPad X</color>\"", screens[3]);
		Assert.Contains("Box \"P3: 'Keypad 0'/any joystick button to join\"", screens[3]);
		Assert.Contains("All players have to reach the finish!", screens[4]);
		// on the next visit the pad joins again
		Assert.Contains("Box \"<color=#cf3c00ff>P2: joined\\nPad X</color>\"", screens[5]);
	}

	[Fact]
	public void ReturnOrThePadsContinueButtonContinuesAndROrItsRestartButtonRestarts()
	{
		string finish = "touch Player Objects/GameLogic/FinishLine";
		// Screen 1 comes after the finish, 2 after pad button 7, and 3 after R. Screen 4 comes
		// after Return on a second finish, and 5 after pad button 6.
		string output = Start.Run(Start.NewDataDir(), "wait 3", "pad connect Pad X", "click Play", "wait 5", finish, "wait 3", "screen",
			"pad button 0 7", "wait 1", "screen", "key R", "wait 1", "screen", "wait 5", finish, "wait 3", "key Return", "wait 1", "screen",
			"pad button 0 6", "wait 1", "screen");
		string[] screens = Start.Screens(output);
		Assert.Contains("Box \"Completed\"", screens[1]);
		Assert.Contains("Box \"Highscores\"", screens[2]);
		Assert.DoesNotContain("Completed", screens[2]);
		// The size 77 label 2 appears on the screens that follow each restart.
		Assert.Contains("Label \"<size=77>2</size>\"", screens[3]);
		Assert.Contains("Box \"Highscores\"", screens[4]);
		Assert.Contains("Label \"<size=77>2</size>\"", screens[5]);
		Assert.DoesNotContain("Highscores", screens[5]);
	}
}
