using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The input device of each player, made on first use with the current control settings and
/// kept until DestroyAll, so that Create may be called every frame.
/// </summary>
public static class PlayerInput
{
	private static readonly Dictionary<EPlayers, PlayerInputDevice> s_devices = new Dictionary<EPlayers, PlayerInputDevice>();

	/// <summary>
	/// Returns the player's device, making it if it does not exist yet. The single player's device
	/// follows GUIMySettings.ControlMode: KEYBOARD reads the player's Rewired actions (keyboard and
	/// pads), the others are the touch controls. The split-screen players A..D keep their Rewired
	/// devices.
	/// </summary>
	public static PlayerInputDevice Create(EPlayers p_player)
	{
		PlayerInputDevice device;
		if (!s_devices.TryGetValue(p_player, out device))
		{
			ControlModeType mode = p_player == EPlayers.SINGLE ? GUIMySettings.ControlMode : ControlModeType.KEYBOARD;
			if (mode == ControlModeType.BUTTONS)
				device = new PlayerInputButtons();
			else if (mode == ControlModeType.JOYSTICK)
				device = new PlayerInputJoystick();
			else if (mode == ControlModeType.TILT)
				device = new PlayerInputTilt();
			else
				device = new PlayerInputRewired(p_player);
			s_devices[p_player] = device;
		}
		return device;
	}

	/// <summary>
	/// Drops every device, so that the next Create uses the changed settings.
	/// </summary>
	public static void DestroyAll()
	{
		s_devices.Clear();
	}

	/// <summary>
	/// Draws the on-screen controls of every device.
	/// </summary>
	public static void Draw()
	{
		// the touch controls are placed in screen pixels
		Matrix4x4 matrix = GUI.matrix;
		GUI.matrix = Matrix4x4.identity;
		foreach (PlayerInputDevice device in s_devices.Values)
			device.Draw();
		GUI.matrix = matrix;
	}
}
