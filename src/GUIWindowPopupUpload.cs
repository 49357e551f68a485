/*
 * Builds a popup that shows a saved level's metadata, lets the player set its trick mode time
 * limit, trick gold score and race gold time by playing the level, and uploads it. The constructor
 * shows a loading text, then builds the whole layout inside the metadata load callback. Upload
 * runs checks, asks the player to confirm the level icon, and only then calls DoUpload. DoUpload
 * checks the name on the server, uploads both files, and saves their hashes. The set/change
 * buttons close this window and start a play session whose result is written back through
 * SaveNewLevelTimeAndScore.
 */
using UnityEngine;
using System;

public class GUIWindowPopupUpload : LE_GUIWindowPopupSimple
{
	LE_Config m_conf;
	string m_levelName;
	string m_pathDataWriteAccess;
	string m_pathMetaWriteAccess;
	/// <summary>
	/// Set only when the metadata has both width and length keys; OnUploadButton refuses to
	/// continue without it.
	/// </summary>
	bool m_isMetaDataLoaded = false;

	/// <summary>
	/// While set, Update rewrites this text with the upload percentage; null means no upload
	/// progress is shown.
	/// </summary>
	GUIMyText m_progressText;

	/// <summary>
	/// Each of these five values stays -1 ("not set") unless the matching metadata key is found and
	/// parsed.
	/// </summary>
	int m_levelWidth = -1;
	int m_levelLength = -1;
	int m_goldTime = -1;
	int m_goldScore = -1;
	int m_levelTrickTime = -1;

