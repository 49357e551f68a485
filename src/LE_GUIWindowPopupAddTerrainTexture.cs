/*
 * Builds a one-row popup of texture thumbnails, right-aligned to a given top-right point. An
 * invisible button is laid over each icon, and clicking it passes that texture's index to the
 * callback and closes the popup.
 */
using UnityEngine;

public class LE_GUIWindowPopupAddTerrainTexture : GUIMyWindowPopupBase 
{
	public delegate void ResultCallback(int p_selectedTextureIndex);


	private Rect m_GUIRect;
	private ResultCallback m_callback;
	
	
	public LE_GUIWindowPopupAddTerrainTexture(GUIMyISoundHandler p_sound, LE_Config p_conf, Vector2 p_topRight, Texture2D[] p_textures, ResultCallback p_resultFunction) : base(p_sound)
	{
		m_callback = p_resultFunction;
		
		// For example, 4 textures with a button height of 40 and padding of 5 give 4 * 45 + 5 =
		// 185 pixels, and the box then starts 185 pixels left of p_topRight.x.
		float totalWidth = p_textures.Length * (p_conf.ButtonHeight + p_conf.Padding) + p_conf.Padding;
		Rect rectTotal = new Rect(p_topRight.x - totalWidth, p_topRight.y, totalWidth, (p_conf.ButtonHeight + 2.0f*p_conf.Padding));
		AddElement(new GUIMyBox(rectTotal, string.Empty));
		
		Rect imgRect = new Rect(rectTotal);
		imgRect.xMin += p_conf.Padding;
		imgRect.yMin += p_conf.Padding;
		
		imgRect.width = p_conf.ButtonHeight;
		imgRect.height = p_conf.ButtonHeight;
		for (int i=0; i<p_textures.Length; ++i) 
		{
			AddElement(new GUIMyIcon(imgRect, p_textures[i]));
			// Copies the loop index so that each closure reports its own texture.
			int indexCopy = i;
			AddElement(new GUIMyButton(imgRect, string.Empty, delegate() 
			                           {
						m_callback(indexCopy);
						Close();
						return;
			}, true,
			                           p_conf.InvisibleStyle));
			
			imgRect.x += (imgRect.width + p_conf.Padding);
		}

		// Same as the box with a 2-pixel margin, used by IsOverGUI.
		m_GUIRect = new Rect(rectTotal);
		m_GUIRect.xMin -= 2.0f;
		m_GUIRect.yMin -= 2.0f;
		m_GUIRect.xMax += 2.0f;
		m_GUIRect.yMax += 2.0f;
	}

	public override bool IsOverGUI(Vector3 p_position) 
	{
		return (base.IsOverGUI(p_position) || m_GUIRect.Contains(p_position));
	}
	
}
