/*
 * Draws one row of an online level list: icon, name, download and play counts, a download-or-play
 * button, a delete button and a warning button. The constructor lays out every rect from the icon
 * rect, and UpdateIconAspectRatio, also called by the Icon setter, re-fits the icon width and
 * slides the text columns after it. Whether the level is downloaded comes from scanning local
 * level files for a name equal to text; while m_isDownloading is set, the scan repeats every 25th
 * frame. Once the level is downloaded, DrawActive loads it once and compares its hashes with the
 * stored ones, at most one row per frame through the static s_lastModifiedCheckedFrame. Delete
 * resets this state so the row returns to the download button.
 */
using UnityEngine;
using System;

public class GUIMyLevelDownloadListing : GUIMyElement
{
	public bool m_isDownloading;
	
	private System.Action m_onDownloadFunction;
	private System.Action m_onPlayFunction;
	private System.Action m_onDeleteFunction;
	private System.Action<string, string> m_onShowErrorPopup;
	
	private Texture2D m_icon;
	private Rect m_levelIconBGRect;
	private Rect m_levelIconRect;
	
	private string m_textLevelName;
	private string m_textError;
	private string m_textDownloads;
	private string m_textPlays;
	
	private Rect m_textNameRect;
	private Rect m_iconDownloadsRect;
	private Rect m_textDownloadsRect;
	private Rect m_iconPlaysRect;
	private Rect m_textPlaysRect;
	private Rect m_dowloadBtnRect;
	private Rect m_deleteBtnRect;
	private Rect m_errorBtnRect;
	/// <summary>
	/// Shared by all rows, so only one level load for the hash check starts per frame.
	/// </summary>
	private static int s_lastModifiedCheckedFrame = -1;
	
	/// <summary>
	/// Set from the hash comparison. Delete drops the icon when it is set.
	/// </summary>
	private bool m_isMetaModified = false;
	private bool m_isModifiedChecked = false;
	private bool m_isAlreadyDownloaded;
	public string m_previewImageReplacementString = "loading...";
	public Texture2D Icon { get{return m_icon;} set{m_icon = value; UpdateIconAspectRatio();} }
	public bool IsMetaModified { get { return m_isMetaModified; } }
	
