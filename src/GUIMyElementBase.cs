/*
 * Root type for anything drawable with a sound handler, containers included.
 */
using UnityEngine;

public abstract class GUIMyElementBase
{
	public abstract void Draw(GUIMyISoundHandler pSound);
}
