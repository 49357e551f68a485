/*
 * Base for a window that owns a list of GUI elements, child windows and at most one popup. Update
 * forwards to the popup and then the children. Draw paints the window's own elements, tinted and
 * disabled while the window is disabled or a popup is set, then the children, then the popup. It
 * drops the popup and raises OnPopupClose once the popup reports itself closed. Helpers can add an
 * element together with a corner icon placed at the element's top right.
 */
using System.Collections.Generic;
using Rewired;
using UnityEngine;

using System;

public abstract class GUIMyWindowBase
{
    protected GUIMyISoundHandler m_sound;

    private GUIMyWindowPopupBase m_popup;
    protected bool m_isEnabled = true;

    protected List<GUIMyElementBase> m_elements = new List<GUIMyElementBase>();
    protected List<GUIMyWindowBase> m_childWindows = new List<GUIMyWindowBase>();

    /// <summary>
    /// This is the tint for elements drawn while GUI is disabled. It is static, so all windows
    /// share it.
    /// </summary>
    private static Color s_disabledColor = new Color(0.2f, 0.2f, 0.2f, 1f);
    public static Color DisabledColor
    {
        set { s_disabledColor = value; }
        get { return s_disabledColor; }
    }

    public GUIMyWindowBase(GUIMyISoundHandler p_sound)
    {
        m_sound = p_sound;
    }

    public GUIMyISoundHandler SoundHandler
    {
        get
        {
            return m_sound;
        }
    }

    public bool IsEnabled
    {
        set
        {
            m_isEnabled = value;
        }
        get
        {
            return m_isEnabled;
        }
    }

    public bool IsPopupDrawn
    {
        get
        {
            return m_popup != null;
        }
    }

    public GUIMyWindowPopupBase Popup
    {
        get
        {
            return m_popup;
        }
    }

    public void SetPopup(GUIMyWindowPopupBase popup)
    {
        // Replacing a popup raises OnPopupClose for the old one even if it was still open. In that
        // case a warning is also logged.
        if (m_popup != null)
        {
            if (!m_popup.IsClosed)
            {
                Debug.LogWarning("GUIWindowBase: SetPopup: popup was already set and was still open! " + m_popup.GetType().FullName);
            }
            if (OnPopupClose != null)
            {
                OnPopupClose();
            }
        }
        m_popup = popup;
    }

    public Action OnPopupClose { get; set; }

    public void AddElement(GUIMyElementBase p_element, int p_index)
    {
        m_elements.Insert(p_index, p_element);
    }

    public void AddElement(GUIMyElementBase element)
    {
        m_elements.Add(element);
    }

    public void RemoveElement(GUIMyElementBase element)
    {
        m_elements.Remove(element);
    }

    public T FindElementOfType<T>() where T : GUIMyElementBase
    {
        // Returns the first match in list order, or null if none matches.
        for (int i = 0; i < m_elements.Count; i++)
        {
            if (m_elements[i] is T)
            {
                return (T)m_elements[i];
            }
        }
        return null;
    }

    public void ReplaceElement(GUIMyElementBase oldElement, GUIMyElementBase newElement)
    {
        // If oldElement is not in the list, newElement is inserted at index 0 rather than
        // appended.
        int tempIndex = 0;
        if (m_elements.Contains(oldElement))
        {
            tempIndex = m_elements.IndexOf(oldElement);
            m_elements.RemoveAt(tempIndex);
        }
        m_elements.Insert(tempIndex, newElement);
    }

    public GUIMyIcon AddElementWithIcon(GUIMyElement p_element, Texture2D p_iconTexture)
    {
        return AddElementWithIcon(m_elements, p_element, p_iconTexture);
    }

    public static GUIMyIcon AddElementWithIcon(List<GUIMyElementBase> p_elements, GUIMyElement p_element, Texture2D p_iconTexture)
    {
        // The element is added before its icon, so the icon is drawn after it and appears on top.
        p_elements.Add(p_element);
        GUIMyIcon tempIcon = GetIcon(p_element.rect, p_element.isActive, p_iconTexture);
        if (tempIcon != null)
        {
            p_elements.Add(tempIcon);
        }
        return tempIcon;
    }

    public GUIMyIcon AddElementWithIcon(GUIMyElement p_element, Texture2D p_iconTexture, float p_animationIntensity)
    {
        return AddElementWithIcon(m_elements, p_element, p_iconTexture, p_animationIntensity);
    }

