/*
 * Draws one level-selection tile: a preview picture, then a lock, an animated star for an unlocked
 * but unfinished level, or six medal icons, plus an invisible button that runs the supplied action
 * only when the level is unlocked. LerpRect eases the tile's rect toward a target and rebuilds
 * every inner rect, scaled by the current width over the initial width. UpdateIconAspectRatio then
 * narrows or widens the preview to the texture's proportions. The first Draw call starts loading
 * the preview through a coroutine on a worker object, and the static sLastImgLoadFrame lets at
 * most one tile start a request per frame. The load callback stores the texture and re-fits the
 * rects, while medal counts are read from the database once, in the constructor.
 */
using UnityEngine;
using System.Collections;

public class GUIMyLevelButton : GUIMyLevelButtonBase
{
	public delegate void ButtonFunction();
	
	private string m_levelName;
	/// <summary>
	/// Width at construction. LerpRect divides the current width by it to scale the icons, and Draw
	/// compares against it to decide on the light shadow.
	/// </summary>
	private float m_initWidth;
	private bool mIsBuiltIn;
	private bool mIsFinished;
	private bool mIsUnlocked;
	private System.Action mFunction;
	private Rect mBtnRect;
	private Rect mIconLockRect;
	private Rect mIconStarRect;
	private Rect mPreviewImageBGRect;
	private Rect mPreviewImageRect;
	private Rect m_bronzeTrick;
	private Rect m_silverTrick;
	private Rect m_goldTrick;
	private Rect m_bronzeRace;
	private Rect m_silverRace;
	private Rect m_goldRace;
	private int m_medalsTrick;
	private int m_medalsRace;
	private string mPreviewImageReplacementString = "loading...";
	
	public bool IsUnlocked { get { return mIsUnlocked; } }
	public System.Action Function { get { return mFunction; } }
	private bool mIsImageLoadingStarted = false;
	private Texture2D mPreviewImage;
	
	public GUIMyLevelButton(Rect pRect, string pLevelName, bool pIsBuiltIn, bool pIsFinished, bool pIsUnlocked, System.Action pFunction)
	{
		m_levelName = pLevelName;
		mIsBuiltIn = pIsBuiltIn;
		mIsFinished = pIsFinished;
		mIsUnlocked = pIsUnlocked;
		mFunction = pFunction;
		m_initWidth = pRect.width;
		ForceRect(pRect);
		
		// Trick and race medal counts are read only here, so later changes show up only in a new
		// tile. Draw lights one icon for each threshold (0, 1, 2) the count passes.
		m_medalsTrick = DB.GetInt(DBVars.Medals(DatabaseHelper.GetHighscoreTableName(pLevelName, LevelLoader.GUIType.TRICK)));
		m_medalsRace = DB.GetInt(DBVars.Medals(DatabaseHelper.GetHighscoreTableName(pLevelName, LevelLoader.GUIType.RACE)));
	}
	
	/// <summary>
	/// Shared by all tiles: the frame in which the last preview request was started, so requests
	/// are spread out one per frame.
	/// </summary>
	private static int sLastImgLoadFrame = -1;
	
