/*
 * Draggable icon with a separate text label that moves by the same distance the icon has moved
 * from its start position.
 */
using UnityEngine;

public class GUIMyDraggableIconWithText : GUIMyDraggableIcon
{
	private Vector2 m_originalPosText;
	private GUIMyText m_text;

	public GUIMyDraggableIconWithText(Rect pRect, Texture2D pTexture, Rect pTextRect, string pText, string pTextStyle) : base(pRect, pTexture)
	{
		m_originalPosText = new Vector2(pTextRect.x, pTextRect.y);
		text = pText;

		m_text = new GUIMyText(pTextRect, pText, pTextStyle);
	}

	public override void DrawActive(GUIMyISoundHandler pSound)
	{
		base.DrawActive( pSound );

		// For example, with the icon moved from x 10 to x 30, text starting at x 50 is drawn at x
		// 70. The text is copied each draw, so changes to it show at once.
		m_text.rect.x = m_originalPosText.x + (rect.x - m_originalPos.x);
		m_text.rect.y = m_originalPosText.y + (rect.y - m_originalPos.y);
		m_text.text = text;

		m_text.DrawActive( pSound );
	}
}
