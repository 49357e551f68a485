/*
 * Scrollable region for contained elements. It uses Unity's scroll view with bars, or, when
 * m_isHideBars is set, two nested groups shifted by m_scrollPos, which input here then never
 * changes.
 */
using UnityEngine;

public class GUIMyScrollView : GUIMyElementBase
{

	private GUIMyContainer m_elements = new GUIMyContainer();
	public Rect m_rect;
	public Rect m_viewRect;
	public Vector2 m_scrollPos;
	public bool m_isHideBars;

	public GUIMyScrollView(Rect pRect, Rect pViewRect)
	{
		m_rect = pRect;
		m_viewRect = pViewRect;
		m_scrollPos = Vector2.zero;
	}

	public GUIMyContainer Elements 
	{
		get{ return m_elements; }
	}

	public void Add(GUIMyElementBase element)
	{
		m_elements.Add(element);
	}

	public override void Draw(GUIMyISoundHandler pSound)
	{

		if(m_isHideBars)
		{
			GUI.BeginGroup(m_rect);

			Rect viewRect = new Rect(m_viewRect);
			viewRect.x = 0;
			viewRect.y = 0;
			// Scroll (0,120) shifts the content up 120 pixels, and the outer group clips what
			// falls outside m_rect.
			viewRect.x = -m_scrollPos.x;
			viewRect.y = -m_scrollPos.y;

			GUI.BeginGroup(viewRect);

			m_elements.Draw(pSound);

			GUI.EndGroup();

			GUI.EndGroup();
		}
		else
		{
			m_scrollPos = GUI.BeginScrollView(m_rect, m_scrollPos, m_viewRect);

			m_elements.Draw(pSound);
			
			GUI.EndScrollView();
		}


	}
}
