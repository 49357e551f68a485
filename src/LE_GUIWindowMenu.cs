/*
 * Shows a square settings button in the top-left corner that opens and closes a drop-down list of
 * the configured button names. Each entry raises LE_EventInterface.OnAdditionalLeftMenuButtonClick
 * with its own name. A click only records the requested state, and Update applies it by adding or
 * removing the list container and tinting the button.
 */
using UnityEngine;

public class LE_GUIWindowMenu : GUIMyWindowBase 
{

	private readonly LE_Config m_conf = null;
	private readonly string[] m_buttonNames = null;
	private Rect m_GUIRect;
	/// <summary>
	/// Written by the button click and compared with m_isMenuVisible in Update, which applies the
	/// change.
	/// </summary>
	private bool m_nextIsMenuVisible = false;
	private bool m_isMenuVisible = false;
	private GUIMyButton m_btn = null;
	private GUIMyContainer m_menu = new GUIMyContainer();



	public LE_GUIWindowMenu(LE_Config p_LEConf, string[] p_buttonNames, 
							GUIMyISoundHandler p_sound) : base(p_sound)
	{
		m_conf = p_LEConf;
		m_buttonNames = p_buttonNames;
		Rebuild();
	}

	public bool IsMenuVisible {	get { return m_isMenuVisible; } }

	/// <summary>
	/// While the menu is open, every position counts as over the GUI, so the 3D tools are blocked
	/// anywhere on screen.
	/// </summary>
	public override bool IsOverGUI(Vector3 p_position) 
	{
		return (base.IsOverGUI(p_position) || m_GUIRect.Contains(p_position) || m_isMenuVisible);
	}
	
	public override void Rebuild() 
	{
		base.Rebuild();
		ClearElements();
		m_menu.Clear();

		Rect btnRect = new Rect(0.0f, 0.0f, m_conf.ButtonHeight, m_conf.ButtonHeight);
		m_btn = new GUIMyButton(btnRect, string.Empty, () => {
			m_nextIsMenuVisible = !m_isMenuVisible;
			return;
		});
		AddElement(m_btn);

		Rect innerRect = new Rect(btnRect);
		innerRect.xMin += m_conf.Padding;
		innerRect.yMin += m_conf.Padding;
		innerRect.xMax -= m_conf.Padding;
		innerRect.yMax -= m_conf.Padding;
		AddElement(new GUIMyIcon(innerRect, m_conf.SettingsIcon));

		// The box height has room for one button plus one padding per entry; for example, padding
		// 5, button height 30 and three names give 5 + 3 * 35 = 110.
		Rect menuRect = new Rect(0.0f, btnRect.yMax, 2.0f * m_conf.Padding + m_conf.ButtonWidth, m_conf.Padding + m_buttonNames.Length * (m_conf.ButtonHeight + m_conf.Padding));
		m_menu.Add(new GUIMyBox(menuRect, string.Empty));
		Rect rectButton = new Rect(menuRect);
		rectButton.xMin += m_conf.Padding;
		rectButton.xMax -= m_conf.Padding;
		rectButton.yMin += m_conf.Padding;
		rectButton.height = m_conf.ButtonHeight;
		for (int i=0; i<m_buttonNames.Length; ++i)
		{
			int indexCopy = i; // dont't use i itself directly as it is modified in the loop!
			m_menu.Add(new GUIMyButton(rectButton, m_buttonNames[indexCopy], () => {
				LE_EventInterface.OnAdditionalLeftMenuButtonClick(m_buttonNames[indexCopy], this);
				return;
			} ));
			rectButton.y += rectButton.height + m_conf.Padding;
		}

		// The hit area covers only the settings button with a 2-pixel margin, because the open
		// list is handled by the m_isMenuVisible case in IsOverGUI.
		m_GUIRect = new Rect(btnRect);
		m_GUIRect.xMin -= 2.0f;
		m_GUIRect.yMin -= 2.0f;
		m_GUIRect.xMax += 2.0f;
		m_GUIRect.yMax += 2.0f;
	}

	public override void Update()
	{
		base.Update();
		// Runs once per requested change, so the container is never added or removed twice.
		if (m_nextIsMenuVisible != m_isMenuVisible)
		{
			if (m_isMenuVisible)
			{
				m_btn.color = Color.white;
				RemoveElement(m_menu);
			}
			else
			{
				m_btn.color = Color.green;
				AddElement(m_menu);
			}
			m_isMenuVisible = !m_isMenuVisible;
		}
	}
}
