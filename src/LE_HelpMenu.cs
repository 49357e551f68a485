/*
 * A ScriptableObject asset that holds the list of help topics.
 */
using UnityEngine;

public class LE_HelpMenu : ScriptableObject
{
	[SerializeField] private LE_HelpTopic[] m_topics = new LE_HelpTopic[0];

	public LE_HelpTopic[] Topics {	get { return m_topics; } }
}
