/// <summary>
/// GUI element that draws a help page.
/// </summary>
public class LE_GUIHelpRenderer : GUIMyElementBase
{
	private readonly LE_GUIHelpPageBase m_page;

	public LE_GUIHelpRenderer(LE_GUIHelpPageBase p_page)
	{
		m_page = p_page;
	}

	public override void Draw(GUIMyISoundHandler p_sound)
	{
		m_page.Draw();
	}
}
