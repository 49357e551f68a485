/*
 * Button element that runs its callback when clicked, passing the sound handler on only while the
 * button is active and the GUI enabled.
 */
using UnityEngine;

public class GUIMyButton : GUIMyElement
{
	public delegate void ButtonFunction();

	public ButtonFunction function;
	public string style = "Button";
	
	public GUIMyButton(Rect pRect, string pName, ButtonFunction pFunction) : base(pRect, pName, true)
	{
		function = pFunction;
	}
	
	public GUIMyButton(Rect pRect, string pName, ButtonFunction pFunction, bool pIsActive) : base(pRect, pName, pIsActive)
	{
		function = pFunction;
	}
	
	//custom button style
	public GUIMyButton(Rect pRect, string pName, ButtonFunction pFunction, bool pIsActive, string pStyle) : base(pRect, pName, pIsActive)
	{
		function = pFunction;
		style = pStyle;
	}
	
	public override void DrawActive(GUIMyISoundHandler pSound)
	{
		// A null handler is passed when the button is inactive or the GUI disabled; the returned
		// click result alone decides whether function runs.
		if(GUIMySound.GUISoundButton(rect, text, isActive && GUI.enabled ? pSound : null, style)){
			if(function != null){
				function();
			}
		}
	}
}
