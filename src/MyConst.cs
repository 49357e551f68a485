/*
 * Holds the game's shared constants and its virtual-screen layout, in which all GUI sizes are set
 * in a 1280x720 design space. CalcGuiMatrix turns the real Screen size into a uniform scale
 * matrix, its inverse and a virtual SCREEN_WIDTH/SCREEN_HEIGHT. It recomputes only when the screen
 * size changes, and each of those four getters calls it before returning its cached field. The
 * popup and layout rect getters build rects from that virtual size and cache them, using a zero
 * width to mean "not built yet". Nested static classes group layer lookups, Resources.Load
 * shortcuts, resolution presets, UI strings, scene names and GUI style names.
 */
using UnityEngine;

public static class MyConst {
	public const bool IsAds = false; //ad free version
	

	public const int MAX_NAME_LENGTH = 22;
	
	#region GUI_SIZES
	public const int LEVEL_MENU_BOX_WIDTH = 107;
	
	public const int OVERLAY_IMG_BORDER = 8;
	
	public const int PADDING = 10;
	public const int PADDING_SMALL = 5;
	
	public const int PLATFORM_ICON_OFFSET = 8; //height of offset for icons... so that it could be shown in center of btn
	public const int PLATFORM_ICON_HEIGHT = 20;
	
	
	
	public const int CONTROLS_IMG_SIZE = 400; //for keyboard, mobile
	
	public const int BOX_HEADING_SIZE = 69;
	public const int BOX_HEADING_OFFSET = 39; //special icon offset... some things (see MF InputSettings controls popup)
	//button layout is hardcoded in an image
	public const int BOX_HEADING_MIN_WIDTH_SMALL = 250; //when no text...
	public const int BOX_HEADING_SIZE_SMALL = 59;
	public const int BOX_HEADING_OFFSET_SMALL = 39; //special icon offset... some things (see MF InputSettings controls popup)
	//button layout is hardcoded in an image
	
	
	public const int ITEM_BOOST_LABEL_WIDTH  = 140; //so that it wont be too wide when scrollbar appears
	public const int ITEM_BOOST_LABEL_HEIGHT = 50; //so that it wont be too wide when scrollbar appears
	public const int ITEM_ICON_BOX_SIZE = 70; //item has little boost text on right and thus has room at left for icon...
	/// <summary>
	/// ITEM_ICON_SIZE plus twice ITEM_ICON_BOX_PADDING gives 64 + 2*3 = 70, which equals
	/// ITEM_ICON_BOX_SIZE, so keep these three in step when changing one.
	/// </summary>
	public const int ITEM_ICON_SIZE = 64;
	public const int ITEM_ICON_BOX_PADDING = 3;
	
	public const int BTN_WIDTH = 190;
	public const int BTN_WIDTH_POPUP = 135;
	
	public const int BTN_HEIGHT = 60;
	
	
	public const int BTN_SIZE_CIRCLE = 95;
	/// <summary>
	/// A 55-unit icon inside a 95-unit circle button leaves 20 units on each side when centred.
	/// </summary>
	public const int ICON_SIZE_CIRCLE = 55;
	
	public const int STAR_GOLD_SIZE_LEVEL_PREVIEW = 65;
	public const int MISSION_DESCR_WIDTH = 320;
	 public const int ANIM_ICON_OFFSET = 10;
	
	public const int CHECK_SIZE = 48;
	public const int CLOSE_BTN_SIZE = 29;
	
	public const int SLIDER_SIZE = 64;
	
	public const int POPUP_HUGE_WIDTH = 960;
	public const int POPUP_HUGE_HEIGHT = 460;
	public const int POPUP_BIG_WIDTH = 480;
	public const int POPUP_BIG_HEIGHT = 320;
	
	public const int POPUP_LOADING_WIDTH = 236;
	public const int POPUP_LOADING_HEIGHT = 160;
	
	public const int POPUP_FACEBOOK_SHARE_HEIGHT = 384;
	public const int POPUP_SMALL_HEIGHT = 128;

	public const int SKILL_LABEL_WIDTH = 136;

	public const int LOADING_MSG_WIDTH = 208;
	public const int LOADING_MSG_HEIGHT = 80;



	public const float LEVEL_DOWNLOAD_LISTING_HEIGHT = 116f;


	/// <summary>
	/// CHARACTER_BOX_WIDTH is subtracted from the free width in Rects.LEVEL_BOX_RECT, and
	/// CHARACTER_BOX_RECT uses both values as its fixed size.
	/// </summary>
	public const float CHARACTER_BOX_WIDTH = 319.2f;
	public const float CHARACTER_BOX_HEIGHT = 531.99994f;

	#endregion GUI_SIZES


	/// <summary>
	/// Colour strings use the #rrggbbaa form. FAIL_COLOR_STRING is spliced at compile time into the
	/// rich-text color tag of Messages.INVALID_LEVEL_HASH_LONG, so changing it changes that message
	/// too.
	/// </summary>
	public const string BUTTON_COLOR_STRING = "#cf3c00ff";
	public const string XP_COLOR_STRING = "#294766ff";
	public const string RED_COLOR_STRING = "#d03c01ff";
	public const string FAIL_COLOR_STRING = "#f9e484ff";
	
	#region Facebook + editor GUI Layout
	/// <summary>
	/// Cache for FBGUISkin. Resources.Load gives null when no asset has that name, and in that case
	/// the getter tries to load again on every read; a found asset of another type makes the cast
	/// throw.
	/// </summary>
	private static GUISkin s_fbGUISkin = null;
	public static GUISkin FBGUISkin {
		get {
			if (s_fbGUISkin == null)
				s_fbGUISkin = (GUISkin)Resources.Load("FBGUISkin");
			return s_fbGUISkin;
		}
	}
	#endregion Facebook + editor GUI Layout
	
	/// <summary>
	/// Maps a platform to its small icon. PC and any value without its own case fall to the default
	/// branch, so ICON_PC is the fallback. Each call loads through Textures, which calls
	/// Resources.Load on every read.
	/// </summary>
	public static Texture2D GetPlatformIcon(Platform pPlatform) {
		switch (pPlatform) {
		case Platform.ANDROID:
			return Textures.ICON_ANDROID;
		case Platform.IOS:
			return Textures.ICON_IPHONE;
		case Platform.WINDOWS_PHONE:
			return Textures.ICON_WINDOWS_PHONE;
		case Platform.WINDOWS_TABLET:
			return Textures.ICON_WINDOWS_TABLET;
		default:
			return Textures.ICON_PC;
		}
	}
	
	/// <summary>
	/// Returns PC unconditionally; nothing here checks the runtime platform, so
	/// GetPlatformIcon(GetPlatform()) always yields ICON_PC.
	/// </summary>
	public static Platform GetPlatform() {
		return Platform.PC;
	}
	
