/*
 * Draws an on-screen keyboard of the CHARS keys in LINE_COUNT rows across the given width, and
 * reports each press through the callback. Ordinary keys pass their character string. The last key
 * is drawn with the special style and passes null. Key size is derived from the width, so each row
 * of keys fills it.
 */
using System;
using UnityEngine;

public class GUIMyKeyboard : GUIMyElement
{
    public const int LINE_COUNT = 3;

    private const float KEY_PADDING = 5f;

    private Action<String> m_onKey;
    private String m_specialKeyStyle;
    private Rect m_rootKeyRect;

    public GUIMyKeyboard(Vector2 p_topLeft, float p_width, String p_specialKeyStyle, Action<String> p_onKey)
        : base(new Rect(p_topLeft.x, p_topLeft.y, p_width, CharSize(p_width) * LINE_COUNT), String.Empty, true)
    {
        m_specialKeyStyle = p_specialKeyStyle;
        m_onKey = p_onKey;

        float tempCharSize = CharSize(p_width);
        m_rootKeyRect = new Rect(p_topLeft.x, p_topLeft.y, tempCharSize, tempCharSize);
    }

    /// <summary>
    /// The last entry must stay the delete key, because DrawActive treats the final index
    /// specially.
    /// </summary>
    private static String[] CHARS =
    {
        "a", "b", "c", "d", "e", "f", "g", "h", "i", "j", "k", "l", "m", 
        "n", "o", "p", "q", "r", "s", "t", "u", "v", "w", "x", "y", "z", 
        "0", "1", "2", "3", "4", "5", "6", "7", "8", "9", ".", "_",
        "del."
    };

    public override void DrawActive(GUIMyISoundHandler pSound)
    {
        Rect tempChar = new Rect(m_rootKeyRect);
        float tempCharStep = tempChar.width + KEY_PADDING;

        // With 39 entries and 3 lines this is 13 keys per row, so indices 13 and 26 start new
        // rows.
        int tempCharXCount = Mathf.CeilToInt(CHARS.Length / (float)LINE_COUNT);

        for (int i = 0; i < CHARS.Length; i++)
        {
            if (i != 0)
            {
                if (i%tempCharXCount == 0)
                {
                    tempChar.x = m_rootKeyRect.x;
                    tempChar.y += tempCharStep;
                }
                else
                {
                    tempChar.x += tempCharStep;
                }
            }

            // The final key is signalled with null rather than its label, so the callback can tell
            // it apart from character keys.
            if (i == CHARS.Length - 1)
            {
                if (GUIMySound.GUISoundButton(tempChar, CHARS[i], pSound, m_specialKeyStyle))
                {
                    m_onKey(null);
                }
            }
            else
            {
                if (GUIMySound.GUISoundButton(tempChar, CHARS[i], pSound))
                {
                    m_onKey(CHARS[i]);
                }
            }
        }
    }

    private static float CharSize(float p_keyBoardWidth)
    {
        // A row holds n keys and n-1 gaps, so width plus one padding divides evenly into n steps.
        // Example: width 645 gives 650/13 = 50 per step and a key size of 45, and 13*45 + 12*5 =
        // 645.
        float tempCharStep = (p_keyBoardWidth + KEY_PADDING) / Mathf.Ceil(CHARS.Length / (float)LINE_COUNT);
        return tempCharStep - KEY_PADDING;
    }
}