	public GUIMyLevelDownloadListing (
		Rect p_rect,
		Texture2D p_icon,
		string p_levelName,
		float p_trickLevelTime,
		float p_sizeInMB,
		int p_width,
		int p_length,
		int p_downloadsCount,
		int p_playsCount,
		System.Action p_onDownloadFunction,
		System.Action p_onPlayFunction,
		System.Action p_onDeleteFunction,
		System.Action<string, string> p_onShowErrorPopup
	):  base (p_rect, p_levelName, true)
	{
		m_icon = p_icon;
		m_onDownloadFunction = p_onDownloadFunction;
		m_onPlayFunction = p_onPlayFunction;
		m_onDeleteFunction = p_onDeleteFunction;
		m_onShowErrorPopup = p_onShowErrorPopup;
		
		// The icon is inset 8 from the top, bottom and left; its width is then set by
		// UpdateIconAspectRatio from its height.
		m_levelIconRect = new Rect(p_rect);
		m_levelIconRect.yMin += 8;
		m_levelIconRect.yMax -= 8;
		m_levelIconRect.xMin += 8;
		UpdateIconAspectRatio();
		
		m_levelIconBGRect = new Rect(m_levelIconRect);
		m_levelIconBGRect.xMin -= 8;
		m_levelIconBGRect.yMin -= 8;
		m_levelIconBGRect.xMax += 8;
		m_levelIconBGRect.yMax += 8;
		
		// The name sits 10 right of the icon's right edge, 2 below the icon's top, and is 30 tall.
		m_textNameRect = new Rect(m_levelIconRect);
		m_textNameRect.x += m_textNameRect.width + 10;
		m_textNameRect.y += 2;
		m_textNameRect.height = 30;
		
		// The download count fills the bottom 30 of the icon height in a 190-wide column. Its
		// 33x33 icon sits directly above, since yMin moves up 33 and the height is reset to 33.
		m_textDownloadsRect = new Rect(m_textNameRect);
		m_textDownloadsRect.yMin = m_levelIconRect.yMax - 30;
		m_textDownloadsRect.yMax = m_levelIconRect.yMax;
		m_textDownloadsRect.width = 190;
		
		m_iconDownloadsRect = new Rect(m_textDownloadsRect);
		m_iconDownloadsRect.yMin = m_iconDownloadsRect.yMin -33;
		m_iconDownloadsRect.width = 33;
		m_iconDownloadsRect.height = 33;
		
		m_textPlaysRect = new Rect(m_textDownloadsRect);
		// The plays column starts 40 past the end of the downloads column.
		m_textPlaysRect.x += m_textPlaysRect.width + 40;
		
		m_iconPlaysRect = new Rect(m_textPlaysRect);
		m_iconPlaysRect.yMin = m_iconPlaysRect.yMin -33;
		m_iconPlaysRect.width = 33;
		m_iconPlaysRect.height = 33;
		
		m_textLevelName = p_levelName;
		m_textError = string.Empty;
		m_textDownloads = UtilityGUI.FormatBigNumber(p_downloadsCount);
		m_textPlays = UtilityGUI.FormatBigNumber(p_playsCount);
		// The count is shown at size 25, followed by the file size at size 19 with two decimals;
		// for example, 3.456 becomes "(3.46Mb)".
		m_textDownloads = "<size=25>" + m_textDownloads + "</size><size=19>  ("+p_sizeInMB.ToString("0.00") +"Mb)</size>";
		m_textPlays = "<size=25>" + m_textPlays + "</size><size=19></size>";
		
		// The main button is 95 square, 10 in from the row's right edge, and vertically centred on
		// the icon.
		m_dowloadBtnRect = new Rect(m_levelIconRect);
		m_dowloadBtnRect.x = rect.xMax - 95 - 10;
		m_dowloadBtnRect.width = 95;
		m_dowloadBtnRect.height = 95;
		m_dowloadBtnRect.center = new Vector2(m_dowloadBtnRect.center.x, m_levelIconRect.center.y);
		
		// The delete button is 0.6 of that (57 square), 20 to its left and bottom-aligned. The
		// error button is the same size, top-aligned, and a further 20 left.
		m_deleteBtnRect = new Rect(m_dowloadBtnRect);
		m_deleteBtnRect.height *= 0.6f;
		m_deleteBtnRect.width = m_deleteBtnRect.height;
		m_deleteBtnRect.x -= m_deleteBtnRect.width + 20;
		m_deleteBtnRect.y += m_dowloadBtnRect.height - m_deleteBtnRect.height;
		
		m_errorBtnRect = new Rect(m_deleteBtnRect);
		m_errorBtnRect.y = m_dowloadBtnRect.yMin;
		m_errorBtnRect.x -= m_errorBtnRect.width + 20;
		
		UpdateIsDownloadedState();
	}
	
	public void UpdateIconAspectRatio ()
	{
		if(m_icon != null)
		{
			// Width follows the texture's proportions at the icon's height; for example, height
			// 100 and a 16:9 texture give about 177.8. Without a texture the icon is square.
			m_levelIconRect.width = m_levelIconRect.height * ((float)m_icon.width / m_icon.height);
		}
		else
		{
			m_levelIconRect.width = m_levelIconRect.height;
		}
		
		m_levelIconBGRect = new Rect(m_levelIconRect);
		m_levelIconBGRect.xMin -= 8;
		m_levelIconBGRect.yMin -= 8;
		m_levelIconBGRect.xMax += 8;
		m_levelIconBGRect.yMax += 8;
		
		// Only x positions move, so the widths and vertical layout set in the constructor are
		// kept.
		m_textNameRect.x = m_levelIconRect.xMax + 10;
		
		m_textDownloadsRect.x = m_textNameRect.xMin;
		
		m_iconDownloadsRect.x = m_textDownloadsRect.xMin;
		
		m_textPlaysRect.x = m_textDownloadsRect.xMax + 40;
		
		m_iconPlaysRect.x = m_textPlaysRect.xMin;
	}
	
	public void UpdateIsDownloadedState ()
	{
		// Only ever sets the flag to true; Delete is the one place that clears it.
		string[] existingLevelNames = UtilityPlatformIO.GetFileNames(Urls.LOCAL_LEVEL_ROOT_FILEPATH, "*" + Urls.LEVEL_DATA_FILE_EXTENSION, Urls.LEVEL_DATA_FILE_EXTENSION);
		for (int i = 0; i < existingLevelNames.Length; i++)
		{
			if (existingLevelNames [i] == text)
			{
				m_isAlreadyDownloaded = true;
				break;
			}
		}
	}
	