	/// <summary>
	/// Screen size that the cached matrices and virtual size were computed for. The initial -1
	/// never matches a real screen, so the first CalcGuiMatrix call always does the work.
	/// </summary>
	private static int s_guiMatrixScreenWidth = -1;
	private static int s_guiMatrixScreenHeight = -1;
	
	
	//always call this before you where to use any of these -----------------------------
	private static void CalcGuiMatrix() {
		// Recomputes only when Screen.width or Screen.height differ from the last computed pair,
		// so every getter below can call it cheaply on each read.
		if (s_guiMatrixScreenWidth != Screen.width
		    || s_guiMatrixScreenHeight != Screen.height)
		{
			// Per-axis ratio of real pixels to the 1280x720 design, e.g. 1920x1080 gives (1.5,
			// 1.5) and 2560x1080 gives (2, 1.5).
			Vector2 scale = new Vector2(1.0f * Screen.width/1280f, 1.0f * Screen.height/720f);
			
			//scale so that it fits - equal on bot sides... in case of splitscreen... none!		
			float factor = Mathf.Min(scale.x, scale.y);
			
			// The smaller axis ratio scales both axes, so the whole design fits without
			// stretching. A factor of 0.01 or less, from a zero or tiny screen size, takes the
			// else branch rather than building a near-infinite inverse.
			if (factor > 0.01f) {
				s_guiMatrix = Matrix4x4.TRS(Vector3.zero, Quaternion.identity, new Vector3(factor, factor, 1.0f));
				// The inverse maps screen-space points back into design space; both matrices leave
				// z unscaled.
				s_guiMatrixInv = Matrix4x4.TRS(Vector3.zero, Quaternion.identity, new Vector3(1.0f/factor, 1.0f/factor, 1.0f));
				
				//limit height, expand width
				float width = 1280f;
				float height = 720f;
				// When aspect ratios match, the virtual size stays 1280x720. Otherwise it widens
				// along the axis with spare room so that the virtual size times factor equals the
				// real screen. Example 2560x1080: factor 1.5, facH = 2.370/1.778 = 1.333, width
				// 1706.67, and 1706.67*1.5 = 2560.
				if (Mathf.Abs(scale.x - scale.y) > 0.0001f) {
					if (scale.x > scale.y) {
						//screen is wide...
						float facH = (float)Screen.width/(float)Screen.height / (1280f/720f);
						width *= facH;
					} else {
						//screen is hi...
						float facH = (1280f/720f) / ((float)Screen.width/(float)Screen.height);
						// Taller-than-16:9 case, e.g. 1024x768: scale (0.8, 1.067), factor 0.8,
						// facH = 1.778/1.333 = 1.333, so height 720*1.333 = 960 and 960*0.8 = 768,
						// while width stays 1280.
						height *= facH;
					}
				}
				
				// SCREEN_WIDTH and SCREEN_HEIGHT are these rounded virtual sizes, not pixel
				// counts: 1707x720 in the 2560x1080 example.
				s_screen_width = Mathf.RoundToInt(width);
				s_screen_height = Mathf.RoundToInt(height);
				
			} else {
				// Identity matrices with the plain design size keep layout code working while the
				// screen reports no usable size.
				s_guiMatrix = Matrix4x4.identity;
				s_guiMatrixInv = Matrix4x4.identity;
				
				s_screen_width = Mathf.RoundToInt(1280f);
				s_screen_height = Mathf.RoundToInt(720f);
			}


            // Hands the freshly computed inverse to GUIMySound on every recomputation.
            GUIMySound.GUIMatrixInv = s_guiMatrixInv;
			// A new Rect has width 0, which is the signal the MF_POPUP_* getters use to rebuild
			// from the new virtual size. Only these six caches are reset here.
			s_mfPopupFullscreenRect = s_mfPopupHugeRect = s_mfPopupWideRect = s_mfPopupWideSmallRect = s_mfPopupBigRect = s_mfPopupSmallRect = new Rect();
			
			// The screen pair is stored after all derived values are set, so the next call skips
			// recomputation only once everything matches this size.
			s_guiMatrixScreenWidth = Screen.width;
			s_guiMatrixScreenHeight = Screen.height;
		}
	}

	private static Matrix4x4 s_guiMatrix;
	/// <summary>
	/// Every read first runs CalcGuiMatrix, so callers never get a matrix built for an older screen
	/// size.
	/// </summary>
	public static Matrix4x4 GUI_MATRIX {
		get {
			CalcGuiMatrix();
			return s_guiMatrix;
		}
	}
	
	private static Matrix4x4 s_guiMatrixInv;
	/// <summary>
	/// Same pattern as GUI_MATRIX: recomputed on a size change before returning.
	/// </summary>
	public static Matrix4x4 GUI_MATRIX_INV {
		get {
			CalcGuiMatrix();
			return s_guiMatrixInv;
		}
	}

	private static int s_screen_width;
	/// <summary>
	/// Virtual width in design units, refreshed through CalcGuiMatrix before each read.
	/// </summary>
	public static int SCREEN_WIDTH {
		get {
			CalcGuiMatrix();
			return s_screen_width;
		}
	}

	private static int s_screen_height;
	public static int SCREEN_HEIGHT {
		get {
			CalcGuiMatrix();
			return s_screen_height;
		}
	}
	//------------------------------------------------------------------------------------

	public static int AD_CLEARANCE_TOP{
		// A quarter of the virtual height, rounded: 180 at a 720-high virtual screen. Several
		// Rects use it as their top edge.
		get{return Mathf.RoundToInt(SCREEN_HEIGHT*0.25f);}
	}
	
	public static float NOT_SELECTED_TAB_COLOR_FACTOR {
		get {return 0.7f;} //cool ripple effect with hover
	}
	
	public static Color DISABLED_COLOR {
		get {return new Color(0.5f, 0.5f, 0.5f, 2.0f);}
	}
	
	/// <summary>
	/// Screen.dpi reports 0 when the device value is unknown, and 160 is substituted so callers
	/// always get a nonzero value.
	/// </summary>
	public static float DPI { get { float dpi = Screen.dpi; if (dpi == 0) dpi = 160;  return dpi;} }
	/// <summary>
	/// Banner sizes are fixed at 0, so Rects.RETRY_WWW_INFO_BOX starts at y = 0.
	/// </summary>
	public static float ADS_BANNER_PIXEL_WIDTH { get { return 0; } }
	public static float ADS_BANNER_PIXEL_HEIGHT { get { return 0;} }

	/// <summary>
	/// Built on first read and cached; an x of 0 marks the unset Vector2. Because the stored x is
	/// PADDING (10), it is never rebuilt afterwards. The point sits 90 units above the virtual
	/// bottom edge.
	/// </summary>
	public static Vector2 FACEBOOK_INFO_TL_BOTTOM_LEFT { get { if (s_facebookInfoTLBottomLeft.x==0) s_facebookInfoTLBottomLeft = new Vector2(PADDING, SCREEN_HEIGHT-90f); return s_facebookInfoTLBottomLeft; } }
	/// <summary>
	/// At 1280 wide, x = 1280 - 10 - 135 = 1135, so a BTN_WIDTH_POPUP-wide area ends PADDING from
	/// the right edge. Once x is nonzero it stays cached, and CalcGuiMatrix does not clear it.
	/// </summary>
	public static Vector2 FACEBOOK_INFO_TL_TOP_RIGHT { get { if (s_facebookInfoTLTopRight.x==0) s_facebookInfoTLTopRight = new Vector2(SCREEN_WIDTH-PADDING-BTN_WIDTH_POPUP, PADDING); return s_facebookInfoTLTopRight; } }
	
	private static Vector2 s_facebookInfoTLBottomLeft;
	private static Vector2 s_facebookInfoTLTopRight;
	
