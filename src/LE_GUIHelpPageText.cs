using UnityEngine;

/// <summary>
/// A help page showing a block of text.
/// </summary>
public class LE_GUIHelpPageText : LE_GUIHelpPageBase
{
	[SerializeField] private string m_text = string.Empty;
	[SerializeField] private string m_textStyle = "PopupText";

	public override void Draw()
	{
		GUI.Label(m_rect, m_text, m_textStyle);
	}
}
