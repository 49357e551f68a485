/*
 * Wraps one full-size styled button with no text. Being selected is shown by disabling and tinting
 * it. SetAsNotSupported disables it for good and shows a red message, after which SetIsSelected no
 * longer changes it.
 */
using UnityEngine;

//same but trivial, selected state is just manually set to show a controller image
public class GUIMyControlModeButtonSimple : GUIMyElement
{
	protected GUIMyButton m_ctrlModeBtn;

	protected bool m_isSupported = true;
	
	
	public GUIMyControlModeButtonSimple( Rect p_rect, string p_text, string p_style, bool p_isSelected, GUIMyButton.ButtonFunction p_onClick ) : base( p_rect, p_text, true )
	{
		this.m_ctrlModeBtn = new GUIMyButton(this.rect, string.Empty, p_onClick, true, p_style);
		
		this.SetIsSelected( p_isSelected );
	}

	public virtual void SetAsNotSupported(string p_msg)
	{
		m_isSupported = false;

		m_ctrlModeBtn.isActive = false;
		m_ctrlModeBtn.text = "<color=#d03c01ff>" + p_msg + "</color>";
		m_ctrlModeBtn.color = this.GetColor();
	}
	
	public virtual void SetIsSelected( bool p_isSelected )
	{
		if( m_isSupported )
		{
			m_ctrlModeBtn.isActive = !p_isSelected;
			m_ctrlModeBtn.color = this.GetColor();
		}
	}
	
	
	public override void DrawActive( GUIMyISoundHandler p_sound )
	{
		m_ctrlModeBtn.Draw(p_sound);
	}  

	
	//helper
	protected Color GetColor()
	{
		//non-selected
		if( m_ctrlModeBtn.isActive )
			return Color.white;
		//selected and supported
		else if( m_isSupported )
			return new Color( 0f, 1f, 0f, 2f );
		//non-supported
		else
			return new Color( 0.4f, 0.4f, 0.4f, 3f );
	}
}