	/// <summary>
	/// Each MF_POPUP getter rebuilds when its cached width is 0, which CalcGuiMatrix sets on every
	/// screen-size change. The fullscreen rect keeps a 2*PADDING margin on every side: (20, 20,
	/// 1240, 680) at 1280x720.
	/// </summary>
	public static Rect MF_POPUP_FULLSCREEN_RECT {get{if (s_mfPopupFullscreenRect.width==0) s_mfPopupFullscreenRect = new Rect(2*PADDING, 2*PADDING, SCREEN_WIDTH-4*PADDING, SCREEN_HEIGHT-4*PADDING); return s_mfPopupFullscreenRect;}}
	/// <summary>
	/// Centred horizontally, with its bottom 47.5 + PADDING above the screen bottom. At 1280x720
	/// this gives x = 0.5*(1280-960) = 160 and y = 720-460-47.5-10 = 202.5.
	/// </summary>
	public static Rect MF_POPUP_HUGE_RECT {get{if (s_mfPopupHugeRect.width==0) s_mfPopupHugeRect = new Rect(0.5f*(SCREEN_WIDTH - POPUP_HUGE_WIDTH), SCREEN_HEIGHT - POPUP_HUGE_HEIGHT - 47.5f -PADDING, POPUP_HUGE_WIDTH, POPUP_HUGE_HEIGHT); return s_mfPopupHugeRect;}}
	/// <summary>
	/// Big popup widened by one button: 480+190 = 670 wide, x = 0.5*(1280-670) = 305 and y =
	/// 720-320-47.5-20 = 332.5 at 1280x720.
	/// </summary>
	public static Rect MF_POPUP_WIDE_RECT {get{if (s_mfPopupWideRect.width==0) s_mfPopupWideRect = new Rect(0.5f*(SCREEN_WIDTH - POPUP_BIG_WIDTH - BTN_WIDTH), SCREEN_HEIGHT - POPUP_BIG_HEIGHT - 47.5f -2*PADDING, POPUP_BIG_WIDTH+BTN_WIDTH, POPUP_BIG_HEIGHT); return s_mfPopupWideRect;}}
	/// <summary>
	/// Same 670 width as the wide rect but vertically centred, including an extra PADDING of
	/// height: y = 0.5*(720-128-10) = 291, height 138.
	/// </summary>
	public static Rect MF_POPUP_WIDE_SMALL_RECT {get{if (s_mfPopupWideSmallRect.width==0) s_mfPopupWideSmallRect = new Rect(0.5f*(SCREEN_WIDTH - POPUP_BIG_WIDTH - BTN_WIDTH), 0.5f*(SCREEN_HEIGHT - POPUP_SMALL_HEIGHT -PADDING), POPUP_BIG_WIDTH+BTN_WIDTH, POPUP_SMALL_HEIGHT+PADDING); return s_mfPopupWideSmallRect;}}
	/// <summary>
	/// Same vertical placement as the wide rect without the button width: (400, 332.5, 480, 320) at
	/// 1280x720.
	/// </summary>
	public static Rect MF_POPUP_BIG_RECT {get{if (s_mfPopupBigRect.width==0) s_mfPopupBigRect = new Rect(0.5f*(SCREEN_WIDTH - POPUP_BIG_WIDTH), SCREEN_HEIGHT - POPUP_BIG_HEIGHT - 47.5f -2*PADDING, POPUP_BIG_WIDTH, POPUP_BIG_HEIGHT); return s_mfPopupBigRect;}}
	/// <summary>
	/// Centred on both axes: (400, 296, 480, 128) at 1280x720.
	/// </summary>
	public static Rect MF_POPUP_SMALL_RECT {get{if (s_mfPopupSmallRect.width==0) s_mfPopupSmallRect = new Rect(0.5f*(SCREEN_WIDTH - POPUP_BIG_WIDTH), 0.5f*(SCREEN_HEIGHT - POPUP_SMALL_HEIGHT), POPUP_BIG_WIDTH, POPUP_SMALL_HEIGHT); return s_mfPopupSmallRect;}}
	
	private static Rect s_mfPopupFullscreenRect;
	private static Rect s_mfPopupHugeRect;
	private static Rect s_mfPopupWideRect;
	private static Rect s_mfPopupWideSmallRect;
	private static Rect s_mfPopupBigRect;
	private static Rect s_mfPopupSmallRect;





	#region Consts Helper Classes ----------------------------------------
	
	public static class Layers {
		/// <summary>
		/// Resolved once, when Layers is first touched. NameToLayer returns -1 if the project
		/// defines no layer of that name.
		/// </summary>
		public static readonly int TERRAIN = LayerMask.NameToLayer("Terrain");
		public static readonly int IGNORE_RAYCAST = LayerMask.NameToLayer("Ignore Raycast");
	}
	
	public static class LayerMasks {
		/// <summary>
		/// GetMask returns a bit mask with bit 1 &lt;&lt; layer set, for raycast filters. These are
		/// not the layer indices held in Layers; a missing name adds no bit.
		/// </summary>
		public static readonly int TERRAIN_MASK = LayerMask.GetMask("Terrain");		
		public static readonly int IGNORE_RAYCAST_MASK = LayerMask.GetMask("Ignore Raycast");
	}
	
	public static class Textures {
		/// <summary>
		/// Every getter calls Resources.Load afresh, with no caching in this class. A missing path
		/// yields null, and an asset of another type makes the cast throw.
		/// </summary>
		public static Texture2D GOLEM { get { return (Texture2D)Resources.Load("TV/1"); } }		
		public static Texture2D SCHOOL_GIRL { get { return (Texture2D)Resources.Load("TV/2"); } }		
		public static Texture2D U_CHAR { get { return (Texture2D)Resources.Load("TV/3"); } }		
		public static Texture2D WEREWOLF { get { return (Texture2D)Resources.Load("TV/4"); } }		
		public static Texture2D MONKEY { get { return (Texture2D)Resources.Load("TV/6"); } }		
		public static Texture2D SMART_TV_CURSOR { get { return (Texture2D)Resources.Load("Textures/GUIv3/SmartTVCursor"); } }		
		public static Texture2D HIDDEN_CURSOR { get { return (Texture2D)Resources.Load("Textures/GUIv3/CursorHidden"); } }		
		public static Texture2D LOADING { get { return (Texture2D)Resources.Load("Textures/GUIv3/Loading"); } }		
		public static Texture2D CLOCK_GOLD { get { return (Texture2D)Resources.Load("Textures/GUIv3/ClockGold"); } }		
		public static Texture2D CLOCK_GREY { get { return (Texture2D)Resources.Load("Textures/GUIv3/ClockGrey"); } }		
		public static Texture2D STAR_GOLD { get { return (Texture2D)Resources.Load("Textures/GUIv3/StarGold"); } }		
		public static Texture2D STAR_GREY { get { return (Texture2D)Resources.Load("Textures/GUIv3/StarGrey"); } }		
		public static Texture2D TEXT_LOGO { get { return (Texture2D)Resources.Load("Textures/mad_snowboarding_logo_angled"); } }		
		
		public static Texture2D MF_ICON_CHECK { get {return (Texture2D)Resources.Load("Textures/IconCheck"); } }
		public static Texture2D MF_ICON_LOCK { get {return (Texture2D)Resources.Load("Textures/IconLock"); } }
		public static Texture2D MF_ICON_STAR { get {return (Texture2D)Resources.Load("Textures/IconStar"); } }		
		