	protected override void LerpRect(Rect p_rect)
	{
		m_rect.xMin = Mathf.Lerp(m_rect.xMin, p_rect.xMin, Time.deltaTime * RECT_LERP_SPEED);
		m_rect.yMin = Mathf.Lerp(m_rect.yMin, p_rect.yMin, Time.deltaTime * RECT_LERP_SPEED);
		m_rect.xMax = Mathf.Lerp(m_rect.xMax, p_rect.xMax, Time.deltaTime * RECT_LERP_SPEED);
		m_rect.yMax = Mathf.Lerp(m_rect.yMax, p_rect.yMax, Time.deltaTime * RECT_LERP_SPEED);
		
		// Scale relative to the starting width. For example, a tile built 200 wide and now 100
		// wide gives 0.5, so the lock below is 27.5 square.
		float progress = m_rect.width / m_initWidth;
		
		// The click area keeps the tile's height but is 47.5 narrower on each side, so a 200-wide
		// tile has a 105-wide hit area.
		mBtnRect = new Rect(m_rect);
		mBtnRect.xMin += 47.5f;
		mBtnRect.xMax -= 47.5f;
		
		float lockWidth = 55 * progress;
		
		// Centres the lock on a point 4 in from the top-right corner, so it overhangs the tile
		// edge by half its size less 4.
		mIconLockRect = new Rect(
			m_rect.xMax - lockWidth * 0.5f - 4,
			m_rect.yMin - lockWidth * 0.5f + 4,
			lockWidth,
			lockWidth
			);
		
		// Square star 15% of the tile height, against the right edge, nudged 4 left and 4 down.
		mIconStarRect = new Rect(m_rect);
		mIconStarRect.height *= 0.15f;
		mIconStarRect.xMin = m_rect.xMax - mIconStarRect.height;
		mIconStarRect.width = mIconStarRect.height;
		mIconStarRect.x -= 4;
		mIconStarRect.y += 4;
		
		mPreviewImageBGRect = new Rect(m_rect);
		
		// Insets the preview 8 on every side: raising xMin keeps xMax in place, then reducing
		// width pulls xMax in by another 8.
		mPreviewImageRect = new Rect(m_rect);
		mPreviewImageRect.xMin += 8;
		mPreviewImageRect.yMin += 8;
		mPreviewImageRect.width -= 8;
		mPreviewImageRect.height -= 8;
		
		GetAchievementRects(m_rect, progress, out m_bronzeTrick, out m_silverTrick, out m_goldTrick, out m_bronzeRace, out m_silverRace, out m_goldRace);
		
		// Must follow the rebuild above, because every call recreates the rects at full width and
		// the aspect fit has to be applied again each time.
		UpdateIconAspectRatio();
	}
	
	public override void Draw(GUIMyISoundHandler pSound)
	{
		if(IsClickable)
		{
			GUI.Box(mPreviewImageBGRect, string.Empty, "v3_shadow_strong");
		}
		else
		{
			// Unclickable tiles get the light shadow only while wider than half their starting
			// width.
			if(m_initWidth < m_rect.width * 2)
			{
				GUI.Box(mPreviewImageBGRect, string.Empty, "v3_shadow_light");
			}
		}

		// Loading starts on the first Draw rather than in the constructor. The flag keeps it to
		// one request even if the texture never arrives.
		if(mPreviewImage == null)
		{
			if(!mIsImageLoadingStarted)
			{
				mIsImageLoadingStarted = true;
				StartLoadingPreviewImage();
			}
			GUI.Box(mPreviewImageRect, mPreviewImageReplacementString, "v3_black_screen");
		}
		else
		{
			GUI.DrawTexture(mPreviewImageRect, mPreviewImage, ScaleMode.ScaleToFit);
		}
		
		// The overlay is drawn over the picture; the grey variant marks locked levels.
		GUI.Box(mPreviewImageBGRect, string.Empty, mIsUnlocked ? "v3_image_overlay" : "v3_image_overlay_grey");
		
		if(!mIsUnlocked)
		{
			GUI.DrawTexture(mIconLockRect, MyConst.Textures.MF_ICON_LOCK);
		}
		else
		{
			if(!mIsFinished)
			{
				GUI.DrawTexture(HelperGUIMyElements.AnimateRect(mIconStarRect, 10),  MyConst.Textures.MF_ICON_STAR);
			}
			else
			{
				// Each medal icon lights once its count passes its threshold. For example, a trick
				// count of 2 lights bronze and silver and leaves gold grey.
				GUI.DrawTexture(m_goldTrick, m_medalsTrick > 2 ? MyConst.Textures.STAR_GOLD : MyConst.Textures.STAR_GREY);
				GUI.DrawTexture(m_silverTrick, m_medalsTrick > 1 ? MyConst.Textures.STAR_GOLD : MyConst.Textures.STAR_GREY);
				GUI.DrawTexture(m_bronzeTrick, m_medalsTrick > 0 ? MyConst.Textures.STAR_GOLD : MyConst.Textures.STAR_GREY);
				GUI.DrawTexture(m_goldRace, m_medalsRace > 2 ? MyConst.Textures.CLOCK_GOLD : MyConst.Textures.CLOCK_GREY);
				GUI.DrawTexture(m_silverRace, m_medalsRace > 1 ? MyConst.Textures.CLOCK_GOLD : MyConst.Textures.CLOCK_GREY);
				GUI.DrawTexture(m_bronzeRace, m_medalsRace > 0 ? MyConst.Textures.CLOCK_GOLD : MyConst.Textures.CLOCK_GREY);
			}
		}
		
		if(IsClickable)
		{
			// On a locked level a click shows a message instead of running the action; a null
			// action makes the click do nothing.
			if(GUIMySound.GUISoundButton(mBtnRect, string.Empty, pSound, GUIStyle.none))
			{
				if(mIsUnlocked)
				{
					if(mFunction != null)
					{
						mFunction();
					}
				}
				else
				{
					UtilityGUI.ShowMessage("Finish all preceding levels to unlock!");
				}
			}
		}
	}
	
