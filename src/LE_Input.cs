/// <summary>
/// Feeds the editor's input handler from the keyboard and the mouse.
/// </summary>
public class LE_Input
{
	private readonly LE_InputDeviceBase[] m_devices;

	public LE_Input(LE_IInputHandler p_inputHandler)
	{
		m_devices = new LE_InputDeviceBase[] { new LE_InputDeviceKeyboard(p_inputHandler), new LE_InputDeviceMouse(p_inputHandler) };
	}

	/// <summary>Reads every device; call once a frame.</summary>
	public void Update()
	{
		for (int i = 0; i < m_devices.Length; i++)
		{
			m_devices[i].Update();
		}
	}

	/// <summary>Releases every device.</summary>
	public void Destroy()
	{
		for (int i = 0; i < m_devices.Length; i++)
		{
			m_devices[i].Destroy();
		}
	}
}