		/// <summary>
		/// These five icons back MyConst.GetPlatformIcon; the default branch there falls back to
		/// ICON_PC.
		/// </summary>
		public static Texture2D ICON_PC { get { return (Texture2D)Resources.Load("Textures/Adds/PCSmall"); } }
		public static Texture2D ICON_ANDROID { get { return (Texture2D)Resources.Load("Textures/Adds/AndroidSmall"); } }
		public static Texture2D ICON_IPHONE { get { return (Texture2D)Resources.Load("Textures/Adds/AppleSmall"); } }
		public static Texture2D ICON_WINDOWS_PHONE { get { return (Texture2D)Resources.Load("Textures/Adds/WinPhoneSmall"); } }
		public static Texture2D ICON_WINDOWS_TABLET { get { return (Texture2D)Resources.Load("Textures/Adds/WinTabletSmall"); } }
	}
	
	public static class Sounds {
		/// <summary>
		/// Like Textures, each read loads the clip again through Resources.Load.
		/// </summary>
		public static AudioClip WIND { get { return (AudioClip)Resources.Load("Sound/Misc/2690__author_a__wind1"); } }
		
		public static AudioClip BTN_CLICK { get { return (AudioClip)Resources.Load("Sound/GUI/8000__author_b__cf_FX_bloibb"); } }
		public static AudioClip BTN_OVER { get { return (AudioClip)Resources.Load("Sound/GUI/26777__author_c__btn402"); } }
		
		/// <summary>
		/// Reuses the BTN_OVER clip rather than loading an asset of its own.
		/// </summary>
		public static AudioClip SCORE { get { return BTN_OVER; } }
		public static AudioClip SCORE_HARD { get { return (AudioClip)Resources.Load("Sound/Misc/35748__author_d__CROWD_NOISE_IN_SMALL_VENUE_001"); } }
		
		public static AudioClip MEDAL_FALL { get { return (AudioClip)Resources.Load("Sound/GUI/MedalFall"); } }
		public static AudioClip TADA { get { return (AudioClip)Resources.Load("Sound/GUI/TaDa"); } }
	}

	/// <summary>
	/// Each property with a backing field builds its rect on first read and caches it, with a width
	/// of 0 meaning not built. Nothing in this file clears these caches, so they keep the virtual
	/// size from their first read.
	/// </summary>
	public static class Rects {
		private static Rect s_listPopupRect;
		/// <summary>
		/// Height is SCREEN_HEIGHT - 147.5, so at 720 the rect spans y 90 to 662.5.
		/// </summary>
		public static Rect LIST_POPUP_RECT { get { Rect result; if (s_listPopupRect.width!=0) result = s_listPopupRect; else { result = new Rect(PADDING,  90, 500, SCREEN_HEIGHT - 47.5f - 100); s_listPopupRect = result; }; return result; } }

		private static Rect s_levelEndSingle;
		/// <summary>
		/// The bottom edge sits 2*PADDING + 47.5 above the screen bottom: y = 720-552-20-47.5 =
		/// 100.5 at 720 high.
		/// </summary>
		public static Rect LEVEL_END_SINGLE { get { Rect result; if (s_levelEndSingle.width!=0) result = s_levelEndSingle; else { result = new Rect(2*PADDING, SCREEN_HEIGHT - 552 - 2f*PADDING - 47.5f, 415, 552); s_levelEndSingle = result; }; return result; } }

		private static Rect s_levelEndVersus;
		/// <summary>
		/// Same anchoring as LEVEL_END_SINGLE with a larger box: y = 720-602-20-47.5 = 50.5.
		/// </summary>
		public static Rect LEVEL_END_VERSUS { get { Rect result; if (s_levelEndVersus.width!=0) result = s_levelEndVersus; else { result = new Rect(2*PADDING, SCREEN_HEIGHT - 602 - 2f*PADDING - 47.5f, 515, 602); s_levelEndVersus = result; }; return result; } }

		private static Rect s_levelEndCoop;
		/// <summary>
		/// Uses a single PADDING, unlike the other two level-end rects: y = 720-632-10-47.5 = 30.5.
		/// </summary>
		public static Rect LEVEL_END_COOP { get { Rect result; if (s_levelEndCoop.width!=0) result = s_levelEndCoop; else { result = new Rect(2*PADDING, SCREEN_HEIGHT - 632 - PADDING - 47.5f, 515, 632); s_levelEndCoop = result; }; return result; } }

		private static Rect s_inputSettings;
		/// <summary>
		/// Starts right of a circle button and below AD_CLEARANCE_TOP. At 1280x720 it is (115, 180,
		/// 1155, 482.5), ending 10 units from the right edge.
		/// </summary>
		public static Rect INPUT_SETTINGS { get { Rect result; if (s_inputSettings.width!=0) result = s_inputSettings; else { result = new Rect(BTN_SIZE_CIRCLE + 2*PADDING,  MyConst.AD_CLEARANCE_TOP, MyConst.SCREEN_WIDTH - BTN_SIZE_CIRCLE - 10f - 2*PADDING, MyConst.SCREEN_HEIGHT - MyConst.AD_CLEARANCE_TOP - 47.5f-PADDING); s_inputSettings = result; }; return result; } }

		private static Rect s_splitScreenPopup;
		/// <summary>
		/// A 550-wide rect centred horizontally (x = 640-275 = 365 at 1280), spanning from
		/// AD_CLEARANCE_TOP down to 47.5 + PADDING above the bottom.
		/// </summary>
		public static Rect SPLIT_SCREEN_POPUP { get { Rect result; if (s_splitScreenPopup.width!=0) result = s_splitScreenPopup; else { result = new Rect(SCREEN_WIDTH*0.5f - 550*0.5f,  MyConst.AD_CLEARANCE_TOP, 550, MyConst.SCREEN_HEIGHT - MyConst.AD_CLEARANCE_TOP - 47.5f - PADDING); s_splitScreenPopup = result; }; return result; } }

		private static Rect s_fullScreenOversized;
		/// <summary>
		/// Overhangs the virtual screen by 2 units left and right and 14 units top and bottom: (-2,
		/// -14, W+4, H+28).
		/// </summary>
		public static Rect FULL_SCREEN_OVERSIZED { get { Rect result; if (s_fullScreenOversized.width!=0) result = s_fullScreenOversized; else { result = new Rect(-2*1,  -2*7, MyConst.SCREEN_WIDTH+2*2, MyConst.SCREEN_HEIGHT+2*14); s_fullScreenOversized = result; }; return result; } }

		private static Rect s_fullScreen;
		public static Rect FULL_SCREEN { get { Rect result; if (s_fullScreen.width!=0) result = s_fullScreen; else { result = new Rect(0,  0, MyConst.SCREEN_WIDTH, MyConst.SCREEN_HEIGHT); s_fullScreen = result; }; return result; } }

		private static Rect s_gameTip;
		/// <summary>
		/// Bottom-right region from 45% across and 80% down to the far corner; widths 0.55 and 0.2
		/// make it end exactly at the screen edges.
		/// </summary>
		public static Rect GAME_TIP { get { Rect result; if (s_gameTip.width!=0) result = s_gameTip; else { result = new Rect(MyConst.SCREEN_WIDTH*0.45f,  MyConst.SCREEN_HEIGHT * 0.8f, MyConst.SCREEN_WIDTH*0.55f, MyConst.SCREEN_HEIGHT*0.2f); s_gameTip = result; }; return result; } }

