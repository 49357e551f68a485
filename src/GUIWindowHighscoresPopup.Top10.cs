using UnityEngine;

public partial class GUIWindowHighscoresPopup
{
    /// <summary>
    /// Layout of a top 10 list inside the headed right box: the inner background box, the name and score
    /// columns side by side in it and a round replay button on the box's bottom edge at the right.
    /// </summary>
    private static void GetTop10Rects(Rect p_rightBoxRect, out Rect p_bgBoxRect, out Rect p_namesTextRect, out Rect p_scoresTextRect, out Rect p_replayBtnRect)
    {
        p_bgBoxRect = new Rect(p_rightBoxRect);
        p_bgBoxRect.yMin += 49f;
        p_bgBoxRect.yMax -= 57.5f;
        p_bgBoxRect.xMin += 20f;
        p_bgBoxRect.xMax -= 20f;

        p_namesTextRect = new Rect(p_bgBoxRect.xMin + 10f, p_bgBoxRect.yMin + 10f, p_bgBoxRect.width * 0.5f - 10f, p_bgBoxRect.height - 20f);
        p_scoresTextRect = new Rect(p_namesTextRect.xMax, p_namesTextRect.yMin, p_namesTextRect.width, p_namesTextRect.height);

        p_replayBtnRect = new Rect(p_bgBoxRect.xMax - 95f, p_rightBoxRect.yMax - 47.5f, 95f, 95f);
    }
}