	public override void DrawActive(GUIMyISoundHandler pSound)
	{
		GUISkin skin = null;
		// In the LevelEditor scene the skin is swapped for this draw and restored at the end.
		if(Application.loadedLevelName == "LevelEditor")
		{
			skin = GUI.skin;
			GUI.skin = MyConst.FBGUISkin;
		}
		// While a download runs, polls the local files every 25th frame and switches to the play
		// button once the file appears.
		if (m_isDownloading && Time.frameCount % 25 == 0)
		{
			UpdateIsDownloadedState();
			if (m_isAlreadyDownloaded)
			{
				isActive = true;
				m_isDownloading = false;
			}
		}
		if (m_isAlreadyDownloaded && !m_isModifiedChecked && s_lastModifiedCheckedFrame != Time.frameCount)
		{
			m_isModifiedChecked = true;
			s_lastModifiedCheckedFrame = Time.frameCount;
			UtilityLevelSerialization.LoadLevel(text, false, true, true, true, true, delegate(LevelLogicLoadSave.LoadedData p_data) {
				// Meta counts as modified when it has no hash or differs from the stored one. The
				// error text is set unless both hashes exist, the data hash matches its stored
				// value, and meta is unmodified.
				m_isMetaModified = p_data.MetaHash == null || p_data.MetaHash != DB.GetString(DBVars.LevelHash(text, true));
				bool isDataModified = p_data.DataHash != null && p_data.MetaHash != null;
				isDataModified &= p_data.DataHash == DB.GetString(DBVars.LevelHash(text, false));
				isDataModified &= !m_isMetaModified; 
				if(!isDataModified)
				{
					m_textError = MyConst.Messages.INVALID_LEVEL_HASH_LONG;
				}
			});
		}
		GUI.Box(rect, string.Empty);
		
		GUI.Box(m_levelIconBGRect, string.Empty, "v3_image_overlay");
		
		if(m_icon == null)
		{
			GUI.Box(m_levelIconRect, m_previewImageReplacementString, "v3_black_screen");
		}
		else
		{
			GUI.DrawTexture(m_levelIconRect, m_icon);
		}
		
		GUI.Label(m_textNameRect, m_textLevelName, "v3_label_middle_left");
		GUI.Label(m_textDownloadsRect, m_textDownloads, "v3_label_middle_left");
		GUI.Label(m_textPlaysRect, m_textPlays, "v3_label_middle_left");
		
		GUI.Label(m_iconDownloadsRect, string.Empty, "v3_btn_download");
		GUI.Label(m_iconPlaysRect, string.Empty, "v3_btn_play");
		
		// The warning button shows only when an error text exists and a popup handler was given.
		if(m_onShowErrorPopup != null && !string.IsNullOrEmpty(m_textError) && GUI.Button(m_errorBtnRect, string.Empty, "v3_btn_help_red"))
		{
			m_onShowErrorPopup("Modified Level?", m_textError);
		}
		
		if(m_isAlreadyDownloaded)
		{
			if(GUIMySound.GUISoundButton(m_dowloadBtnRect, string.Empty, pSound, "v3_btn_play"))
			{
				// Clicks are ignored while a download is running.
				if(!m_isDownloading)
				{
					if(m_onPlayFunction != null)
					{
						m_onPlayFunction();
					}
				}
			}
		}
		else
		{
			string btnSkin;
			string btnText;
			
			if(m_isDownloading)
			{
				btnSkin = "v3_btn_toggle_empty";
				// Progress is shown as a truncated percentage; for example, 0.437 gives "43%".
				btnText = "<size=19>" + (int)(WebDatabase.Progress * 100) + "%</size>";
			}
			else
			{
				btnSkin = "v3_btn_download";
				btnText = string.Empty;
			}
			
			if(GUIMySound.GUISoundButton(m_dowloadBtnRect, btnText, pSound, btnSkin))
			{
				if(!m_isDownloading)
				{
					if(m_onDownloadFunction != null)
					{
						m_onDownloadFunction();
					}
				}
			}
		}
		
		if(m_onDeleteFunction != null && m_isAlreadyDownloaded)
		{
			if(GUIMySound.GUISoundButton(m_deleteBtnRect, string.Empty, pSound, "v3_btn_delete"))
			{
				m_onDeleteFunction();
			}
		}
		if(skin != null)
		{
			GUI.skin = skin;
		}
	}
	/// <summary>
	/// Clears the downloaded and hash-check state, so the next draw shows the download button and
	/// rechecks after a new download. The icon is dropped only when meta was marked modified.
	/// </summary>
	public void Delete ()
	{
		if(m_isMetaModified)
		{
			m_icon = null;
		}
		m_isAlreadyDownloaded = false;
		m_isModifiedChecked = false;
		m_isMetaModified = false;
		m_textError = string.Empty;
	}
}
