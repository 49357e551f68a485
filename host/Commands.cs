// The typed commands of the start (see README): each one feeds the engine stand-in and steps frames.
using System;
using System.Globalization;
using Rewired;
using UnityEngine;

public static class Commands
{
	/// <summary>
	/// Runs one command line. Returns false when the program should end.
	/// </summary>
	public static bool Run(string p_line)
	{
		// The line splits once at the first space: "clickat 10 20" gives the command "clickat",
		// arg "10 20" and args ["10","20"]; a bare "screen" gives an empty arg and an empty args
		// array, so commands that index args need enough words after them.
		string[] parts = p_line.Split(' ', 2);
		string arg = parts.Length > 1 ? parts[1].Trim() : string.Empty;
		string[] args = arg.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		switch (parts[0])
		{
			case "screen": PrintScreen(); return true;
			case "click": return Click(arg);
			// Clicking at a point steps two frames, the same count as a click found by text.
			case "clickat": HostInput.Click(F(args[0]), F(args[1])); return Frames(2);
			case "type": HostInput.Type(arg); return Frames(1);
			// The key is held for one frame and released for another; if a quit is requested
			// during the first frame, the second Frames call steps nothing and returns false.
			case "key": HostInput.KeyDown(Key(arg)); Frames(1); HostInput.KeyUp(Key(arg)); return Frames(1);
			case "hold": HostInput.KeyDown(Key(arg)); return Frames(1);
			case "release": HostInput.KeyUp(Key(arg)); return Frames(1);
			case "mouse": HostInput.MouseMove(F(args[0]), F(args[1])); return Frames(1);
			case "mousedown": HostInput.MouseButton(0, true); return Frames(1);
			case "mouseup": HostInput.MouseButton(0, false); return Frames(1);
			case "touch": return Touch(args[0], args[1]);
			case "tap": HostInput.Tap(F(args[0]), F(args[1])); return Frames(1);
			case "finger": HostInput.Finger(int.Parse(args[0]), F(args[1]), F(args[2])); return Frames(1);
			// The whole argument is parsed as the finger number; an unknown finger is reported and
			// a frame is still stepped.
			case "lift": if (!HostInput.FingerUp(int.Parse(arg))) { Console.WriteLine("no finger: " + arg); } return Frames(1);
			case "tilt": HostInput.Tilt(F(args[0]), F(args[1]), F(args[2])); return Frames(1);
			case "pad": return Pad(args);
			// Seconds become frames at 60 per second with at least one frame: "wait 0.5" steps 30
			// frames, and "wait 0" steps 1.
			case "wait": return Frames(Mathf.Max(1, Mathf.RoundToInt(F(arg) * 60f)));
			case "quit": return false;
			default: Console.WriteLine("unknown command: " + parts[0]); return true;
		}
	}

	/// <summary>
	/// Takes the first enabled control of the last frame whose text contains p_text (ordinal,
	/// case-sensitive), using the style when the text is empty, and clicks its rectangle's centre.
	/// </summary>
	private static bool Click(string p_text)
	{
		foreach (GuiControl control in HostInput.LastFrame)
		{
			string text = string.IsNullOrEmpty(control.Text) ? control.Style : control.Text;
			if (control.Enabled && text != null && text.Contains(p_text))
			{
				HostInput.Click(control.ScreenRect.center.x, control.ScreenRect.center.y);
				return Frames(2);
			}
		}
		Console.WriteLine("no control with text: " + p_text);
		return true;
	}

	/// <summary>
	/// Delivers a contact between two objects: OnTriggerEnter when either collider is a trigger, else OnCollisionEnter.
	/// </summary>
	private static bool Touch(string p_path1, string p_path2)
	{
		GameObject a = GameObject.Find(p_path1);
		GameObject b = GameObject.Find(p_path2);
		if (a == null || b == null)
		{
			Console.WriteLine("no object: " + (a == null ? p_path1 : p_path2));
			return true;
		}
		bool isTrigger = IsTrigger(a) || IsTrigger(b);
		// Both objects receive the message, each getting the other as argument, so either side's
		// handler runs.
		foreach (GameObject[] pair in new[] { new[] { a, b }, new[] { b, a } })
		{
			if (isTrigger)
			{
				pair[0].SendMessage("OnTriggerEnter", pair[1].GetComponent<Collider>(), SendMessageOptions.DontRequireReceiver);
			}
			else
			{
				// The velocity passed is the receiver's minus the other's, with zero for an object
				// without a Rigidbody.
				pair[0].SendMessage("OnCollisionEnter", new Collision(pair[1], Velocity(pair[0]) - Velocity(pair[1])), SendMessageOptions.DontRequireReceiver);
			}
		}
		return Frames(1);
	}

	private static Vector3 Velocity(GameObject p_object)
	{
		Rigidbody body = p_object.GetComponent<Rigidbody>();
		return body != null ? body.velocity : Vector3.zero;
	}

	private static bool IsTrigger(GameObject p_object)
	{
		Collider collider = p_object.GetComponent<Collider>();
		return collider != null && collider.isTrigger;
	}

	private static bool Pad(string[] p_args)
	{
		// Except for "connect", the second word is the pad id: "pad axis 0 1 0.5" sets axis 1 of
		// pad 0 to 0.5. For "connect" the rest of the words, joined, go to HostPads.Connect and
		// the returned id is printed.
		int id = p_args.Length > 1 && p_args[0] != "connect" ? int.Parse(p_args[1]) : -1;
		if (id != -1 && ReInput.controllers.GetJoystick(id) == null)
		{
			Console.WriteLine("no pad: " + id);
			return true;
		}
		switch (p_args[0])
		{
			case "connect": Console.WriteLine("pad id " + HostPads.Connect(string.Join(" ", p_args, 1, p_args.Length - 1))); break;
			case "disconnect": HostPads.Disconnect(id); break;
			// The button is down for one frame, then released before the closing frame.
			case "button": HostPads.SetButton(id, int.Parse(p_args[2]), true); Frames(1); HostPads.SetButton(id, int.Parse(p_args[2]), false); break;
			case "axis": HostPads.SetAxis(id, int.Parse(p_args[2]), F(p_args[3])); break;
			default: Console.WriteLine("unknown pad command: " + p_args[0]); return true;
		}
		return Frames(1);
	}

	private static void PrintScreen()
	{
		foreach (GuiControl control in HostInput.LastFrame)
		{
			Rect r = control.ScreenRect;
			// Prints one line per control, with newlines in the text escaped and the rectangle
			// rounded to whole numbers in the invariant culture.
			Console.WriteLine(string.Format(CultureInfo.InvariantCulture, "{0} \"{1}\" [{2}] ({3:0},{4:0},{5:0},{6:0}){7}",
				control.Kind, (control.Text ?? string.Empty).Replace("\n", "\\n"), control.Style,
				r.x, r.y, r.width, r.height, control.Enabled ? string.Empty : " disabled"));
		}
	}

	private static bool Frames(int p_count)
	{
		// Stops stepping once a quit is requested and then returns false, which makes Run end the
		// program.
		for (int i = 0; i < p_count && !EngineHost.QuitRequested; i++)
		{
			EngineHost.Step();
		}
		return !EngineHost.QuitRequested;
	}

	private static KeyCode Key(string p_name)
	{
		// Case is ignored, so "space" gives KeyCode.Space; an unknown name throws.
		return (KeyCode)Enum.Parse(typeof(KeyCode), p_name, true);
	}

	private static float F(string p_value)
	{
		// Parses with the invariant culture, so "0.5" is read the same on every locale.
		return float.Parse(p_value, CultureInfo.InvariantCulture);
	}
}
