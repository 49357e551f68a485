/// <summary>
/// Popup with a single accept button whose big text is refreshed on every Draw from the retry
/// handler's error message, including its live countdown.
/// </summary>
public class GUIWindowPopupOutOfSync : GUIWindowPopupCircleButtons
{
    private GUIMyText m_text = new GUIMyText(MyConst.MF_POPUP_BIG_RECT, string.Empty, "v3_popup_text_big_fail");
    public GUIWindowPopupOutOfSync(GUIMyISoundHandler p_sound) : base(p_sound, MyConst.MF_POPUP_BIG_RECT, "<color=#d03c01ff>Out of Sync</color>", null, new ButtonType[] { ButtonType.ACCEPT })
    {
        AddElement(m_text);
    }

    public override void Draw()
    {
        base.Draw();

        m_text.text = WebRequestRetryHandler.Instance.ErrorMessage;
    }
}
