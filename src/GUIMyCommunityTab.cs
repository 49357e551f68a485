/*
 * Shows a scrollable, sortable list of community levels that it fetches page by page from
 * WebDatabase, with download, play and delete actions on each level. The constructor lays out the
 * boxes and requests the first page. When the answer arrives, it adds the sort box and scroll
 * view, and FillLevelListingsFromServerAnswer turns the '#'-separated entries into
 * GUIMyLevelDownloadListing rows once their metadata is loaded. Sort clicks and the "more levels"
 * button only set flags; DrawActive acts on them later, either reloading from page 0 or appending
 * the next page. Downloads save the meta or data file locally, store its SHA1 hash and update the
 * row's icon or error text.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class GUIMyCommunityTab : GUIMyElement
{
	/// <summary>
	/// Everything DrawActive draws, in the order it was added: heading box and inner box first;
	/// after the first server answer, the sort box, radio container, scroll view and possibly the
	/// error text.
	/// </summary>
	private GUIMyContainer m_elements = new GUIMyContainer();
	
	private Action<GUILevelAchievements,bool,byte> m_onLevelButtonClick;
	private Action<GUIMyLevelDownloadListing> m_onLevelDeleteButtonClick;
	private Action m_onLevelDataDownloaded;

	private GUIMyISoundHandler m_parent;
	private GUIMyWindowBase m_parentWindow;
	/// <summary>
	/// Position and size of the first row. Each page works on a copy that moves down by height+5
	/// per row; because Rect is a value type, the template itself stays unchanged.
	/// </summary>
	private Rect m_previewListingRectTemplate;
	
	private GUIMyText m_errorMessage;
	
	private GUIMyScrollView m_scrollView;
	
	private GUIMyCheckButton m_playsCheckBtn;
	private GUIMyCheckButton m_downloadsCheckBtn;
	private GUIMyCheckButton m_newestCheckBtn;
	private GUIMyCheckButton m_hotCheckBtn;

	/// <summary>
	/// Set by a sort check click and consumed at the start of the next DrawActive.
	/// </summary>
	private bool m_isReload = false;
	
	private GUIMyButton m_showMoreBtn;
	private bool m_isShowMoreBtn = false;
	/// <summary>
	/// Page index sent with GetLevelList. It is 0 for the first page, rises by one for each "more
	/// levels" load and drops back if that load fails.
	/// </summary>
	private int m_nextOffset = 0;
	
	/// <summary>
	/// -1 means no mode has been picked yet. Random.value lies in [0,1], so once set it stays set
	/// for all later instances.
	/// </summary>
	private static float s_sortModeRnd = -1f;
	/// <summary>
	/// Static, so a rebuilt tab loads and checks the mode that was last loaded.
	/// </summary>
	private static SortMode s_currentLoadedSortMode = SortMode.HOT;

	private enum SortMode { PLAYS, DOWNLOADS, NEWEST, HOT };


	public GUIMyCommunityTab( GUIMyISoundHandler p_parent, GUIMyWindowBase p_parentWindow, Rect p_rect, Action<GUILevelAchievements,bool,byte> p_onLevelButtonClick, Action<GUIMyLevelDownloadListing> p_onLevelDeleteButtonClick, Action p_onLevelDataDownloaded  )
		: base( p_rect, string.Empty, true )
	{
		this.m_parent = p_parent;
		this.m_parentWindow = p_parentWindow;
		this.m_onLevelButtonClick = p_onLevelButtonClick;
		this.m_onLevelDeleteButtonClick = p_onLevelDeleteButtonClick;
		this.m_onLevelDataDownloaded = p_onLevelDataDownloaded;
		
		// The scroll bar width is the thumb width plus its left overflow plus 10.
		float scrollBarWidth = MyConst.FBGUISkin.verticalScrollbarThumb.fixedWidth + MyConst.FBGUISkin.verticalScrollbarThumb.overflow.left + 10; //10 is fixed in elements
		
		//Sort Mode
		if( s_sortModeRnd == -1 )
		{
			s_sortModeRnd = UnityEngine.Random.value;
			s_currentLoadedSortMode = s_sortModeRnd > 0.5f ? SortMode.PLAYS : SortMode.HOT;
		}
		
		this.m_elements.Add( new GUIMyBoxWithHeading( this.rect, "Community Levels", GUIMyBoxWithHeading.Size.BIG ) );
		
		// The inner box is this rect shrunk by 49 at the top, 57.5 at the bottom, 20 on the left
		// and the scroll bar width on the right.
		Rect previewListingParent = new Rect( this.rect );
		previewListingParent.yMin += 49;
		previewListingParent.yMax -= 57.5f; //includes page indicator height
		previewListingParent.xMin += 20;
		previewListingParent.xMax -= scrollBarWidth;
		
		this.m_elements.Add( new GUIMyBox( previewListingParent, string.Empty, "v3_box_inner" ) );
		
		//Preview listing template
		this.m_previewListingRectTemplate = new Rect( previewListingParent );
		this.m_previewListingRectTemplate.xMin += 10;
		this.m_previewListingRectTemplate.xMax -= 10;
		this.m_previewListingRectTemplate.yMin += 10;
		this.m_previewListingRectTemplate.height = MyConst.LEVEL_DOWNLOAD_LISTING_HEIGHT;
		
		// The visible scroll area starts 10 right of the inner box and reaches scrollBarWidth-10
		// past its right edge, so the bar sits outside the box; 3 is trimmed at top and bottom.
		Rect viewParent = new Rect(previewListingParent);
		viewParent.xMin += 10;
		viewParent.xMax += scrollBarWidth - 10;
		viewParent.yMin += 3f;
		viewParent.yMax -= 3f;

		Rect viewChild = new Rect(viewParent);
		viewChild.xMax -= scrollBarWidth;
		// The content height starts at 0 and grows with each added row and with the "more levels"
		// button.
		viewChild.height = 0;
		
		//create scroll view
		m_scrollView = new GUIMyScrollView(viewParent, viewChild);
		
		GUIMyWindowPopupBase loadingPopup = UtilityGUI.ShowLoadingPopup(m_parent, m_parentWindow);
		UtilityWorkerBehaviour worker = UtilityWorkerBehaviour.GetWorker();
		//get level list from server and add widget with download buttons, start thumbnail texture & meta download for each
		WebDatabase.GetLevelList( worker, (int)s_currentLoadedSortMode, m_nextOffset, delegate(string p_serverGetList)
		{
			loadingPopup.Close();
			
			AddSortBox();
			this.m_elements.Add( m_scrollView );
			
			FillLevelListingsFromServerAnswer( p_serverGetList );
			GameObject.Destroy( worker.gameObject );
		} );
	}
	

	public override void DrawActive( GUIMyISoundHandler pSound )
	{
		// Both deferred actions run here, before m_elements is drawn, rather than inside the
		// button callbacks raised while drawing.
		if( m_isReload )
		{
			m_isReload = false;
			OnReloadButtonClick();
		}
		if( m_isShowMoreBtn )
		{
			m_isShowMoreBtn = false;
			OnShowMoreButtonClick();
		}
		
		this.m_elements.Draw( pSound );
	}
	
	
	//static to work with items that are already deleted
	public static void DownloadMeta( GUIMyLevelDownloadListing p_downloadLevel, string p_levelName )
	{
		// The answer is handled as a meta file by OnFileDownloaded, which reloads the preview
		// texture into the listing's icon.
		UtilityWorkerBehaviour worker = UtilityWorkerBehaviour.GetWorker();
		//request meta from server, callback func is called also on success of one file
		WebDatabase.GetLevelMeta( worker, p_levelName, 
			(string p_serverGetMeta)=>
			{ 
				OnFileDownloaded(p_downloadLevel, p_serverGetMeta, p_levelName, isMeta:true);
				GameObject.Destroy( worker.gameObject );
			} );
	}
	
	private void DownloadData( GUIMyLevelDownloadListing p_downloadLevel, string p_levelName )
	{
		// The listing stays disabled while loading; OnFileDownloaded re-enables it only on
		// failure.
		p_downloadLevel.isActive = false;
		p_downloadLevel.m_isDownloading = true;
		
		UtilityWorkerBehaviour worker = UtilityWorkerBehaviour.GetWorker();
		//request data from server, callback func is called also on success of one file
		WebDatabase.GetLevelData( worker, p_levelName, 
			(string p_serverGetData)=>
			{ 
				OnFileDownloaded(p_downloadLevel, p_serverGetData, p_levelName, isMeta:false);
				// Called after every data answer, whether it succeeded or not.
				this.m_onLevelDataDownloaded();
				GameObject.Destroy( worker.gameObject );
			} );
	}
	
	//static to work with items that are already deleted
	private static void OnFileDownloaded(GUIMyLevelDownloadListing p_downloadLevel, string p_serverAnswer, string p_levelName, bool isMeta)
	{
		if( p_serverAnswer != null && p_serverAnswer.StartsWith("OK") )  //check if connection was successful
		{
			string localPath;
			if( isMeta )
				localPath = UtilityLevelSerialization.GetFilePathMeta( p_levelName, false, true );
			else
				localPath = UtilityLevelSerialization.GetFilePathData( p_levelName, false, true );
			
			// Drops the first three characters ("OK" and the character after it), keeping the file
			// content. The hash of exactly this content is stored per level and per file kind.
			string levelFileContent = p_serverAnswer.Substring(3);
			string hashStr = WebDatabase.GetSHA1Hash(levelFileContent);
			DB.SetString( DBVars.LevelHash(p_levelName, isMeta), hashStr );
			
			UtilityPlatformIO.SaveToFile( localPath, levelFileContent );
			
			if( isMeta )  //do additional meta download steps
			{
				// Evicts the old thumbnail so Get loads it from the newly saved meta file; the
				// icon is set when the texture arrives.
				GUIMyLevelPreviewTextures.RemoveFromCache(p_levelName);
				GUIMyLevelPreviewTextures.Get(p_levelName, false, false,
						(Texture2D p_levelPreviewTexture)=>
						{
							p_downloadLevel.Icon = p_levelPreviewTexture;
						} );
			}
			else  //do additional data download steps
			{
				if( p_downloadLevel.Icon == null )  //a failed try showed its message instead of the icon
					p_downloadLevel.Icon = GUIMyLevelPreviewTextures.GetCached( p_levelName );
				// Each successful data download is reported to the server; any reply other than
				// exactly "OK" is only logged.
				UtilityWorkerBehaviour worker = UtilityWorkerBehaviour.GetWorker();
				WebDatabase.ReportLevelDownload( worker, p_levelName,
						(string p_serverAnswerReportDownload)=>
						{ 
							if( p_serverAnswerReportDownload != "OK" )
								Debug.LogError( "Failed to report level download!\n" + p_serverAnswerReportDownload );
							GameObject.Destroy( worker.gameObject );
						} );
			}
		}
		else //show failure message
		{
			// Only a failed data download re-enables the row for another try. A failed meta
			// download just replaces the preview with text.
			if( !isMeta )
			{
				p_downloadLevel.Icon = null;
				p_downloadLevel.isActive = true;  //the download can be tried again
				p_downloadLevel.m_isDownloading = false;
			}
			
			// With a null answer the text ends after "loading failed\n", because concatenating
			// null adds nothing.
			p_downloadLevel.m_previewImageReplacementString = "loading failed\n" + p_serverAnswer;
		}
	}
	
	private void AddSortBox()
	{
		// The sort box sits above this tab: x is 20, its bottom edge is at rect.yMin, it is 155
		// high and rect.width*0.5-230 wide. For example, a 1200-wide tab gives a width of 370.
		float height = 155;
		Rect sortBoxRect = new Rect( 20, rect.yMin-height, rect.width * 0.5f - 250 + 20, height );
		
		this.m_elements.Add( new GUIMyBoxWithHeading( sortBoxRect, "sort by", GUIMyBoxWithHeading.Size.SMALL ) );
		
		Rect checkBtnRect = new Rect( sortBoxRect );
		checkBtnRect.xMin += 10;
		checkBtnRect.xMax -= 10;
			
		// The left column takes 41.75% of the width inset by 10 on each side, minus 5. With a
		// 370-wide box this is 350*0.4175-5 ≈ 141.1.
		checkBtnRect.width = checkBtnRect.width * 0.4175f - 5; //write per hand because rounding error happens somewhere if its calculated by code
		checkBtnRect.yMin += 39;
		checkBtnRect.height = 48;
		
		GUIMyRadioButtonContainer radioButtonContainer = new GUIMyRadioButtonContainer();
		this.m_elements.Add( radioButtonContainer );
		
		// The four buttons form a 2x2 grid with rows 58 apart (48 plus 10): plays and new on the
		// left, downloads and hot on the right. Only the one matching the loaded mode starts
		// checked.
		m_playsCheckBtn = new GUIMyCheckButton( checkBtnRect, "plays", OnSortCheckClick, s_currentLoadedSortMode == SortMode.PLAYS );
		radioButtonContainer.Add( m_playsCheckBtn );
		
		checkBtnRect.y += checkBtnRect.height + 10;
		m_newestCheckBtn = new GUIMyCheckButton( checkBtnRect, "new", OnSortCheckClick, s_currentLoadedSortMode == SortMode.NEWEST );
		radioButtonContainer.Add( m_newestCheckBtn );
		
		checkBtnRect.y -= checkBtnRect.height + 10;
		// The right column starts 10 past the left one and stretches to 10 inside the box's right
		// edge.
		checkBtnRect.x += checkBtnRect.width + 10;
		checkBtnRect.xMax = sortBoxRect.xMax - 10;
		m_downloadsCheckBtn = new GUIMyCheckButton( checkBtnRect, "downloads", OnSortCheckClick, s_currentLoadedSortMode == SortMode.DOWNLOADS );
		radioButtonContainer.Add( m_downloadsCheckBtn );
		
		checkBtnRect.y += checkBtnRect.height + 10;
		m_hotCheckBtn = new GUIMyCheckButton( checkBtnRect, "hot", OnSortCheckClick, s_currentLoadedSortMode == SortMode.HOT );
		radioButtonContainer.Add( m_hotCheckBtn );
		
		UpdateSortCheckStates();
	}
	
	/// <summary>
	/// Only flags the reload; OnReloadButtonClick runs at the next DrawActive.
	/// </summary>
	private void OnSortCheckClick()
	{
		UpdateSortCheckStates();
		m_isReload = true;
	}
	
	private void UpdateSortCheckStates()
	{
		// A checked button is disabled, so it can't be picked again, and is drawn with
		// Color.white*2, with every channel including alpha at 2. Unchecked buttons stay active
		// and white.
		m_playsCheckBtn.isActive = !m_playsCheckBtn.IsChecked;
		m_playsCheckBtn.color = m_playsCheckBtn.isActive ? Color.white : Color.white*2f;
		m_downloadsCheckBtn.isActive = !m_downloadsCheckBtn.IsChecked;
		m_downloadsCheckBtn.color = m_downloadsCheckBtn.isActive ? Color.white : Color.white*2f;
		m_newestCheckBtn.isActive = !m_newestCheckBtn.IsChecked;
		m_newestCheckBtn.color = m_newestCheckBtn.isActive ? Color.white : Color.white*2f;
		m_hotCheckBtn.isActive = !m_hotCheckBtn.IsChecked;
		m_hotCheckBtn.color = m_hotCheckBtn.isActive ? Color.white : Color.white*2f;
	}
	
	/// <summary>
	/// Checked in the fixed order PLAYS, DOWNLOADS, NEWEST, HOT. The first checked one wins, and
	/// PLAYS is returned if none is checked.
	/// </summary>
	private SortMode GetCurrentSortMode()
	{
		if( m_playsCheckBtn.IsChecked )
			return SortMode.PLAYS;
		else if( m_downloadsCheckBtn.IsChecked )
			return SortMode.DOWNLOADS;
		else if( m_newestCheckBtn.IsChecked )
			return SortMode.NEWEST;
		else if( m_hotCheckBtn.IsChecked )
			return SortMode.HOT;
		else
			//default
			return SortMode.PLAYS;
	}
	
	private void FillLevelListingsFromServerAnswer(string p_serverGetList)
	{
		// Any earlier error text is removed first, so a reload never stacks two messages.
		if( m_errorMessage != null )
		{
			this.m_elements.Remove( m_errorMessage );
			m_errorMessage = null;
		}
		
		// An answer that does not start with "OK", including null, is logged and shows the error
		// text over the whole tab rect instead of rows.
		if( p_serverGetList != null && p_serverGetList.StartsWith("OK") )  //check if connection was successful
		{
			AddLevelListingsToScrollView( p_serverGetList, m_previewListingRectTemplate );
		}
		else  //show error message if not
		{
			Debug.LogError( "Could not load community levels!\n" +  p_serverGetList );
			string errorMessage = "Could not load community levels!\n";
			if( p_serverGetList == null )
				errorMessage += "Please check your internet connection!";
			else
				errorMessage += p_serverGetList;
				
			m_errorMessage = new GUIMyText(rect, "<color=#f9e484ff>" + errorMessage + "</color>", "label");
			this.m_elements.Add( m_errorMessage );
		}
	}
	
	private void AddLevelListingsToScrollView(string p_serverGetList, Rect p_previewListingRect)
	{
		// Element 0 is the part before the first '#' and is skipped. Each later element is one
		// level whose seven ';'-separated fields are the name, a float parsed in invariant
		// culture, and five ints.
		string[] levelArray = p_serverGetList.Split('#');
		// The page counts as full, and gets a "more levels" button, when the split yields 20 or
		// more parts. This count includes the leading part and built-in levels that are filtered
		// out below.
		bool isShowMoreButton = levelArray.Length >= 20;
		
		//remove the build in levels from result (duplicates possible if user changed them and uploaded)
		List<string> cleanResultList = new List<string>();
		// The empty first entry keeps levelArray indices one ahead of levelNameArray and of the
		// loaded metadata array. For example, with "OK#a;…#b;…" where a is built in, levelArray
		// becomes ["", "b;…"] and row i=1 reads metadata[0].
		cleanResultList.Add( string.Empty );  //dummy entry index0
		List<string> cleanResultListLevelNames = new List<string>();
		for( int i=1; i<levelArray.Length; i++ )
		{
			string levelEntry = levelArray[i];
			string levelName = levelEntry.Substring(0, levelEntry.IndexOf(";"));
			if( !GUILevelDatabase.Instance.IsBuiltInLevel(levelName) )
			{
				cleanResultList.Add( levelEntry );
				cleanResultListLevelNames.Add( levelName );
			}
		}
		levelArray = cleanResultList.ToArray();
		
		string[] levelNameArray = cleanResultListLevelNames.ToArray();
		//uses all metaData to show correct achievements
		GUIMyWindowPopupBase loadingPopup = UtilityGUI.ShowLoadingPopup(m_parent, m_parentWindow);
		UtilityLevelSerialization.LoadAllMetaData( levelNameArray, true, true,
			(LE_SaveLoad.LevelMetaData[] p_metaDataAllLevel)=>
			{
				loadingPopup.Close();
				
				//extend scrollable height by amount of additional items
				m_scrollView.m_viewRect.height += levelNameArray.Length * (m_previewListingRectTemplate.height + 5);
				
				for( int i=1; i<levelArray.Length; i++ )
				{
					string[] splitString = levelArray[i].Split(';');
					string levelName = splitString[0];
					
					Texture2D previewTexture = GUIMyLevelPreviewTextures.GetCached(levelName);
					
					// The for-loop variable i is shared by all iterations, so each click handler
					// captures its own copy.
					int indexCopy = i;
					// Declared before construction so the lambdas below can refer to the listing
					// they belong to.
					GUIMyLevelDownloadListing downloadLevel = null;
					downloadLevel = new GUIMyLevelDownloadListing( p_previewListingRect, previewTexture, levelName, 
																	int.Parse(splitString[2]), float.Parse(splitString[1], System.Globalization.CultureInfo.InvariantCulture), int.Parse(splitString[3]), int.Parse(splitString[4]), int.Parse(splitString[5]), int.Parse(splitString[6]),
								delegate 
								{ 
									DownloadData(downloadLevel, levelName); 
								},
								delegate 
								{
									GUILevelAchievements levelAchievements = GUILevelDatabase.Instance.GetCustomLevel(levelName);
									bool levelFinished = GUILevelDatabase.Instance.GetCustomLevelIsFinishedState(levelName);
									// Version 255 is passed when no metadata was loaded for the
									// level.
									m_onLevelButtonClick( levelAchievements, levelFinished, p_metaDataAllLevel[indexCopy-1] == null ? (byte)255 : p_metaDataAllLevel[indexCopy-1].Version );
								},
								delegate 
								{
									m_onLevelDeleteButtonClick(downloadLevel); 
								},
								(string p_errorHead, string p_errorText)=>
								{
									UtilityGUI.ShowErrorPopupBig(m_parentWindow, p_errorHead, p_errorText);
								} );
					m_scrollView.Elements.Add( downloadLevel );
					
					//fetch level preview thumb
					if( previewTexture == null 
						)
					{
						DownloadMeta(downloadLevel, levelName);
					}
					
					// p_previewListingRect is a value copy, so moving it down advances this page's
					// rows and leaves the caller's rect unchanged. After the loop it sits just
					// below the last row.
					p_previewListingRect.y += p_previewListingRect.height + 5;
				}
				
				if( isShowMoreButton )
				{
					// Reserves 70 for the button; OnShowMoreButtonClick subtracts it again when
					// the next page arrives.
					m_scrollView.m_viewRect.height += 70;
					
					Rect btnRect = new Rect(p_previewListingRect);
					// xMin moves right by half of (width-190); the width then becomes 190*1.3 ≈
					// 247 and the height 60.
					btnRect.xMin += (btnRect.width-190)*0.5f;
					btnRect.width = 190 * 1.3f;  //own calculated factor, the rounding of xMin misses a full pixel step if direct changed to 246.99998 due to floating point rounding
					btnRect.height = 60;
					m_showMoreBtn = new GUIMyButton(btnRect, "more levels", OnShowMoreBtnClick);
					m_scrollView.Elements.Add( m_showMoreBtn );
				}
			} );
	}
	
	private void OnReloadButtonClick()
	{
		// Returns to page 0 and empties the list before the new request, so rows from the old sort
		// order don't remain.
		m_nextOffset = 0;
		m_scrollView.Elements.Clear();
		m_scrollView.m_viewRect.height = 0;
		
		GUIMyWindowPopupBase loadingPopup = UtilityGUI.ShowLoadingPopup(m_parent, m_parentWindow);
		//show all previews again, get in new sorted result
		s_currentLoadedSortMode = GetCurrentSortMode();
		UtilityWorkerBehaviour worker = UtilityWorkerBehaviour.GetWorker();
		WebDatabase.GetLevelList( worker, (int)s_currentLoadedSortMode, m_nextOffset, delegate(string p_serverGetList)
		{
			loadingPopup.Close();
			
			FillLevelListingsFromServerAnswer( p_serverGetList );
			GameObject.Destroy( worker.gameObject );
		} );
	}
	
	private void OnShowMoreBtnClick()
	{
		// Deferred like the reload; OnShowMoreButtonClick does the work during the next
		// DrawActive.
		m_isShowMoreBtn = true;
	}

	private void OnShowMoreButtonClick()
	{
		m_nextOffset++;
		
		// The button is disabled and labelled "loading..." until the answer arrives.
		m_showMoreBtn.isActive = false;
		m_showMoreBtn.text = "loading...";
		
		UtilityWorkerBehaviour worker = UtilityWorkerBehaviour.GetWorker();
		WebDatabase.GetLevelList( worker, (int)s_currentLoadedSortMode, m_nextOffset, delegate(string p_serverGetList)
		{
			if( p_serverGetList != null && p_serverGetList.StartsWith("OK") )
			{
				// The button and its 70 are removed, and the new rows start at the button's old y,
				// continuing directly below the previous page.
				m_scrollView.Elements.Remove( m_showMoreBtn );
				m_scrollView.m_viewRect.height -= 70;
				
				Rect copyRect = new Rect(m_previewListingRectTemplate);
				copyRect.y = m_showMoreBtn.rect.y;
				m_showMoreBtn = null;
				AddLevelListingsToScrollView(p_serverGetList, copyRect);
			}
			else
			{
				// The failed page number is rolled back, so the next click requests the same page
				// again.
				m_nextOffset--;
				
				m_showMoreBtn.isActive = true;
				m_showMoreBtn.text = "more levels";
				
				if( p_serverGetList != null )
					UtilityGUI.ShowErrorMessage( "Could not load more levels!\n" +  p_serverGetList );
				else
					UtilityGUI.ShowErrorMessage( "Could not load more levels!\nPlease check your internet connection!" );
			}
			GameObject.Destroy( worker.gameObject );
		} );
	}
}
