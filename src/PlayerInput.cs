using System.Collections.Generic;

/// <summary>
/// The input device of each player, made on first use with the current control settings and
/// kept until DestroyAll, so that Create may be called every frame.
/// </summary>
public static class PlayerInput
{
	private static readonly Dictionary<EPlayers, PlayerInputDevice> s_devices = new Dictionary<EPlayers, PlayerInputDevice>();

	/// <summary>
	/// Returns the player's device, making it if it does not exist yet. The device follows
	/// GUIMySettings.ControlMode: KEYBOARD reads the player's Rewired actions (keyboard and pads).
	/// The touch modes have no device of their own in this build, because there is no touch
	/// screen (the settings mark them "touchscreen not found"), so they read the same actions.
	/// </summary>
	public static PlayerInputDevice Create(EPlayers p_player)
	{
		PlayerInputDevice device;
		if (!s_devices.TryGetValue(p_player, out device))
		{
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
		foreach (PlayerInputDevice device in s_devices.Values)
			device.Draw();
	}
}
