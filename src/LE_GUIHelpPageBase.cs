using UnityEngine;

/// <summary>
/// One page of a help topic, drawn over the 3D view in the rect given to Init.
/// </summary>
public abstract class LE_GUIHelpPageBase : ScriptableObject
{
	[SerializeField] private string m_pageTitle = string.Empty;

	protected Rect m_rect;

	/// <summary>Caption of the page's tab button.</summary>
	public string PageTitle { get { return m_pageTitle; } }

	/// <summary>Sets the screen area the page is drawn in.</summary>
	public void Init(Rect p_rect)
	{
		m_rect = p_rect;
	}

	/// <summary>Draws the page; called from OnGUI.</summary>
	public abstract void Draw();
}
