/*
 * Shows a centred countdown that closes itself after a fixed real-time delay: 3 s in the scene
 * named "Game", 5 s in any other. In other scenes it also adds a character selection label to each
 * split-screen player's view. Real time is used, so the count runs regardless of time scale.
 */
using UnityEngine;

/// <summary>
/// This popup will display a countdown in the middle of the screen.
/// It will close by itself when the countdown is over.
/// </summary>
public class GUIWindowCountdownPopup : GUIMyWindowPopupBase
{
    private const float COUNTDOWN_DURATION_SINGLE = 3f;
    private const float COUNTDOWN_DURATION_SPLITSCREEN = 5f;
    private float m_startTime;

    //MEMBERS
    private GUIMyText m_countdownText;

    public GUIWindowCountdownPopup(GUIMyISoundHandler p_sound)
        : base(p_sound)
    {
        bool isSingle = Application.loadedLevelName == "Game";

        // Holds the real time at which the popup closes.
        m_startTime = Time.realtimeSinceStartup
            + (Application.loadedLevelName == "Game"
                ? COUNTDOWN_DURATION_SINGLE : COUNTDOWN_DURATION_SPLITSCREEN);

        Rect rect = new Rect(MyConst.MF_POPUP_SMALL_RECT);
        rect.y += 120;

        m_countdownText = new GUIMyText(rect, string.Empty, "v3_trick_comment");
        AddElement(m_countdownText);

        // add character selection label to splitscreen levels
        if (!isSingle)
        {
            for (int i = 0; i < GUIMySettings.SplitScreenPlayerCount; i++)
            {
                Rect labelRect
                    = UtilitySplitScreen.GetSingleScreenMessageRect(
                        (EPlayers)(i + 1), GUIMySettings.SplitScreenPlayerCount);
                // Each label is 40 high and sits at the bottom edge of its half: top screens end
                // at mid-screen, bottom screens at the bottom.
                labelRect.height = 40;

                // top screens
                if (labelRect.y < MyConst.SCREEN_HEIGHT * 0.5f)
                    labelRect.y = MyConst.SCREEN_HEIGHT * 0.5f - labelRect.height;
                // bottom screens
                else
                    labelRect.y = MyConst.SCREEN_HEIGHT - labelRect.height;

                AddElement(new GUIMyText(labelRect,
                    "<size=35><Select Character></size>",
                    "v3_trick_name"));
            }
        }
    }

    public override void Update()
    {
        base.Update();

        // With 3 s left, ceil(3.5) = 4 shows "3"; with 0.4 s left, ceil(0.9) = 1 shows "GO", so
        // "GO" covers the last half second.
        int countDownSecs = Mathf.CeilToInt(m_startTime + 0.5f - Time.realtimeSinceStartup);

        m_countdownText.text = "<size=77>";
        m_countdownText.text += (countDownSecs > 1) ?
            (countDownSecs - 1).ToString() : "GO";
        m_countdownText.text += "</size>";

        // Closes once the end time is reached.
        if (Time.realtimeSinceStartup >= m_startTime)
            Close();
    }
}
