/*
 * Input devices keep the handler given at construction and pass their input to it.
 */
using UnityEngine;

public abstract class LE_InputDeviceBase
{
	protected LE_IInputHandler m_inputHandler;

	public LE_InputDeviceBase(LE_IInputHandler p_inputHandler)
	{
		m_inputHandler = p_inputHandler;
	}

	public abstract void Update();

	public abstract void Destroy();
}
