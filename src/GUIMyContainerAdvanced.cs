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

			Color cc = GUI.color;
			GUI.color = color * cc;

			base.Draw(pSound);

			GUI.color = cc;
			GUI.enabled = isEn;
		}
	}
}
