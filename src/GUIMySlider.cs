/*
 * Horizontal slider from 0 to 1 that passes each new value to its function.
 */
using UnityEngine;

public class GUIMySlider : GUIMyElement
{
	public delegate void SliderFunction(float nextValue);
	
	public SliderFunction function;
	public float currentValue = 0.5f;
	
	public GUIMySlider(Rect pRect, string pName, SliderFunction pFunction, float startValue) : base(pRect, pName, true)
	{
		function = pFunction;
		currentValue = startValue;
	}
	
	public GUIMySlider(Rect pRect, string pName, SliderFunction pFunction, float startValue, bool pIsActive) : base(pRect, pName, pIsActive)
	{
		function = pFunction;
		currentValue = startValue;
	}
	
	public override void DrawActive(GUIMyISoundHandler pSound)
	{
		float selectionValue = GUI.HorizontalSlider(rect, currentValue, 0f, 1f);
		if(currentValue != selectionValue){
			currentValue = selectionValue;
			// There is no null check here, so a slider must be built with a non-null function or
			// the first change throws.
			function(currentValue);
		}
	}
}