	private void StartLoadingPreviewImage()
	{
		UtilityWorkerBehaviour worker = UtilityWorkerBehaviour.GetWorker();
		worker.StartCoroutine(StartLoadingPreviewImageRoutine(worker));
	}
	
	
	/// <summary>
	/// Waits to the end of the frame while another tile has already started a request this frame,
	/// then claims the frame and issues its own. The worker's object is destroyed right after the
	/// request is issued. If the texture comes back null, the placeholder text names the level.
	/// </summary>
	private IEnumerator StartLoadingPreviewImageRoutine (UtilityWorkerBehaviour p_worker)
	{
		while(sLastImgLoadFrame == Time.frameCount)
		{
			yield return new WaitForEndOfFrame();
		}
		sLastImgLoadFrame = Time.frameCount;
		
		GUIMyLevelPreviewTextures.Get(m_levelName, mIsBuiltIn, delegate (Texture2D p_levelPreviewTex) {
			mPreviewImage = p_levelPreviewTex;
			if(mPreviewImage == null)
			{
				mPreviewImageReplacementString = m_levelName + ",\nIcon not found!";
			}
			else
			{
				UpdateIconAspectRatio();
			}
		});
		Object.Destroy(p_worker.gameObject);
	}
	
	private void UpdateIconAspectRatio()
	{
		if(mPreviewImage != null)
		{
			// a is the preview rect's width/height and b the texture's. When they differ by more
			// than 0.01, the preview width becomes width*b/a, which equals height*b.
			float a = mPreviewImageRect.width / mPreviewImageRect.height;
			float b = mPreviewImage.width / (float)mPreviewImage.height;
			if(Mathf.Abs(a - b) > 0.01f)
			{
				float temp = mPreviewImageRect.width * (b / a);
				// Half the width change, used to keep everything centred. For example, a 184x100
				// rect with a 16:9 texture becomes about 177.8 wide and xChange is about 3.1, so
				// the preview moves 3.1 right and the background loses 3.1 on each side. A wider
				// texture gives a negative xChange, and the rects grow instead.
				float xChange = (mPreviewImageRect.width - temp) * 0.5f;
				mPreviewImageRect.width = temp;
				mPreviewImageRect.x += xChange;
				mPreviewImageBGRect.xMin += xChange;
				mPreviewImageBGRect.xMax -= xChange;
				// Right-edge icons (star and trick medals) move left and the left-edge race medals
				// move right, so they stay on the refitted picture.
				mIconStarRect.x -= xChange;
				m_goldTrick.x -= xChange;
				m_goldRace.x += xChange;
				m_silverTrick.x -= xChange;
				m_silverRace.x += xChange;
				m_bronzeTrick.x -= xChange;
				m_bronzeRace.x += xChange;
				
			}
		}
	}

	/// <summary>
	/// Medal icon rects in three rows (gold on top) centred on p_area: trick icons at its right edge, race icons at its left edge.
	/// </summary>
	public static void GetAchievementRects(Rect p_area, float p_scale, out Rect p_bronzeTrick, out Rect p_silverTrick, out Rect p_goldTrick, out Rect p_bronzeRace, out Rect p_silverRace, out Rect p_goldRace)
	{
		// Icons are square, and both size and the 8 margin scale with p_scale. The column starts
		// 1.5 sizes above the centre, so the three stacked icons are centred vertically; scale
		// 0.5, for instance, halves the margin to 4.
		float size = MyConst.STAR_GOLD_SIZE_LEVEL_PREVIEW * p_scale;
		p_goldTrick = new Rect(p_area.xMax - size - 8f * p_scale, p_area.center.y - 1.5f * size, size, size);
		p_silverTrick = new Rect(p_goldTrick.x, p_goldTrick.y + size, size, size);
		p_bronzeTrick = new Rect(p_goldTrick.x, p_silverTrick.y + size, size, size);
		p_goldRace = new Rect(p_area.xMin + 8f * p_scale, p_goldTrick.y, size, size);
		p_silverRace = new Rect(p_goldRace.x, p_silverTrick.y, size, size);
		p_bronzeRace = new Rect(p_goldRace.x, p_bronzeTrick.y, size, size);
	}
}