    public static GUIMyIcon AddElementWithIcon(List<GUIMyElementBase> p_elements, GUIMyElement p_element, Texture2D p_iconTexture, float p_animationIntensity)
    {
        p_elements.Add(p_element);
        GUIMyIcon tempIcon = GetIcon(p_element.rect, p_element.isActive, p_iconTexture, p_animationIntensity);
        if (tempIcon != null)
        {
            p_elements.Add(tempIcon);
        }
        return tempIcon;
    }

    public static GUIMyIcon GetIcon(Rect pRect, bool pIsActive, Texture2D iconTexture)
    {
        if (iconTexture != null)
        {
            Rect tempIconRect = new Rect(pRect);
            // The icon is a square 35% of the element's height, aligned to its top and right
            // edges. Example: rect (100,50,200,40) gives height 14, xMin 300-14 = 286, and an icon
            // at (286,50,14,14).
            tempIconRect.height *= 0.35f;
            tempIconRect.xMin = pRect.xMax - tempIconRect.height;
            tempIconRect.width = tempIconRect.height;
            return new GUIMyIcon(tempIconRect, iconTexture)
            {
                isActive = pIsActive
            };
        }
        return null;
    }

    public static GUIMyIcon GetIcon(Rect pRect, bool pIsActive, Texture2D iconTexture, float animationIntensity)
    {
        if (iconTexture != null)
        {
            Rect tempIconRect = new Rect(pRect);
            tempIconRect.height *= 0.35f;
            tempIconRect.xMin = pRect.xMax - tempIconRect.height;
            tempIconRect.width = tempIconRect.height;
            return new GUIMyIcon(tempIconRect, iconTexture, animationIntensity)
            {
                isActive = pIsActive
            };
        }
        return null;
    }

    public void AddButtonWithLockIcon(GUIMyElement element, Texture2D lockIcon, bool isUnlocked)
    {
        if (isUnlocked)
        {
            AddElement(element);
        }
        else
        {
            // A locked element is made inactive first, and GetIcon then copies that inactive flag
            // to the lock icon.
            element.isActive = false;
            AddElementWithIcon(element, lockIcon);
        }
    }

    public void ClearElements()
    {
        m_elements.Clear();
    }

    public void AddChildWindow(GUIMyWindowBase p_window)
    {
        m_childWindows.Add(p_window);
    }

    public void RemoveChildWindow(GUIMyWindowBase p_window)
    {
        m_childWindows.Remove(p_window);
    }

    public void ClearChildWindows()
    {
        m_childWindows.Clear();
    }

    public virtual void Update()
    {
        if (m_popup != null)
        {
            m_popup.Update();
        }

        for (int i = 0; i < m_childWindows.Count; i++)
        {
            m_childWindows[i].Update();
        }
    }

    public virtual void Draw()
    {
        bool tempGUIEnabledMem = GUI.enabled;
        // The window's elements are disabled when the window is disabled, when a popup is set, or
        // when an outer caller had already disabled GUI.
        GUI.enabled = m_isEnabled && m_popup == null && tempGUIEnabledMem;

        Color tempGUIColor = GUI.color;
        if (!GUI.enabled)
        {
            GUI.color = DisabledColor;
        }
        foreach (GUIMyElementBase tempElement in m_elements)
        {
            tempElement.Draw(m_sound);
        }
        // GUI state is restored before the children and popup are drawn, so they start from the
        // caller's state and not this window's disabled state.
        GUI.enabled = tempGUIEnabledMem;
        GUI.color = tempGUIColor;

        for (int i = 0; i < m_childWindows.Count; i++)
        {
            m_childWindows[i].Draw();
        }

        if (m_popup != null)
        {
            m_popup.Draw();
            // A popup that closed during this draw is still drawn once more in this frame, and is
            // then cleared before OnPopupClose runs.
            if (m_popup.IsClosed)
            {
                m_popup = null;
                if (OnPopupClose != null)
                {
                    OnPopupClose();
                }
            }
        }
    }

    public virtual void Rebuild()
    {
    }

    public virtual void Destroy()
    {
    }

    public virtual bool IsOverGUI(Vector3 position)
    {
        // The base only reports the pointer as over GUI while a popup is set, and ignores
        // position; overrides can use it.
        return m_popup != null;
    }
}