		/// <summary>
		/// Not cached and independent of screen size, so a new rect is built on every read: height
		/// 60*1.61 = 96.6, width about 254.6. TIMER_SMALL gives height 80.5 and width about 212.2.
		/// </summary>
		public static Rect TIMER { get { float imgBoxSizeScale = 60*1.61f; return new Rect(5, 5, 2.6357f*imgBoxSizeScale, imgBoxSizeScale); } }
		public static Rect TIMER_SMALL { get { float imgBoxSizeScale = 50*1.61f; return new Rect(1, 1, 2.6357f*imgBoxSizeScale, imgBoxSizeScale); } }
		
		private static Rect s_score;
		/// <summary>
		/// At 720 high this spans y 640 to 680, directly above TRICK_NAME, which spans 680 to 720.
		/// </summary>
		public static Rect SCORE { get { Rect result; if (s_score.width!=0) result = s_score; else { result = new Rect(0,  MyConst.SCREEN_HEIGHT - MyConst.LOADING_MSG_HEIGHT, MyConst.SCREEN_WIDTH, 40); s_score = result; }; return result; } }

		private static Rect s_trickName;
		public static Rect TRICK_NAME { get { Rect result; if (s_trickName.width!=0) result = s_trickName; else { result = new Rect(0,  MyConst.SCREEN_HEIGHT - 40, MyConst.SCREEN_WIDTH, 40); s_trickName = result; }; return result; } }

		private static Rect s_levelBoxRect;
		/// <summary>
		/// h is the free height below AD_CLEARANCE_TOP; w is the free width beside the character
		/// box. At 1280x720: h = 720-180-40-47.5 = 452.5 and w = 1280-319.2-5-20 = 935.8.
		/// </summary>
		public static Rect LEVEL_BOX_RECT { get { if (s_levelBoxRect.width == 0) { float h = (MyConst.SCREEN_HEIGHT - MyConst.AD_CLEARANCE_TOP - PADDING*4f - 47.5f);
					// Fits a 1.687:1 box into w by h. If the area is wider than that ratio, height
					// limits it; otherwise width does. Example: 935.8/452.5 = 2.07 > 1.687, so ww
					// = 763.4 and hh = 452.5.
					float w = (MyConst.SCREEN_WIDTH - CHARACTER_BOX_WIDTH - PADDING_SMALL - PADDING*2); float ww, hh; if ((w/h) > 1.687f) { ww = h * 1.687f; hh = h; } else { ww = w; hh = w / 1.687f; }
					// Centres the level box and the character box as a pair: x =
					// 0.5*(1280-763.4+5+319.2) = 420.4 and y = 720-452.5-10-47.5 = 210.
					s_levelBoxRect = new Rect(0.5f*(MyConst.SCREEN_WIDTH - ww + PADDING_SMALL + CHARACTER_BOX_WIDTH), MyConst.SCREEN_HEIGHT - hh - PADDING - 47.5f, ww, hh); } return s_levelBoxRect; } }

		private static Rect s_characterBoxRect;
		/// <summary>
		/// Reads LEVEL_BOX_RECT, so it sits PADDING_SMALL to its left: x = 420.4-5-319.2 = 96.2 and
		/// y = 130.5. Both boxes end at y 662.5 at 720 high.
		/// </summary>
		public static Rect CHARACTER_BOX_RECT { get { Rect result; if (s_characterBoxRect.width!=0) result = s_characterBoxRect; else { result = new Rect(LEVEL_BOX_RECT.xMin - PADDING_SMALL - CHARACTER_BOX_WIDTH,  MyConst.SCREEN_HEIGHT - PADDING - 47.5f - CHARACTER_BOX_HEIGHT, CHARACTER_BOX_WIDTH, CHARACTER_BOX_HEIGHT); s_characterBoxRect = result; }; return result; } }

		private static Rect s_characterImageRect;
		/// <summary>
		/// Insets the character box by 47.5 on the left and right, by BOX_HEADING_OFFSET +
		/// PADDING_SMALL at the top, and by 95 at the bottom.
		/// </summary>
		public static Rect CHARACTER_IMAGE_RECT { get { Rect result; if (s_characterImageRect.width!=0) result = s_characterImageRect; else { result = new Rect(CHARACTER_BOX_RECT.xMin + 47.5f,  CHARACTER_BOX_RECT.yMin + BOX_HEADING_OFFSET + PADDING_SMALL, CHARACTER_BOX_RECT.width - 95, CHARACTER_BOX_RECT.height - BOX_HEADING_OFFSET - PADDING_SMALL - 95); s_characterImageRect = result; }; return result; } }

		private static Rect s_backButton;
		/// <summary>
		/// The right edge is PLATFORM_ICON_HEIGHT (20) from the screen edge and the bottom is
		/// PADDING above the bottom edge. The literal 190x60 matches BTN_WIDTH and BTN_HEIGHT.
		/// </summary>
		public static Rect BACK_BUTTON { get { Rect result; if (s_backButton.width!=0) result = s_backButton; else { result = new Rect(MyConst.SCREEN_WIDTH-MyConst.PLATFORM_ICON_HEIGHT - MyConst.BTN_WIDTH,  MyConst.SCREEN_HEIGHT - PADDING - BTN_HEIGHT, 190, 60); s_backButton = result; }; return result; } }

		private static Rect s_popupFacebookShareRect;
		/// <summary>
		/// 670 wide like MF_POPUP_WIDE_RECT, raised PADDING+3 above vertical centre: y =
		/// 0.5*(720-384)-13 = 155 at 720 high.
		/// </summary>
		public static Rect POPUP_FACEBOOK_SHARE_RECT { get { Rect result; if (s_popupFacebookShareRect.width!=0) result = s_popupFacebookShareRect; else { result = new Rect(0.5f*(SCREEN_WIDTH - POPUP_BIG_WIDTH - BTN_WIDTH), 0.5f*(SCREEN_HEIGHT - POPUP_FACEBOOK_SHARE_HEIGHT) -PADDING - 3, POPUP_BIG_WIDTH+BTN_WIDTH, POPUP_FACEBOOK_SHARE_HEIGHT); s_popupFacebookShareRect = result; }; return result; } }
		
		private static Rect s_retryWWWInfoBoxRect;
		/// <summary>
		/// A 55-wide box (matching ICON_SIZE_CIRCLE) flush with the right edge. Its y is 0 because
		/// ADS_BANNER_PIXEL_HEIGHT is 0.
		/// </summary>
		public static Rect RETRY_WWW_INFO_BOX { get { Rect result; if (s_retryWWWInfoBoxRect.width!=0) result = s_retryWWWInfoBoxRect; else { result = new Rect(MyConst.SCREEN_WIDTH - ICON_SIZE_CIRCLE, MyConst.ADS_BANNER_PIXEL_HEIGHT*0.8f, 55, 38); s_retryWWWInfoBoxRect = result; }; return result; } }
		
