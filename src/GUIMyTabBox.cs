/*
 * Draws a row of equal-width tab buttons along the top of its rect. Below them it draws the
 * selected tab's element and then mAdditionalElements. Clicking a button sets mSelectedTab through
 * a closure built in the constructor, swaps the selected style if one was given, and raises
 * mOnTabChanged only when the index actually changes. pTabNames and pTabs are matched by index.
 */
using System;
using UnityEngine;

public class GUIMyTabBox : GUIMyElement
{
    private GUIMyButton[] mButtons;
    private GUIMyElementBase[] mTabs;
    public int mSelectedTab;
    public bool mIsHidden;
    private string mSelectedStyle;
    private Color mSelectedColor;
    private float mNotSelectedColorFactor;
    public EventHandler mOnTabChanged;
    public GUIMyContainer mAdditionalElements;

    public GUIMyTabBox(Rect pRect, float pTabBtnSize, string[] pTabNames, GUIMyElementBase[] pTabs, string pSelectedButtonStyle, float pNotSelectedButtonColorFactor)
        : this(pRect, pTabBtnSize, pTabNames, pTabs, Color.white, pNotSelectedButtonColorFactor)
    {
        mSelectedStyle = pSelectedButtonStyle;
        // The colour constructor runs first with Color.white, so mButtons already exists here.
        // mSelectedTab is still 0 at this point, so the first button starts with the selected
        // style.
        if (mSelectedStyle != null)
        {
            mButtons[mSelectedTab].style = mSelectedStyle;
        }
    }

    public GUIMyTabBox(Rect pRect, float pTabBtnSize, string[] pTabNames, GUIMyElementBase[] pTabs, Color pSelectedButtonColor, float pNotSelectedButtonColorFactor)
        : base(pRect, string.Empty, true)
    {
        mTabs = pTabs;
        Rect tempRect = new Rect(pRect);
        tempRect.yMax = tempRect.yMin + pTabBtnSize;
        // Buttons are pTabBtnSize tall and share the width. For example, a 300-wide rect with 3
        // names gives 100-wide buttons at x, x+100 and x+200.
        tempRect.width /= pTabNames.Length;
        mButtons = new GUIMyButton[pTabNames.Length];
        for (int i = 0; i < pTabNames.Length; i++)
        {
            // A copy of i is captured so each delegate keeps its own index rather than the loop
            // variable's final value.
            int tempI = i;
            mButtons[i] = new GUIMyButton(tempRect, pTabNames[i],
                delegate
                {
                    var tempOldSelectedTab = mSelectedTab;
                    mSelectedTab = tempI;
                    if(tempOldSelectedTab != mSelectedTab)
                    {
                        if (mSelectedStyle != null)
                        {
                            // The previously selected button goes back to the plain "button"
                            // style.
                            mButtons[tempOldSelectedTab].style = "button";
                            mButtons[tempI].style = mSelectedStyle;
                        }
                        if (mOnTabChanged != null)
                        {
                            mOnTabChanged(this, EventArgs.Empty);
                        }
                    }
                });
            tempRect.x += tempRect.width;
        }
        mAdditionalElements = new GUIMyContainer();
        mSelectedColor = pSelectedButtonColor;
        mNotSelectedColorFactor = pNotSelectedButtonColorFactor;
    }

    public override void DrawActive(GUIMyISoundHandler pSound)
    {
        if (mIsHidden)
            return;

        Color tempColor = GUI.color;
        for (int i = 0; i < mButtons.Length; i++)
        {
            // Unselected buttons get the current GUI colour scaled by the factor. For example,
            // white with a factor of 0.5 gives mid grey. Alpha is then reset to the original so
            // only brightness changes.
            Color tempButtonColor = i == mSelectedTab ? mSelectedColor : tempColor * mNotSelectedColorFactor;
            tempButtonColor.a = tempColor.a;
            GUI.color = tempButtonColor;
            mButtons[i].Draw(pSound);
        }
        GUI.color = tempColor;
        // A negative mSelectedTab draws no tab content, but the buttons and extra elements are
        // still drawn.
        if (mSelectedTab >= 0)
        {
            mTabs[mSelectedTab].Draw(pSound);
        }
        mAdditionalElements.Draw(pSound);
    }

    public Rect GetTabButtonRect(int pIndex)
    {
        if (pIndex >= 0 && mButtons.Length > pIndex)
        {
            return mButtons[pIndex].rect;
        }
        else
        {
            // An out-of-range index returns an empty rect instead of throwing.
            return new Rect(0, 0, 0, 0);
        }
    }

    public void SetTabButtonRect(int pIndex, Rect pRect)
    {
        if (pIndex >= 0 && mButtons.Length > pIndex)
        {
            mButtons[pIndex].rect = pRect;
        }
        else
        {
            Debug.LogError("GUIMyTabBox: SetTabButtonRect: index '" + pIndex + "' out of bounds!");
        }
    }

    public void SetTabButtonStyle(int pIndex, string pStyle)
    {
        if (pIndex >= 0 && mButtons.Length > pIndex)
        {
            mButtons[pIndex].style = pStyle;
        }
        else
        {
            Debug.LogError("GUIMyTabBox: SetTabButtonRect: index '" + pIndex + "' out of bounds!");
        }
    }

    public void TrySelectTab(int pTabIndex)
    {
        // Out-of-range indices are ignored silently. Unlike a click, this path does not raise
        // mOnTabChanged.
        if (pTabIndex >= 0 && pTabIndex < mTabs.Length)
        {
            if (mSelectedStyle != null)
            {
                mButtons[mSelectedTab].style = "button";
                mButtons[pTabIndex].style = mSelectedStyle;
            }
            mSelectedTab = pTabIndex;
        }
    }
}