	public GUIWindowPopupUpload(GUIMyISoundHandler p_sound, LE_Config p_conf,string p_levelName) : base(p_sound,p_conf,GetPopupRect(p_conf),"Upload & Share With Community",null,new string[]{"Upload",p_conf.BackBtnText})
	{
		m_conf = p_conf;
		m_levelName = p_levelName;

		// Shown until the metadata callback removes it and builds the real content in its place.
		GUIMyText loadingText = new	GUIMyText(GetPopupRect (m_conf), "LOADING", m_conf.PopupTextStyle);
		AddElement (loadingText);

		// Both paths are kept for the file size shown in the listing and for the upload itself.
		m_pathDataWriteAccess = UtilityLevelSerialization.GetFilePathData (p_levelName,false,true);
		m_pathMetaWriteAccess = UtilityLevelSerialization.GetFilePathMeta (p_levelName,false,true);

		UtilityLevelSerialization.LoadLevelMetaOnly (p_levelName,false,false,true,(LE_SaveLoad.LevelMetaData p_metaData)=>{

			// int.Parse throws on a non-numeric value, so a metadata entry that is present but
			// malformed is not treated as missing.
			if(p_metaData != null && p_metaData.MetaData.ContainsKey(UtilityLevelSerialization.LEVEL_META_DATA_KEY_WIDTH)&& p_metaData.MetaData.ContainsKey(UtilityLevelSerialization.LEVEL_META_DATA_KEY_LENGTH))
			{	
				m_levelWidth = int.Parse(p_metaData.MetaData [UtilityLevelSerialization.LEVEL_META_DATA_KEY_WIDTH]);
				m_levelLength = int.Parse(p_metaData.MetaData [UtilityLevelSerialization.LEVEL_META_DATA_KEY_LENGTH]);
				if(p_metaData.MetaData.ContainsKey(UtilityLevelSerialization.LEVEL_META_DATA_KEY_TRICK_MODE_TIME))//old levels do not have this value
				{
					m_levelTrickTime = int.Parse(p_metaData.MetaData [UtilityLevelSerialization.LEVEL_META_DATA_KEY_TRICK_MODE_TIME]);
				}
				if(p_metaData.MetaData.ContainsKey(UtilityLevelSerialization.LEVEL_META_DATA_KEY_GOLD_TIME))//old levels do not have this value
				{
					m_goldTime = int.Parse(p_metaData.MetaData [UtilityLevelSerialization.LEVEL_META_DATA_KEY_GOLD_TIME]);
				}
				if(p_metaData.MetaData.ContainsKey(UtilityLevelSerialization.LEVEL_META_DATA_KEY_GOLD_SCORE))//old levels do not have this value
				{
					m_goldScore = int.Parse(p_metaData.MetaData [UtilityLevelSerialization.LEVEL_META_DATA_KEY_GOLD_SCORE]);
				}
				m_isMetaDataLoaded = true;
			}

			Texture2D previewImage = GUIMyLevelPreviewTextures.GetCached(m_levelName);

			// Everything from here on runs inside the load callback, whether or not the metadata
			// was valid; the -1 defaults then show as NOT SET.
			RemoveElement (loadingText);
			Rect containerRect = new Rect(GetPopupRect (m_conf));
			containerRect.width -= 20;
			// The container is 20 narrower than the popup and shifted right by half the
			// difference, 10, so it stays centred.
			containerRect.x += (GetPopupRect (m_conf).width-containerRect.width)*0.5f;
			containerRect.y += 10+p_conf.PopupHeadlineHeight+p_conf.PopupHeadlineSeparatorOffset+p_conf.PopupHeadlineSeparatorSize;
			containerRect.height = MyConst.LEVEL_DOWNLOAD_LISTING_HEIGHT;

			// The combined data and meta file size, in bytes, is converted to megabytes: 1048576
			// bytes gives 1.0.
			float size = (UtilityPlatformIO.GetFileSize(m_pathDataWriteAccess)+UtilityPlatformIO.GetFileSize(m_pathMetaWriteAccess))/(1024f*1024f);
			GUIMyLevelDownloadListing levelListing = new	GUIMyLevelDownloadListing(containerRect,previewImage,p_levelName,m_levelTrickTime,size,m_levelWidth,m_levelLength,123, 456,null,null,null,null);
			AddElement (levelListing);

			Rect levelStatsRect = new	Rect(containerRect);
			levelStatsRect.y = levelStatsRect.yMax;
			levelStatsRect.yMax = GetPopupRect (m_conf).yMax-p_conf.ButtonHeight-2*p_conf.Padding;
			levelStatsRect.height*=0.5f;
			levelStatsRect.width*=0.5f;

			// Only positive values are printed; -1 or 0 shows NOT SET in red.
			string timeLimit = m_levelTrickTime>0?"<b>"+m_levelTrickTime+"</b> seconds":"<color=red>NOT SET!</color>";
			string goldScore = m_goldScore>0?"<b>"+m_goldScore+"</b> points":"<color=red>NOT SET!</color>";

			AddElement (new	GUIMyText(levelStatsRect,"<size=18>Time Limit: "+timeLimit+"\nGold Score: "+goldScore+"</size>",p_conf.PopupTextStyle));

			Rect setChangeRect = new Rect(levelStatsRect) ;
			// The button starts at the stats text's right edge, is 135 wide, and is centred
			// vertically in its row.
			setChangeRect.xMin = setChangeRect.xMax;
			setChangeRect.width = 135f;
			setChangeRect.height = p_conf.ButtonHeight;
			setChangeRect.y += (levelStatsRect.height-setChangeRect.height)*0.5f;

			GUIMyButton setChangeTrickTimeButton = new GUIMyButton(setChangeRect,"set/change",()=>{
				Close();

				// A trick time already stored is written back as -1 before the replay
				// (SaveNewLevelTimeAndScore writes any nonzero level time); the stored gold score
				// and gold time are left as they are.
				if(m_levelTrickTime != -1)
				{
					SaveNewLevelTimeAndScore(m_levelName,-1,-1,-1);
				}

				GUILevelAchievements.LevelFinishedCallback callback = (GUILevelAchievements p_achievements) =>
				{
					// This gives the next multiple of 5 strictly above twice the played time. For
					// Time 23.4: 9.36 plus 1 is 10.36, truncated to 10, times 5 is 50. For Time
					// 25: 11 times 5 is 55.
					int newTrickModeTimeLimit = (int)(p_achievements.Time * 2f / 5f + 1f)*5;
					// The gold score is the run's base score with the time bonus it would earn
					// under the new limit.
					int newTrickModeScoreLimit = GUITrickBase.GetScoreWithTimeBonus(p_achievements.Time,newTrickModeTimeLimit,p_achievements.ScoreWithoutTimeBonus);

					// Passing -1 as gold time leaves the stored gold time untouched, because only
					// positive gold values are written.
					SaveNewLevelTimeAndScore(m_levelName,newTrickModeTimeLimit,-1,newTrickModeScoreLimit);
				};

				GUILevelAchievements levelAchievements = new GUILevelAchievements(m_levelName,callback);
				levelAchievements.Tag = "upload";
				// The achievements object is stored in the static GUILevelBase.LevelAchievements
				// before the Play event fires, so the play session can find it and call back with
				// the run's result.
				levelAchievements.BeforeLoadLevel(LevelLoader.GUIType.TRICK);
				GUILevelBase.LevelAchievements = levelAchievements;
				LE_EventInterface.OnAdditionalLevelTabButtonClick("Play",this);

			});

			AddElement (setChangeTrickTimeButton);

			Rect infoRect = new	Rect(setChangeRect);
			infoRect.x = infoRect.xMax + 10f;
			// A square "?" button, as wide as the button row is tall, placed 10 to the right of
			// set/change.
			infoRect.width = infoRect.height;
			AddElement (new GUIMyButton(infoRect,"?",()=>{
				ShowPopup(m_conf.PopupRectNormal,"Time Limit & Gold Score?","Click on <b>set/change</b> to define the time limit and the trick mode gold medal score of your level.\n\nTime limit will be set as double of your played time.The score needed for the trick mode gold medal will be calculated from your played score and the new time limit.");
			}));



			///////Gold Time///
			Rect levelStatsRectGoldTime = new	Rect(levelStatsRect);
			levelStatsRectGoldTime.y = levelStatsRect.yMax;
			
			string goldTime = m_goldTime>0?"<b>"+m_goldTime+"</b> seconds":"<color=red>NOT SET!</color>";
			
			AddElement (new	GUIMyText(levelStatsRectGoldTime,"<size=18>Gold Time: "+goldTime+"\n</size>",p_conf.PopupTextStyle));
			
			Rect setChangeRectGoldTime = new Rect(levelStatsRectGoldTime) ;
			setChangeRectGoldTime.xMin = setChangeRectGoldTime.xMax;
			setChangeRectGoldTime.width = 135f;
			setChangeRectGoldTime.height = p_conf.ButtonHeight;
			setChangeRectGoldTime.y += (levelStatsRectGoldTime.height-setChangeRectGoldTime.height)*0.5f;
			
			GUIMyButton setChangeGoldTimeButton = new GUIMyButton(setChangeRectGoldTime,"set/change",()=>{
				Close();

				GUILevelAchievements.LevelFinishedCallback callback = (GUILevelAchievements p_achievements) =>{
					// The run time increased by 5% and rounded to the nearest whole second: 40.0
					// gives 42.5, truncated to 42.
					int newGoldTime = (int)(p_achievements.Time * 1.05f+0.5f);
					// Zero for level time and gold score leaves both stored values untouched, so
					// only the gold time changes.
					SaveNewLevelTimeAndScore(m_levelName,0,newGoldTime,0);
				};
				
				GUILevelAchievements levelAchievements = new GUILevelAchievements(m_levelName,callback);
				levelAchievements.Tag = "upload";
				levelAchievements.BeforeLoadLevel(LevelLoader.GUIType.RACE);
				GUILevelBase.LevelAchievements = levelAchievements;
				LE_EventInterface.OnAdditionalLevelTabButtonClick("Play",this);
			});
			
			AddElement (setChangeGoldTimeButton);
			
			Rect infoRectGoldTime = new	Rect(setChangeRectGoldTime);
			infoRectGoldTime.x = infoRectGoldTime.xMax + 10f;
			infoRectGoldTime.width = infoRectGoldTime.height;
			AddElement (new GUIMyButton(infoRectGoldTime,"?",()=>{
				ShowPopup(m_conf.PopupRectNormal,"Gold Time?","Click on <b>set/change</b> to define the gold time of your level.\n\nThe time needed for the race mode gold medal will be set to your played time increased by 5%.");
			}));

			Rect noticeRect = new Rect (GetPopupRect (m_conf));
			noticeRect.yMin = noticeRect.yMax - p_conf.ButtonHeight - p_conf.Padding;
			// The notice takes the bottom-left strip, narrowed by one button width and padding so
			// it stays clear of the buttons.
			noticeRect.width = 0.5f*GetPopupRect (m_conf).width-p_conf.ButtonWidth-p_conf.Padding;
			AddElement (new GUIMyText(noticeRect,"<color=#ccccccff><size=9>By uploading your level you allow us to share, distribute and sell it " +
				"in our games.We also reserve the right to make changes of any kind to your level.</size></color>",p_conf.PopupTextStyle));

			AddOnButtonFunction("Upload",OnUploadButton);

			// The Upload button is highlighted only when all three values are set; otherwise each
			// set/change button whose value is missing is highlighted instead.
			if(m_levelTrickTime != -1 && m_goldScore != -1 && m_goldTime != -1)
			{
				GetButton("Upload").color = Color.green;
			}
			else
			{
				if(m_levelTrickTime == -1 || m_goldScore == -1)
				{
					setChangeTrickTimeButton.color = Color.green;
				}
				if(m_goldTime == -1)
				{
					setChangeGoldTimeButton.color = Color.green;
				}
			}
		});

	}

