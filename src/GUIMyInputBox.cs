/*
 * Labelled text field: the inherited label fills the left part of the rect and an input field the
 * rest. Each draw the typed text is cleaned and, if a limit is set, cut to length, and the
 * callback fires only when the result differs from the text before this draw.
 */
using UnityEngine;

public class GUIMyInputBox : GUIMyText {

	public delegate void OnTextChanged (GUIMyInputBox pInputBox);
	public OnTextChanged OnTextChangedCallback;

	private Rect mInputRect;
	public string mControlName;

	public GUIMyInputBox(Rect pRect, string pText, string pStyle) : this(pRect, pText, pStyle , null) {
	}
	
	public GUIMyInputBox(Rect pRect, string pText, string pStyle, float pRelativeTextSize) : this(pRect, pText, pStyle , pRelativeTextSize, null) {
	}
	
	/// <summary>
	/// Without a relative size, the label takes half the width.
	/// </summary>
	public GUIMyInputBox(Rect pRect, string pText, string pStyle, OnTextChanged pOnTextChanged) : this (pRect, pText, pStyle, 0.5f, pOnTextChanged) {
	}

	public string mInputText = string.Empty;
	public int mMaxLength = -1;

	public GUIMyInputBox(Rect pRect, string pText, string pStyle, float pRelativeTextSize, OnTextChanged pOnTextChanged) : base(pRect, pText, pStyle) {
		OnTextChangedCallback = pOnTextChanged;
		mInputRect = new Rect(pRect);

		// For a rect at x 0 with width 200 and a relative size of 0.3, the label spans 0 to 60 and
		// the input 60 to 200.
		mInputRect.xMin += mInputRect.width * pRelativeTextSize;
		rect.xMax = mInputRect.xMin;
	}

	public override void DrawActive (GUIMyISoundHandler pSound) {
		base.DrawActive (pSound);

		string oldText = mInputText;

		// The name must be set just before the TextField so it attaches to that field and focus
		// can be given by name.
		if(mControlName != null){
			GUI.SetNextControlName(mControlName);
		}

		// A limit of zero or less means no length is passed to the cleanup.
		if(mMaxLength > 0){
			mInputText = GUIMyUtility.CleanUpString (GUI.TextField (mInputRect, mInputText), mMaxLength);
		}else{
			mInputText = GUIMyUtility.CleanUpString (GUI.TextField (mInputRect, mInputText));
		}

		if (OnTextChangedCallback != null && oldText != mInputText) {
			OnTextChangedCallback(this);
		}
	}
}
