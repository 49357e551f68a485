/*
 * Icon that can be dragged with the mouse or a single touch and snaps back to its start position
 * on release. Each draw it paints the icon, checks for a fresh press inside its rect, then moves
 * the rect by the pointer's offset from where the press began.
 */
using System;
using UnityEngine;

public class GUIMyDraggableIcon : GUIMyIcon
{
	private bool m_isDrag;
	/// <summary>
	/// These flags hold last frame's input state, so a drag starts only on a new press, not when a
	/// held pointer slides onto the icon.
	/// </summary>
	private bool m_isMouseUp = true;
	private bool m_isNoTouch = true;

	private Vector3 m_dragStart = new Vector3();
	
	protected Vector2 m_originalPos;

	public GUIMyDraggableIcon(Rect pRect, Texture2D pTexture) : base(pRect, pTexture)
	{
		m_originalPos = new Vector2(pRect.x, pRect.y);
	}

	public bool IsDrag
	{
		get{ return m_isDrag; }
	}

	public override void DrawActive(GUIMyISoundHandler pSound)
	{
		base.DrawActive( pSound );

		if(!m_isDrag && Input.GetMouseButton(0) && m_isMouseUp){
			Vector3 position = Input.mousePosition;
			// Mouse y counts from the bottom of the screen but GUI y from the top; on a
			// 600-pixel-high screen, mouse y 100 becomes 500.
			position.y = Screen.height - position.y;
			if(rect.Contains( position )){
				OnPressDown( position );
			}
		}
		m_isMouseUp = !Input.GetMouseButton( 0 );


		if(!m_isDrag && Input.touchCount == 1 && m_isNoTouch){
			Vector2 touch = Input.GetTouch( 0 ).position;
			Vector3 position = new Vector3(touch.x, Screen.height - touch.y, 0f);
			if(rect.Contains( position )){
				OnPressDown( position );
			}
		}
		m_isNoTouch = Input.touchCount == 0;

		if(m_isDrag){

			// While held, the position is the start position plus the pointer's offset; pressed at
			// (50,50) and now at (70,45), an icon starting at (10,10) is drawn at (30,5).
			if(!m_isNoTouch || !m_isMouseUp){
				Vector3 dragNext;

				if(Input.GetMouseButton(0)){
					dragNext = Input.mousePosition;
					
					dragNext.y = Screen.height - dragNext.y;
				}else if(Input.touchCount > 0){
					Vector2 touch = Input.GetTouch( 0 ).position;
					
					dragNext = new Vector3(touch.x, Screen.height - touch.y, 0f);
				}else{
					Debug.LogError("GUIMyDraggableIcon: internal error!");
					
					rect.x = m_originalPos.x;
					rect.y = m_originalPos.y;
					
					m_isDrag = false;
					return;
				}
				Vector3 diff = dragNext - m_dragStart;
				rect.x = m_originalPos.x + diff.x;
					rect.y = m_originalPos.y + diff.y;
			}else{
				// Releasing restores the start position, so a drag never moves the icon for good.
				rect.x = m_originalPos.x;
				rect.y = m_originalPos.y;

				m_isDrag = false;
			}
		}
	}

	private void OnPressDown(Vector3 pDragStart){
		m_isDrag = true;

		m_dragStart = pDragStart;
	}
}