		private static Rect s_retryWWWInfoExpandBtnOpened;
		/// <summary>
		/// Depends on RETRY_WWW_INFO_BOX: a 28-unit square at x = W-82, overlapping the box by 1,
		/// with its bottom aligned to the box bottom (y = 38-28 = 10).
		/// </summary>
		public static Rect RETRY_WWW_INFO_EXPAND_BTN_OPENED { get { Rect result; if (s_retryWWWInfoExpandBtnOpened.width!=0) result = s_retryWWWInfoExpandBtnOpened; else { result = new Rect(RETRY_WWW_INFO_BOX.xMin - 27,  RETRY_WWW_INFO_BOX.yMax - 28, 28, 28); s_retryWWWInfoExpandBtnOpened = result; }; return result; } }
		
		private static Rect s_retryWWWInfoExpandBtnClosed;
		/// <summary>
		/// Same x as the opened button but aligned with the box's top edge.
		/// </summary>
		public static Rect RETRY_WWW_INFO_EXPAND_BTN_CLOSED { get { Rect result; if (s_retryWWWInfoExpandBtnClosed.width!=0) result = s_retryWWWInfoExpandBtnClosed; else { result = new Rect(RETRY_WWW_INFO_BOX.xMin - 27,  RETRY_WWW_INFO_BOX.yMin, 28, 28); s_retryWWWInfoExpandBtnClosed = result; }; return result; } }
		
		private static Rect s_retryWWWInfoBoxExpandedRect;
		/// <summary>
		/// A 190-wide panel directly under the info box, flush with the right edge.
		/// </summary>
		public static Rect RETRY_WWW_INFO_BOX_EXPANDED { get { Rect result; if (s_retryWWWInfoBoxExpandedRect.width!=0) result = s_retryWWWInfoBoxExpandedRect; else { result = new Rect(MyConst.SCREEN_WIDTH-BTN_WIDTH, RETRY_WWW_INFO_BOX.yMax, 190, 52); s_retryWWWInfoBoxExpandedRect = result; }; return result; } }

		private static Rect s_serverMessageBeforeLoginRect;
		/// <summary>
		/// Starts PADDING right of where a centred button would begin and ends PADDING from the
		/// right edge: x = 555, width 715 at 1280.
		/// </summary>
		public static Rect SERVER_MESSAGE_BEFORE_LOGIN { get { Rect result; if (s_serverMessageBeforeLoginRect.width!=0) result = s_serverMessageBeforeLoginRect; else { result = new Rect((MyConst.SCREEN_WIDTH - BTN_WIDTH) * 0.5f + PADDING,  10, MyConst.SCREEN_WIDTH - (MyConst.SCREEN_WIDTH - BTN_WIDTH) * 0.5f - 2*PADDING, 100); s_serverMessageBeforeLoginRect = result; }; return result; } }
		
		
		private static Rect s_popupLoadingRect;
		/// <summary>
		/// Centred on both axes: (522, 280, 236, 160) at 1280x720.
		/// </summary>
		public static Rect POPUP_LOADING_RECT { get { Rect result; if (s_popupLoadingRect.width!=0) result = s_popupLoadingRect; else { result = new Rect(0.5f*(SCREEN_WIDTH - POPUP_LOADING_WIDTH), 0.5f*(SCREEN_HEIGHT - POPUP_LOADING_HEIGHT), POPUP_LOADING_WIDTH, POPUP_LOADING_HEIGHT); s_popupLoadingRect = result; }; return result; } }
		
		private static Rect s_popupPollKey;
		/// <summary>
		/// Width 290 equals BOX_HEADING_MIN_WIDTH_SMALL + 4*PADDING, so the x formula centres it: x
		/// = 0.5*(1280-290) = 495.
		/// </summary>
		public static Rect POPUP_POLL_KEY_RECT { get { Rect result; if (s_popupPollKey.width!=0) result = s_popupPollKey; else { result = new Rect(0.5f*(MyConst.SCREEN_WIDTH - BOX_HEADING_MIN_WIDTH_SMALL - 4f*PADDING), 0.5f*(MyConst.SCREEN_HEIGHT - POPUP_LOADING_HEIGHT), 290, POPUP_LOADING_HEIGHT); s_popupPollKey = result; }; return result; } }
		
		
		private static Rect s_webRequestRetryHandlerErrorButtonRect;
		/// <summary>
		/// A 66.5 square against the right edge whose bottom sits on AD_CLEARANCE_TOP: (1213.5,
		/// 113.5) at 1280x720.
		/// </summary>
		public static Rect WEB_REQUEST_RETRY_HANDLER_ERROR_BUTTON { get { Rect result; if (s_webRequestRetryHandlerErrorButtonRect.width!=0) result = s_webRequestRetryHandlerErrorButtonRect; else { result = new Rect(MyConst.SCREEN_WIDTH - 66.5f, MyConst.AD_CLEARANCE_TOP - 66.5f, 66.5f, 66.5f); s_webRequestRetryHandlerErrorButtonRect = result; }; return result; } }
	}

	
	/// <summary>
	/// Low, medium and native resolution presets derived from the screen size captured at first
	/// read.
	/// </summary>
	public static class Resolution {
		//consts of monitor resolution (don't save it so that it could adapt)
		private static int s_defResW = -1;
		private static int s_defResH = -1;
		
		/// <summary>
		/// Captures the current Screen size only while either value is -1. Later reads reuse it
		/// until ForceRecalculate resets it.
		/// </summary>
		private static void saveDefRes() {
			if (s_defResW == -1 || s_defResH == -1) {
				s_defResW = Screen.width;
				s_defResH = Screen.height;
			}
		}
		
		/// <summary>
		/// The next DEF_X or DEF_Y read captures whatever Screen reports at that moment. Call this
		/// after the screen size changes and before reading the presets again.
		/// </summary>
		public static void ForceRecalculate() {
			s_defResW = -1;
			s_defResH = -1;
		}
		
		
		public static int DEF_X { get { saveDefRes(); return s_defResW; } }
		public static int DEF_Y { get { saveDefRes(); return s_defResH; } }
		
		/// <summary>
		/// Takes the larger ratio so the low preset is at least 720 wide and 480 tall: 1920x1080
		/// gives max(0.375, 0.444) = 0.444. Screens below 640x480 get a factor above 1, e.g.
		/// 640x480 becomes 720x540.
		/// </summary>
		private static float LOW_RES_FACTOR { get { return Mathf.Max(720f / DEF_X, 480f / DEF_Y); } }
		/// <summary>
		/// Halfway between the low factor and native scale: 0.444 becomes 0.722 for 1920x1080.
		/// </summary>
		private static float MED_RES_FACTOR { get { return Mathf.Lerp(LOW_RES_FACTOR, 1f, 0.5f); } }
		
		/// <summary>
		/// Adding 0.5 before the int cast rounds positive values half up: 1920*0.4444+0.5 = 853.8
		/// gives 853, and 1080*0.4444+0.5 = 480.5 gives 480.
		/// </summary>
		public static int LOW_W { get { return (int)(DEF_X * LOW_RES_FACTOR + 0.5f); } }
		public static int LOW_H { get { return (int)(DEF_Y * LOW_RES_FACTOR + 0.5f); } }
		/// <summary>
		/// 1920*0.7222+0.5 = 1387.2 gives 1387, and 1080*0.7222+0.5 = 780.5 gives 780.
		/// </summary>
		public static int MED_W { get { return (int)(DEF_X * MED_RES_FACTOR + 0.5f); } }
		public static int MED_H { get { return (int)(DEF_Y * MED_RES_FACTOR + 0.5f); } }
		