	private static Rect GetPopupRect(LE_Config p_conf)
	{
		Rect rect = new Rect (p_conf.PopupRectLarge);
		// The rect is widened by 40 and moved left by 20, so its centre does not move.
		rect.x -= 20;
		rect.width += 40;
		return rect;
	}

	public override void Update ()
	{
		base.Update ();
		if(m_progressText != null)
		{
			// The progress fraction becomes a truncated percentage: 0.375 shows 37%.
			m_progressText.text = "\n\nUploading files...\n"+((int)(WebDatabase.UploadProgress*100f))+"%";
			if(WebDatabase.UploadProgress == 1)
			{
				// Reaching 1 stops further updates; the upload callback also clears this field.
				m_progressText = null;
			}
		}
	}
	
	/// <summary>
	/// Reloads the meta file, merges in only the values given, and saves it again. A level time of
	/// 0 is left out, but any other value, including -1, is written. Gold time and gold score are
	/// written only when positive. Static, so the play callbacks can still call it after this
	/// window has closed.
	/// </summary>
	public static void SaveNewLevelTimeAndScore(string p_levelName,int p_levelTime,int p_goldTime,int p_goldScore)
	{
		UtilityLevelSerialization.LoadLevelMetaOnly (p_levelName,false,false,true,(LE_SaveLoad.LevelMetaData p_metaData)=>{
			
			if(p_metaData != null)
			{
				
				if(p_levelTime != 0)
				{
					p_metaData.MetaData [UtilityLevelSerialization.LEVEL_META_DATA_KEY_TRICK_MODE_TIME] = p_levelTime+"";
				}
				if(p_goldTime > 0)
				{
					p_metaData.MetaData [UtilityLevelSerialization.LEVEL_META_DATA_KEY_GOLD_TIME] = p_goldTime+"";
				}
				if(p_goldScore > 0)
				{
					p_metaData.MetaData [UtilityLevelSerialization.LEVEL_META_DATA_KEY_GOLD_SCORE] = p_goldScore+"";
				}

				// The existing icon is kept and saved together with the merged key/value pairs.
				byte[] serializedData =  LE_SaveLoad.SaveCurrentLevelMetaToByteArray(p_metaData.Icon,p_metaData.GetMetaDataArray());
				LevelLogicLoadSave.SaveMetaOnly(serializedData,p_levelName);
			}
			else
			{//could not save the level-nothing given
				UtilityGUI.ShowErrorMessage("Could not save level\n'"+p_levelName+"'!");
			}
			
		});
		
		
	}

