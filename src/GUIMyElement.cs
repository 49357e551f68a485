/*
 * Base for single rect-based controls: Draw sets the enabled state and tint, calls the subclass's
 * DrawActive, then adds an optional tooltip and restores the GUI state.
 */
using System;
using UnityEngine;

public abstract class GUIMyElement : GUIMyElementBase
{
	public bool isActive;
	public Rect rect;
	public String text;

	public String tooltip;

	public Color color = Color.white;
	
    public GUIMyElement(Rect pRect, string pText, bool pIsActive)
	{
		rect = pRect;
		text = pText;
		isActive = pIsActive;
	}
	
	public override void Draw(GUIMyISoundHandler pSound) {
		bool isEn = GUI.enabled;
		GUI.enabled = isEn && isActive;
		
		Color prevColor = GUI.color;
		GUI.color = color * prevColor;

		DrawActive(pSound);

		GUI.color = prevColor;
		
		// The tooltip rides on an empty label over the rect and shows only while the element is
		// active and the GUI enabled.
		if(tooltip != null && GUI.enabled){
			GUI.Label(rect, new GUIContent(string.Empty, tooltip));
		}

		GUI.enabled = isEn;
	}

	public void AddTooltip(string pTooltip) {
		tooltip = pTooltip;
	}

	public abstract void DrawActive(GUIMyISoundHandler pSound);
}
