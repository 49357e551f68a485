/*
 * Draws a plain box with a heading box over its top edge, sized to the heading text and centred
 * horizontally. The rect setter recomputes the heading rect from m_size and m_headStyle, so the
 * constructor must set both before assigning rect. Draw tints both boxes with color.
 */
using UnityEngine;

// Label with a scaled background
public class GUIMyBoxWithHeading : GUIMyElementBase {


	#region members

	private Rect m_bgRect;
	private Rect m_headRect;
	
	private string m_headText;
	public string m_bodyText;
	
	private GUIStyle m_headStyle;
	private Size m_size;

	public enum Size { SMALL, BIG }
	#endregion

	#region constructor
	public GUIMyBoxWithHeading(Rect p_rect, string p_headText, Size p_size) : this( p_rect,p_headText,string.Empty,p_size) { }
	public GUIMyBoxWithHeading(Rect p_rect, string p_headText, string p_bodyText, Size p_size ) {

		m_size = p_size;
		m_headText = p_headText;
		m_bodyText = p_bodyText;
        // Must precede the rect assignment below, whose setter measures text with this style.
        m_headStyle = MyConst.FBGUISkin.GetStyle( m_size == Size.SMALL ? "v3_box_head_small" : "v3_box_head" );
		rect = p_rect;
	}
	#endregion

	#region properties
	private Color m_color = Color.white;
	public Color color {
		get { return m_color; }
		set { m_color = value; }
	}
	
	public Rect rect {
		get { return m_bgRect; }
		set {
			m_bgRect = value;
	
			m_headRect = new Rect(m_bgRect);
	        // The heading is 59 px tall for SMALL and 69 px for BIG. It is as wide as the
	        // style-padded text and centred: a 400-wide background with 200-wide text moves x by
	        // 100.
	        m_headRect.height = m_size == Size.SMALL ? 59 : 69;
			Vector2 size = m_headStyle.CalcScreenSize(m_headStyle.CalcSize(new GUIContent(m_headText)));
			m_headRect.x += ( m_headRect.width - size.x ) * 0.5f;
			m_headRect.width = size.x;
		}
	}
	#endregion
	
	#region function
	
	public override void Draw(GUIMyISoundHandler pSound) {

        Color temp = GUI.color;
		// The tint is multiplied with the current GUI.color and restored afterwards, so later GUI
		// calls are unaffected.
		GUI.color = color*temp;
		GUI.Box (m_bgRect, m_bodyText);
		GUI.Box(m_headRect,  m_headText, m_headStyle);
		GUI.color = temp;
	}
	
	#endregion
	
}
