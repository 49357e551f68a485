/*
 * A ScriptableObject asset for one help topic, with a title and its ordered help pages.
 */
using UnityEngine;

public class LE_HelpTopic : ScriptableObject
{
	[SerializeField] private string m_title = string.Empty;
	[SerializeField] private LE_GUIHelpPageBase[] m_pages = new LE_GUIHelpPageBase[0];

	public string Title { get { return m_title; } }
	public LE_GUIHelpPageBase[] Pages { get { return m_pages; } }
}
