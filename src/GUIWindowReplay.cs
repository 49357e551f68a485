/*
 * Overlay shown during a ghost replay. It has a close button that stops the replay, a
 * pause/continue toggle whose icon follows the replay state, and a bottom-left label describing
 * the ghost. Rebuild recreates all three elements, and Draw refreshes the label text only when the
 * ghost name changes.
 */
using UnityEngine;

public class GUIWindowReplay : GUIMyWindowBase
{
    private GUIMyButton m_pauseContinueBtn;
    private string m_replayName;
    private GUIMyText m_replayText;

    public GUIWindowReplay(GUILevelBase parent)
        : base(parent)
    {
        Rebuild();
    }

    public override void Update()
    {
        base.Update();

        // The style changes only while a replay is playing, so after the replay stops the button
        // keeps its last icon.
        if (m_pauseContinueBtn != null && PlayerReplay.IsPlaying)
        {
            m_pauseContinueBtn.style = PlayerReplay.IsPaused ? "v3_btn_play" : "v3_btn_pause";
        }
    }

    public override void Rebuild()
    {
        ClearElements();

        Rect pauseContinueRect = new Rect(10f, 10f, 95f, 95f);
        AddElement(new GUIMyButton(pauseContinueRect, string.Empty, delegate { PlayerReplay.Stop(); }, true, "v3_btn_close"));
        pauseContinueRect.x += pauseContinueRect.width + 10f;
        m_pauseContinueBtn = new GUIMyButton(pauseContinueRect, string.Empty, delegate 
            {
                if (PlayerReplay.IsPaused) PlayerReplay.Continue();
                else PlayerReplay.Pause();
            }, 
            true, "v3_btn_pause");
        AddElement(m_pauseContinueBtn);

        m_replayText = new GUIMyText(new Rect(0f, MyConst.SCREEN_HEIGHT - 60f, 380f, 60f), string.Empty, "v3_label_middle_left");
        AddElement(m_replayText);
    }

    public override void Draw()
    {
        base.Draw();

        // m_replayName caches the last name shown, so the ghost text is rebuilt only when the name
        // changes. It starts null, so the first Draw with a non-null name fills in the label.
        if (m_replayName != PlayerReplay.GetGhostName)
        {
            m_replayName = PlayerReplay.GetGhostName;
            m_replayText.text = UtilityGhost.GetGhostText(PlayerReplay.GetGhostName, PlayerReplay.GetGhostScore, GUILevelBase.InstanceLevelBase.IsTrickLevel);
        }
    }
}
