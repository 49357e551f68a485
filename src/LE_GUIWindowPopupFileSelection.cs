/*
 * Lists the files in a folder that have a given extension as rows in a scroll view, each with a
 * button that closes the popup and passes the file name to the callback. With p_isCreateOption, an
 * input row for a new name comes first. Names typed into it are reduced to letters, digits and
 * underscores, and an empty name or an existing one (ignoring case) opens an error popup instead
 * of calling back. Enter does not close this popup.
 */
using UnityEngine;
using System.Text.RegularExpressions;

public class LE_GUIWindowPopupFileSelection : LE_GUIWindowPopupSimple 
{
	public delegate void OnFileSelected(string p_fileNameWithoutExtension);


	public LE_GUIWindowPopupFileSelection(GUIMyISoundHandler p_sound, LE_Config p_conf, GUISkin p_skin, string p_fileExtension, string p_buttonText, string p_rootPath, bool p_isCreateOption, OnFileSelected p_callback) : 
		base(p_sound, p_conf, p_conf.PopupRectLarge, "Select File Name", null, new string[] { p_conf.BackBtnText })
	{
		m_isClosableWithEnterKey = false;

		string[] existingFiles = UtilityPlatformIO.GetFileNames(p_rootPath, "*"+p_fileExtension, p_fileExtension);

		Rect boxRect = new Rect(p_conf.PopupRectLarge);
		boxRect.xMin += p_conf.Padding;
		boxRect.xMax -= p_conf.Padding;
		boxRect.yMin += p_conf.Padding + p_conf.PopupHeadlineHeight + p_conf.PopupHeadlineSeparatorOffset + p_conf.PopupHeadlineSeparatorSize;
		boxRect.yMax -= (3.0f * p_conf.Padding + p_conf.ButtonHeight);
		AddElement(new GUIMyBox(boxRect, string.Empty, p_conf.InnerBoxStyle));

		Rect rectScroll = new Rect(boxRect);
		rectScroll.xMin += p_conf.Padding;
		rectScroll.xMax -= p_conf.Padding;
		rectScroll.yMin += p_conf.Padding;
		rectScroll.yMax -= p_conf.Padding;

		Rect rectViewRow = new Rect(rectScroll);

		// Reduce viewrect to necessary size for all contents
		rectViewRow.yMax = rectViewRow.yMin + (p_conf.ButtonHeight + p_conf.Padding) * (existingFiles.Length+(p_isCreateOption ? 1 : 0)) - p_conf.Padding;
		// Check if there will be a scrollbar (vertical scrollbar exists)
		if (rectViewRow.yMax >= rectScroll.yMax)
		{
			// Remove scrollbar size from viewrect width
			float scrollBarWidth = p_skin.GetStyle("verticalscrollbar").fixedWidth + p_skin.GetStyle("verticalscrollbar").margin.left;
			rectViewRow.xMax -= scrollBarWidth;
		}

		GUIMyScrollView scrollView = new GUIMyScrollView(rectScroll, rectViewRow);

		Rect textRect = new Rect(rectViewRow);
		textRect.xMin += p_conf.Padding;
		// Leaves room on the right of each row for a button and its padding.
		textRect.xMax -= (2.0f * p_conf.Padding + p_conf.ButtonWidth);
		textRect.height = p_conf.ButtonHeight;

		Rect buttonRect = new Rect(textRect);
		buttonRect.xMin = buttonRect.xMax + p_conf.Padding;
		buttonRect.width = p_conf.ButtonWidth;
		
		if (p_isCreateOption)
		{
			GUIMyInputBox newFileNameInput = new GUIMyInputBox(textRect, "New Map Name", p_conf.MenuGroupNameStyle, 0.35f, delegate(GUIMyInputBox p_inputBox) {
				string result = Regex.Replace(p_inputBox.mInputText, @"[^a-zA-Z0-9_]", string.Empty);
				// After filtering, the name is cut to at most 25 characters, even though the input
				// box itself allows 35.
				result = result.Substring(0, Mathf.Min(25, result.Length));
				p_inputBox.mInputText = result;
			});
			newFileNameInput.mMaxLength = 35;
			scrollView.Add(newFileNameInput);

			scrollView.Add(new GUIMyButton(buttonRect, "Create", delegate () {
				string headline = null;
				string message = null;
				if (string.IsNullOrEmpty(newFileNameInput.mInputText))
				{
					headline = "Invalid File Name";
					message = "Please, enter a non empty file name.";
				}
				else
				{
					for (int i=0; i<existingFiles.Length; ++i)
					{
						if (existingFiles[i].ToLower() == newFileNameInput.mInputText.ToLower())
						{
							headline = "File Already Exists";
							message = "This file already exists, please select another file name.";
							break;
						}
					}
				}
				
				// Any validation failure opens a child popup with an Ok button and leaves this
				// popup open.
				if (headline != null || message != null)
				{
					SetPopup(new LE_GUIWindowPopupSimple(p_sound, p_conf, p_conf.PopupRectConfirm, 
					                                     headline,
					                                     new GUIMyText(p_conf.PopupRectMessage, message, 
					              						p_conf.PopupTextStyle), 
					                                     new string[] { "Ok" }));
				}
				else if (p_callback != null)
				{
					// Closes before calling back, so the callback runs after this popup has
					// closed.
					Close();
					p_callback(newFileNameInput.mInputText);
				}
				return;
			}));
		}

		// File rows are one padding wider than the create row's input field.
		textRect.xMax += p_conf.Padding;
		for (int i=0; i<existingFiles.Length; ++i)
		{
			int indexCopy = i; // avoid for loop to mess with closures
			// The first file row shares the top position unless the create row already uses it.
			if (p_isCreateOption || i != 0)
			{
				textRect.y += p_conf.Padding + p_conf.ButtonHeight;
				buttonRect.y += p_conf.Padding + p_conf.ButtonHeight;
			}

			// Rows alternate between two styles by index.
			scrollView.Add(new GUIMyText(textRect, existingFiles[indexCopy], (indexCopy%2 == 0 ? p_conf.FileListRowStyle2 : p_conf.FileListRowStyle1)));

			scrollView.Add(new GUIMyButton(buttonRect, p_buttonText, delegate () {
				if (p_callback != null)
				{
					Close();
					p_callback(existingFiles[indexCopy]);
				}
				return;
			} ));
		}

		AddElement(scrollView);
	}
}