	void OnUploadButton()
	{
		// Called before any of the checks below, whatever their outcome.
		CancelClose();

		// The checks run in order, so only the first problem found is reported.
		if(!m_isMetaDataLoaded)
		{//file seems corrupted
			ShowPopup(m_conf.PopupRectNormal,"Corrupted Level File!","The loaded level file is corrupted please try to save it again!");
		}
		else if(string.IsNullOrEmpty(m_levelName))
		{//no level saved under this name
			ShowPopup(m_conf.PopupRectNormal,"Empty Level Name","Please select a non empty level name!\nTo change the level name simply save it under another name.");
		}
		else if(m_levelTrickTime == -1 || m_goldScore == -1)
		{
			ShowPopup(m_conf.PopupRectNormal,"Set Time Limit & Gold Score!","You need to set the trick mode time limit and gold score of your level "+
			          "before you can upload it.\n<b>Click on the green highlighted button 'set/change'!</b>");
		}
		else if(m_goldTime == -1)
		{
			ShowPopup(m_conf.PopupRectNormal,"Set Gold Time!","You need to set the race mode gold time of your level "+
			          "before you can upload it.\n<b>Click on the green highlighted button 'set/change'!</b>");
		}
		else
		{

			GUIMyContainer container = new GUIMyContainer();

			Texture2D previewImage = GUIMyLevelPreviewTextures.GetCached(m_levelName);
				
			Rect iconContainerRect = new Rect(m_conf.PopupRectNormal);
			iconContainerRect.yMin+=m_conf.PopupHeadlineHeight+m_conf.Padding;
			iconContainerRect.height*=0.6f;
			// The icon takes 60% of the popup height, and its width keeps the image's aspect
			// ratio: a 200x100 preview at height 120 gets width 240.
			iconContainerRect.width = iconContainerRect.height*((float)previewImage.width/previewImage.height);
			iconContainerRect.x+=(m_conf.PopupRectNormal.width-iconContainerRect.width)*0.5f;
			container.Add(new GUIMyIcon(iconContainerRect,previewImage));

			// The frame is grown by 8 on every side so it surrounds the icon.
			iconContainerRect.xMin-=8f;
			iconContainerRect.xMax+=8f;

			iconContainerRect.yMin-=8f;
			iconContainerRect.yMax+=8f;
			
			container.Add(new GUIMyBox(iconContainerRect,string.Empty,"v3_image_overlay"));

			container.Add (new GUIMyText(m_conf.PopupRectNormal,"\n\n\n\n\n\nUpload or go back to render level icon again?",m_conf.PopupTextStyle));

			LE_GUIWindowPopupSimple window = new LE_GUIWindowPopupSimple(m_sound,m_conf, m_conf.PopupRectNormal,"Use This Level Icon?",container,new string[]{"Upload","Back"});
			window.AddOnButtonFunction("Upload",()=>{
				// Only this button leads to the real upload; Back just closes the confirmation.
				DoUpload();
			});
			
			SetPopup(window);
		}

	}