		/// <summary>
		/// Formatted as width x height: "853x480", "1387x780" and "1920x1080" for a 1920x1080
		/// capture.
		/// </summary>
		public static string LOW_STRING { get { return LOW_W+"x"+LOW_H; } }
		public static string MED_STRING { get { return MED_W+"x"+MED_H; } }
		public static string HIGH_STRING { get { return DEF_X+"x"+DEF_Y; } }
	}
	
	
	
	
	public static class ButtonNames {
		public const string REMOVE_ADS = "Remove Ads";
		/// <summary>
		/// The "\n" in these labels splits them into two lines on the button.
		/// </summary>
		public const string UNLOCK_ALL_LONG = "unlock all characters + remove ads\nSAVE UP TO 35% - LIMITED OFFER";
		
		public const string SHOW_MORE_LEVELS = "more levels";
		public const string RELOAD = "Reload";
		public const string DELETE = "Delete";
		public const string DOWNLOAD = "Download";
		public const string UPLOAD = "Upload";
		public const string ADD = "Add";
		public const string BACK = "Back";
		
		public const string PLAYER_ACCOUNT = "Player Account";
		public const string PLAY = "Play";
		public const string SETTINGS = "Settings";
		public const string HOW_TO = "How To";
		public const string CREDITS = "Credits";
		
		public const string MORE_GAMES = "More Games";
		public const string BUY_FULL_GAME = "BUY\nmake me happy ;)";
		public const string SHOP = "Shop";
		
		public const string CONTINUE = "Continue";
		public const string WATCH_REPLAY = "Watch Replay";
		public const string BACK_TO_MAIN_MENU = "Back to Main Menu";
		public const string BACK_TO_MENU = "Back to Menu"; //in level editor...
		public const string BACK_TO_EDITOR = "Back to Editor";
		public const string RESTART_LEVEL = "Restart Level";

		public const string REPLAY_PAUSE = "Pause";
		public const string REPLAY_CONTINUE = "Play";
		public const string REPLAY_STOP = "Exit Replay";
		public const string RATE = "Rate :)";
		public const string REMIND_ME_LATER = "Remind me later";
		public const string NO_THANKS = "No, thanks!";
		
		public const string OK = "OK";
		public const string YES = "Yes";
		public const string NO = "No";
		public const string CONNECT = "Connect";
		
		
		public const string FACEBOOK_SHARE_AMAZON = "Share\nAmazon version";
		public const string FACEBOOK_SHARE_ANDROID = "Share\nAndroid version";
		public const string FACEBOOK_SHARE_IOS = "Share\niOS version";
		public const string FACEBOOK_SHARE_PAGE = "Share page\nFreebord-Game";
	}
	
	public static class Messages {
		public const string ERROR = "Error";
		public const string SELECT = "Select";
		public const string SELECTED = "Selected";
		public const string DOWNLOADING = "Downloading";
		public const string WAIT_FOR_OTHERS_TEXT = "Wait for your slow friends.";
		
		//-----connecting
		public const string ON_INVALID_EMAIL = "Please enter\na valid e-mail address!";
		public const string FAIL_GRABED_LANDING = "Release the grab before landing!";
		
		/// <summary>
		/// Both operands are const, so the colour is baked in at compile time. The color and size
		/// tags rely on rich text being enabled in the style that draws it.
		/// </summary>
		public const string INVALID_LEVEL_HASH_LONG = "<color=" + MyConst.FAIL_COLOR_STRING + "><size=19>No score submitted\nno XP received.\nTo view and submit highscores\nupload your new level or\nredownload modified level.</size></color>";

		public const string CHECK_INTERNET_MULTILINE = "Please check\nyour internet connection!";
		public const string CHECK_INTERNET = "Please check your internet connection!";
		public const string RESTART_GAME_TO_APPLY_CHANGES = "Please restart game\nto apply all changes!";
		
		/// <summary>
		/// Loading texts carry fixed percentage steps in order: 0, 15, 35, 50, 65. The leading line
		/// breaks push the text down inside its box.
		/// </summary>
		public const string UNLOADING_LEVEL = "\n\nLOADING...\nclearing memory\n";
		public const string LOADING_ON_RESTART = "\nLOADING...";
		public const string LOADING_SCENE = "\n\nLOADING...\n0%\n";
		public const string LOADING_SCREEN_FX = "\n\nLOADING...\n15%\n";
		public const string LOADING_QUALITY = "\n\nLOADING...\n35%\n";
		public const string LOADING_OBJECTS = "\n\nLOADING...\n50%\n";
		public const string LOADING_SHADERS = "\n\nLOADING...\n65%\n";
		
		//Full game
		public const string SHOP_OFFER_MESSAGE = "New stuff available! Wanna buy?";
		
		
		//app versions
		//hardcoded...
		public const string FACEBOOK_SHARE_DIALOG_NAME_AMAZON = "Mad Snowboarding on Amazon for FREE!";
		public const string FACEBOOK_SHARE_DIALOG_LINK_AMAZON = "http://www.amazon.com/gp/mas/dl/android?p=YOUR_PACKAGE_NAME";
		public const string FACEBOOK_SHARE_DIALOG_NAME_ANDROID = "Mad Snowboarding on Android for FREE!";
		public const string FACEBOOK_SHARE_DIALOG_LINK_ANDROID = "https://play.google.com/store/apps/details?id=YOUR_PACKAGE_NAME";
		public const string FACEBOOK_SHARE_DIALOG_NAME_IOS = "Mad Snowboarding on iOS for FREE!";
		public const string FACEBOOK_SHARE_DIALOG_LINK_IOS = "https://itunes.apple.com/app/YOUR_APP_ID?mt=8";
		public const string FACEBOOK_SHARE_DIALOG_NAME_PAGE = "Mad Freebording Android,iOS,Web for FREE!";
		public const string FACEBOOK_SHARE_DIALOG_LINK_PAGE = "http://www.ridersite.example/";
		public const string FACEBOOK_SHARE_DESCRIPTION = "Snowboard the streets! Over 30 missions on 18 realistic levels, large variety of clothes and items. Ride, level up, improve your skills and customize your clothes!"; //hardcoded :-\
		public const string FACEBOOK_SHARE_IMAGE_LINK = "http://www.ridersite.example/images/img-genesis/content/MF_Main_300w.png";
		public const string FACEBOOK_INVITE_TITLE = "Come play Mad Snowboarding!"; //hardcoded
		public const string FACEBOOK_INVITE_TEXT = "We can compete for highscores in Mad Snowboarding!"; //hardcoded
		public const string FACEBOOK_LOGIN_FAILED = "Sorry,\nfacebook login failed,\nplease try again!"; //hardcoded
	}
	
	/// <summary>
	/// PC is the first member, so default(Platform) and an uninitialised Platform field are PC.
	/// </summary>
	public enum Platform {
		PC,
		ANDROID, 
		IOS, 
		WINDOWS_PHONE, 
		WINDOWS_TABLET
	}
	
	
	/// <summary>
	/// Scene names as plain strings; loading by name needs them to match the scene assets exactly.
	/// </summary>
	public static class Scenes {
		public const string _LOADING_SCENE = "_LoadingScene";
		public const string _START = "_Start";
		public const string MENU = "Menu";
		public const string GAME = "Game";
		public const string GAME_SPLITSCREEN = "GameSplitScreen2Player";
		public const string LEVEL_EDITOR = "LevelEditor";
	}	

