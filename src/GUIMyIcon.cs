/*
 * Draws a texture in its rect with the chosen scale mode; a nonzero animation intensity makes it
 * draw into the rect returned by HelperGUIMyElements.AnimateRect instead.
 */
using UnityEngine;

public class GUIMyIcon : GUIMyElement
{
	public Texture2D texture;
	public bool isAnimated;
	public float animationIntensity;
    public ScaleMode scale;

	public GUIMyIcon(Rect pRect, Texture2D pTexture) : base(pRect, null, true)
	{
		texture = pTexture;
		isAnimated = false;
	}
	
	public GUIMyIcon(Rect pRect, Texture2D pTexture, float pAnimationIntensity) : base(pRect, null, true)
	{
		texture = pTexture;
		// Only an intensity of exactly 0 means static; any other value, negative ones included,
		// turns animation on.
		isAnimated = !(pAnimationIntensity == 0f);
		animationIntensity = pAnimationIntensity;
	}
	
	public override void DrawActive(GUIMyISoundHandler pSound)
	{

		if(isAnimated){
			GUI.DrawTexture( HelperGUIMyElements.AnimateRect( rect, animationIntensity ), texture, scale );
		}else{
			GUI.DrawTexture( rect, texture, scale );
		}
	}
}
