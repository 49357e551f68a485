/*
 * Popup window that adds a closed flag. Close sets the flag, and the owning window clears its
 * popup after drawing once it sees IsClosed. CancelClose can clear the flag before that happens.
 */
using UnityEngine;

public abstract class GUIMyWindowPopupBase : GUIMyWindowBase
{
    protected bool m_isClosed;

    public GUIMyWindowPopupBase(GUIMyISoundHandler p_sound)
        : base(p_sound)
    {
    }

    public virtual void Close()
    {
        m_isClosed = true;
    }

    public bool IsClosed
    {
        get
        {
            return m_isClosed;
        }
    }

    public void CancelClose()
    {
        if (m_isClosed)
        {
            m_isClosed = false;
        }
        else
        {
            // Calling this on a popup that is not closed only logs an error.
            Debug.LogError("GUIMyWindowPopupBase: CancelClose: popup was not closed!");
        }
    }
}
