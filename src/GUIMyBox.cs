/*
 * Draws a box with an optional style and an optional headline strip set by AddHeadline. Text
 * holding a color tag is skipped while the GUI is disabled, but the headline is drawn either way.
 */
using System;
using UnityEngine;

public class GUIMyBox : GUIMyElement
{
	public string style;
	private bool isWithHeadline = false;

	private bool isWithColors;

	private Rect headLineRect;
	private string headLineStyle;

	public GUIMyBox(Rect pRect, string pText) : base(pRect, pText, true)
	{
		// The text is checked for a color tag only here, so assigning new text later leaves this
		// flag as it was.
		isWithColors = pText.Contains ("<color");
	}

	public GUIMyBox(Rect pRect, string pText, bool pIsActive) : base(pRect, pText, pIsActive)
	{
		isWithColors = pText.Contains ("<color");
	}
	
	public GUIMyBox(Rect pRect, string pText, string pStyle) : base(pRect, pText, true)
	{
		style = pStyle;
		isWithColors = pText.Contains ("<color");
	}
	
	public GUIMyBox(Rect pRect, string pText, string pStyle, bool pIsActive) : base(pRect, pText, pIsActive)
	{
		style = pStyle;
		isWithColors = pText.Contains ("<color");
	}
	
	public override void DrawActive(GUIMyISoundHandler pSound)
	{
		// Boxes without a color tag draw whether or not the GUI is enabled.
		if(GUI.enabled || !isWithColors){
			if(style == null){
				GUI.Box(rect, text);
			}else{
				GUI.Box(rect, text, style);
			}
		}

		if(isWithHeadline){
			GUI.Box (headLineRect, string.Empty, headLineStyle);
		}
	}

	/// <summary>
	/// The headline rect copies the box rect, starts p_height below its top and is p_sizeY tall;
	/// for example, a box at y 100 with p_height 10 and p_sizeY 20 gives a strip from y 110 to 130.
	/// It is computed once, so moving the box later does not move the strip.
	/// </summary>
	public void AddHeadline (float p_height, float p_sizeY, string p_headLineStyle) {

		isWithHeadline = true;
		headLineRect = new Rect(rect);
		headLineRect.yMin += p_height;
		headLineRect.yMax = headLineRect.yMin + p_sizeY;

		headLineStyle = p_headLineStyle;
	}
}