	void DoUpload()
	{
		UtilityWorkerBehaviour worker = UtilityWorkerBehaviour.GetWorker ();
		
		GUIMyText progressText = new GUIMyText (m_conf.PopupRectMessage, "Checking if level name is available...", m_conf.PopupTextStyle);
		// The progress popup has no buttons; the code closes it once the server answers.
		LE_GUIWindowPopupSimple popup = new LE_GUIWindowPopupSimple (m_sound, m_conf, m_conf.PopupRectMessage, "Uploading Level", progressText, new string[0]);
		SetPopup (popup);

		// The name check must answer exactly "OK" before any file is sent. A null answer is
		// treated as a connection failure.
		WebDatabase.CheckIfLevelExists (worker, m_levelName, (string p_serverAnswerCheck) => {

			if (p_serverAnswerCheck == "OK") {
				// Assigned only once the name is accepted, so Update shows the percentage only
				// while files are actually being sent.
				m_progressText = progressText;

				WebDatabase.UploadLevel (worker, m_levelName, m_levelTrickTime, m_levelWidth, m_levelLength, m_pathDataWriteAccess, m_pathMetaWriteAccess, (string p_serverAnswerUpload) => {
						
					m_progressText = null;
					popup.Close ();
						
					if (p_serverAnswerUpload == "OK") {
						LE_GUIWindowPopupSimple finishPopup = ShowPopup (m_conf.PopupRectNormal, "Level Upload Successful", "Thank you for uploading your level! Now players all over the world can play it!\n:)");
						finishPopup.AddOnButtonFunction ("OK", ()=>{Close();});

						//save hash immediately to prevent level licking
						if(WebDatabase.LastUploadedFilesContent != null && WebDatabase.LastUploadedFilesContent.Length == 2){
							DB.SetString(DBVars.LevelHash(m_levelName,false),WebDatabase.GetSHA1Hash(WebDatabase.LastUploadedFilesContent[0]));
							DB.SetString(DBVars.LevelHash(m_levelName,true),WebDatabase.GetSHA1Hash(WebDatabase.LastUploadedFilesContent[1]));
						}else{
							Debug.LogError("GUIWindowPopupUpload: could not generate file hashes on upload!");
						}
					} else {
						Debug.LogError (p_serverAnswerUpload);
						// A null answer becomes a hint to check the connection; any other answer
						// is shown as the server sent it.
						ShowPopup (m_conf.PopupRectNormal, "Level Upload Failed", p_serverAnswerUpload == null ? "Please check your internet connection!" : p_serverAnswerUpload);
					}

					// Runs whether the upload succeeded or failed; the worker object is destroyed
					// on both this path and the name-check failure path.
					WebDatabase.RemoveLastUploadedFilesContent ();

					if (worker != null) {
						GameObject.Destroy (worker.gameObject);
					}

				});

			}else{
					
				Debug.LogError (p_serverAnswerCheck);

				if (worker != null) {
					GameObject.Destroy (worker.gameObject);
				}

				popup.Close ();
				string errString = p_serverAnswerCheck == null ? "Please check your internet connection!" : p_serverAnswerCheck;

				// A server message such as "ERROR: there is already a level called X" is rewritten
				// to start with "There is…", then a hint to rename the level is added.
				if (errString.StartsWith ("ERROR: there is already a level called ")) {
					errString = errString.Replace ("ERROR: t", "T");
					errString += "\nPlease select another level name!\nTo change the level name simply save it under another name.";
				}

				ShowPopup (m_conf.PopupRectNormal, "Level Upload Failed", errString);
			}

		});
	}

	/// <summary>
	/// The text and the popup share one rect and have a single OK button. The popup is returned so
	/// that callers can attach actions, as the upload success path does to close this window.
	/// </summary>
	LE_GUIWindowPopupSimple ShowPopup(Rect p_rect,string p_header, string p_text)
	{
		GUIMyText popupText = new GUIMyText (p_rect, p_text, m_conf.PopupTextStyle);
		LE_GUIWindowPopupSimple popup = new LE_GUIWindowPopupSimple (m_sound, m_conf, p_rect, p_header, popupText, new string[]{"OK"});
		SetPopup (popup);
		return popup;
	}
}
