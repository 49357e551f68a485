/*
 * Toggle element that takes IsChecked from the toggle result and, only when it changes, calls its
 * callback and then plays a click sound unless IsNoSound is set or no handler is given.
 */
using UnityEngine;

public class GUIMyCheckButton : GUIMyElement
{
	public GUIMyButton.ButtonFunction function;
	
	public bool IsChecked = false;
    //! Set this to true if you want to disable sounds for an individual button
    public bool IsNoSound = false;

	public GUIMyCheckButton(Rect pRect, string pName, GUIMyButton.ButtonFunction pFunction) : base(pRect, pName, true)
	{
		function = pFunction;
	}
	
	public GUIMyCheckButton(Rect pRect, string pName, GUIMyButton.ButtonFunction pFunction, bool pIsChecked) : base(pRect, pName, true)
	{
		function = pFunction;
		IsChecked = pIsChecked;
	}
	
	public override void DrawActive(GUIMyISoundHandler pSound)
	{
		// IsChecked is updated before the callback runs, so the callback sees the new state.
		bool nextChecked = GUI.Toggle(rect, IsChecked, text);
		if(IsChecked != nextChecked){
			IsChecked = nextChecked;
			if(function != null){
				function();
			}

            if (pSound != null && !IsNoSound) {
				pSound.PlayButtonClickSound();
			}
		}
	}
}