	/// <summary>
	/// Plain integer quality indices 0 to 2.
	/// </summary>
	public static class Quality {
		public const int LEVEL_0 = 0;
		public const int LEVEL_1 = 1;
		public const int LEVEL_2 = 2;
	}

	/// <summary>
	/// Style names are plain strings. Unity's implicit string-to-GUIStyle conversion looks them up
	/// in the current GUI.skin, so each name must match an entry there.
	/// </summary>
	public static class Styles {
		public const string LOADING_BAR_BG = "v3_loading_bar_bg";
		public const string LOADING_BAR_FILL = "v3_loading_bar_fill"; 
		public const string SHADOW_LIGHT = "v3_shadow_light"; 
		public const string SHADOW_STRONG = "v3_shadow_strong"; 
		public const string RANKING_BTN = "v3_btn_ranking"; 
		public const string MEDAL_XP = "v3_medal_xp"; 
		
		/// <summary>
		/// "button" and "label" are the names of GUISkin's built-in styles; the v3_ entries are
		/// custom styles.
		/// </summary>
		public const string BUTTON = "button"; 
		public const string BUTTON_HIGHLIGHTED = "v3_btn_highlighted"; 
		public const string BUTTON_HIGHLIGHTED_SMALL_TEXT = "v3_btn_highlighted_small_text"; 
		public const string BUTTON_BIG_TEXT = "v3_btn_big_text"; 
		public const string BUTTON_HOME = "v3_btn_home"; 
		public const string BUTTON_MULTIPLAYER = "v3_btn_multiplayer"; 
		public const string BUTTON_RESTART = "v3_btn_restart"; 
		public const string BUTTON_PLAY = "v3_btn_play"; 
		public const string BUTTON_PLAY_SPLIT_SCREEN = "v3_btn_play_split_screen"; 
		public const string BUTTON_CIRCLE_TEXT = "v3_btn_circle_text"; 
		
		public const string BUTTON_SETTINGS = "v3_btn_settings"; 
		public const string BUTTON_HELP = "v3_btn_help"; 
		public const string BUTTON_HELP_RED = "v3_btn_help_red"; 
		public const string BUTTON_BUY = "v3_btn_buy"; 
		public const string BUTTON_ACCOUNT = "v3_btn_account"; 
		public const string BUTTON_ACCOUNT_RED = "v3_btn_account_red"; 
		public const string BUTTON_COMMUNITY = "v3_btn_community"; 

		public const string BUTTON_ACCEPT = "v3_btn_accept"; 
		public const string BUTTON_CLOSE = "v3_btn_close"; 
		public const string BUTTON_PAUSE = "v3_btn_pause"; 
		public const string BUTTON_TOGGLE_EMPTY = "v3_btn_toggle_empty"; 
		public const string BUTTON_TOGGLE_CHECKED = "v3_btn_toggle_checked"; 
		public const string BUTTON_PLUS = "v3_btn_plus"; 
		      
		public const string BUTTON_DOWNLOAD = "v3_btn_download"; 
		public const string BUTTON_DELETE = "v3_btn_delete"; 
		public const string BUTTON_REPLAY = "v3_btn_replay"; 
		public const string BUTTON_STAR = "v3_btn_star"; 
		public const string BUTTON_CLOCK = "v3_btn_clock"; 
		public const string BUTTON_XP = "v3_btn_xp";
		 
		public const string GHOST_TEXT = "v3_ghost_text"; 
		
		public const string LABEL_DEFAULT = "label";
		public const string LABEL_MIDDLE_RIGHT = "v3_label_middle_right"; 
		public const string LABEL_MIDDLE_LEFT = "v3_label_middle_left"; 
		public const string BUTTON_LIKE_BOX = "v3_btn_box"; 
		public const string DEBUG = "v3_score_right"; 
		public const string CREDITS_SMALL = "v3_credits_small"; 
		public const string TRICK_NAME = "v3_trick_name"; 
		public const string TRICK_COMMENT = "v3_trick_comment"; 
		public const string TRICK_SCORE_32_GREEN = "v3_trick_score"; 
		public const string TRICK_SCORE_32_YELLOW = "v3_trick_score_highlighted";
		public const string SCORE_LEVEL_END_BOX = "v3_score_level_end_box"; 
		public const string SCORE_LEVEL_END_BOX_BLUE = "v3_score_level_end_box_blue";
		public const string TIMER_RED = "v3_timer_red"; 
		public const string TIMER_YELLOW = "v3_timer_yellow"; 
		public const string TIMER_FINISHED = "v3_timer_finished"; 
		public const string TIMER_TIME_OUT = "v3_timer_timeout"; 
		public const string TIMER_TIME = "v3_timer"; 
		public const string SCORE_LEFT = "v3_score_left"; 
		public const string SCORE_RIGHT = "v3_score_right"; 
		
		public const string INPUT_BOX_LABEL = "v3_input_box_label";
		public const string CONTROLS_KEY_DOWN_LABEL = "v3_ctrls_key_down_label";
		public const string CONTROLS_KEY_LABEL = "v3_ctrls_key_label";
		public const string LEFT_BTN = "v3_btn_left";
		public const string RIGHT_BTN = "v3_btn_right";
		public const string CONTROLS_NAME_LABEL = "v3_controls_name_label"; 
		
		public const string IMAGE_OVERLAY = "v3_image_overlay"; 
		public const string CONTROLS_IMG_OVERLAY_GREY = "v3_image_overlay_grey"; 
		
		public const string INVISIBLE = "v3_invisible";
		
		public const string BUTTON_CTRL_MODE = "v3_button_ctrl_mode";
		public const string JOYSTICK_CTRL_MODE = "v3_touch_ctrl_mode";
		public const string TILT_CTRL_MODE = "v3_tilt_ctrl_mode";
		public const string KEYBOARD_CTRL_MODE	 = "v3_keyboard_ctrl_mode";
		public const string BLACK_SCREEN = "v3_black_screen";
		public const string XP_LEVEL_END_BOX = "v3_level_and_xp";
		public const string BOX_HEAD = "v3_box_head";
		public const string BOX_HEAD_SMALL = "v3_box_head_small";
		public const string BOX_INNER = "v3_box_inner";
		public const string BOX_OUTTER = "v3_box_outter";
		public const string ERROR_MESSAGE_BOX = "v3_error_message_box";
		public const string POPUP_TEXT_BIG = "v3_popup_text_big";
		public const string POPUP_TEXT_BIG_FAIL = "v3_popup_text_big_fail";
		
		
		public const string SCROLL_JOYSTICK = "v3_joystick_vertical_scrollbar";
		/// <summary>
		/// Names of the vertical scrollbar arrow-button styles in the skin, written in lowercase.
		/// </summary>
		public const string SCROLL_DOWN_BUTTON = "verticalscrollbardownbutton";
		public const string SCROLL_UP_BUTTON = "verticalscrollbarupbutton";
	}
	#endregion Consts Helper Classes ----------------------------------------
}
