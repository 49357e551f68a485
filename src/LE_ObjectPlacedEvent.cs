/*
 * Passes the placed LE_Object to OnObjectPlaced listeners; the reference is fixed at construction.
 */
using System;

public class LE_ObjectPlacedEvent : EventArgs {
	private readonly LE_Object m_object;

	public LE_ObjectPlacedEvent(LE_Object p_object) {
		m_object = p_object;
	}

	public LE_Object Object {
		get { return m_object; }
	}
}
