/*
 * Container that can hide, disable or tint all its children at once, restoring GUI state
 * afterwards.
 */
using UnityEngine;

public class GUIMyContainerAdvanced : GUIMyContainer
{
	public bool isDrawn = true;
	public bool isActive = true;
	public Color color = Color.white;

	public GUIMyContainerAdvanced()
	{
	}
	
	public override void Draw(GUIMyISoundHandler pSound)
	{
		if(isDrawn){
			bool isEn = GUI.enabled;
			GUI.enabled = isEn && isActive;

			Color prevColor = GUI.color;
			// Multiplying by the current color nests tints, so a container inside a tinted parent
			// is tinted by both.
			GUI.color = color * prevColor;

			base.Draw(pSound);

			GUI.color = prevColor;
			GUI.enabled = isEn;
		}
	}
}
