/*
 * Plays a looping flip-book of control images inside a headed box, where each frame has an image,
 * a caption, a row of descriptions and a duration. The nested DescrRenderer lays out one frame's
 * row of key labels and icons below the image. The constructor builds one renderer per frame and
 * grows the box to fit the lowest row. DrawActive advances the frame on real time during Repaint,
 * then draws the image, overlay, caption and the current frame's row.
 */
using UnityEngine;

public class GUIMyControlsAnim : GUIMyElement {
	
	private GUIMyBoxWithHeading mBGBox;
	
	private bool mBlackScreen;
	private Rect mImgRect;
	private Rect mOverlayRect;
	private string[] mImgText;
	private Texture2D[] mImgTex;
	
	public Matrix4x4 mGUIMatrix = Matrix4x4.identity;
	
	private DescrRenderer[] mDescRenderer;
	
	private float[] mDurations;
	
	#region DescrRenderer
	
	private class DescrRenderer {
		
		private Rect[] mDescRect;
		private Texture2D[] mDescTex;
		private string[] mDescText;
		private string mDescTextStyle;
		
		private float mYMax = 0.0f;
		
		public DescrRenderer(Rect imgRect, string pDesc) {
			
			string[] descrs = pDesc.Split('|');
			mDescTex = new Texture2D[descrs.Length];
			mDescRect = new Rect[descrs.Length];
			mDescText = new string[descrs.Length];
			
			for(int i = 0; i < descrs.Length; i++) {
				if(descrs[i].Contains("Key")) {
					
					mDescTex[i] = null;
					// Key and Down are stripped, then Jump, Slide and Grab are mapped to the key
					// names shown. A single style field serves every label, so the last key entry
					// decides between the pressed and normal styles.
					mDescText[i] = descrs[i].Replace("Key", string.Empty).Replace("Down", string.Empty);
						
					switch (mDescText[i]) {
					case "Jump":
						mDescText[i] = "Space";
						break;
					case "Slide":
						mDescText[i] = "Ctrl";
						break;
					case "Grab":
						mDescText[i] = "V";
						break;
					}
					
					mDescTextStyle = descrs[i].Contains("Down") ? "v3_ctrls_key_down_label" : "v3_ctrls_key_label";

					Vector2 size = MyConst.FBGUISkin.GetStyle("v3_ctrls_key_label").CalcSize(new GUIContent(mDescText[i]));
					
					mDescRect[i] = new Rect(imgRect.center.x - 0.5f * size.x, imgRect.yMax + 5.0f, size.x + 6, size.y + 2);
					
					
				} else {
					
					mDescText[i] = null;
					mDescTex[i] = (Texture2D) Resources.Load("Textures/Controls/" + descrs[i]);
						
					float tRectYmin = imgRect.yMax + 5.0f;
					
					float texWidth = mDescTex[i].width;
					float texHeight = mDescTex[i].height;
					
					// An icon is shrunk, keeping its aspect ratio, so its bottom stays 57.5 px
					// above the screen bottom. For example, a top of 500, height of 200 and screen
					// height of 720 give a height of 162.5 and a width scaled by 0.8125.
					if (tRectYmin + texHeight + 23.0f*2.5f > MyConst.SCREEN_HEIGHT)
					{
						float heightCorrection = (MyConst.SCREEN_HEIGHT - tRectYmin - 23.0f*2.5f);
						texWidth *= (heightCorrection / texHeight);
						texHeight = heightCorrection;
					}

					mDescRect[i] = new Rect(imgRect.center.x - 0.5f * texWidth, tRectYmin, texWidth, texHeight);
					
				}
			
				mYMax = Mathf.Max(mYMax, mDescRect[i].yMax);
				
			}
			
			ArrangeRects();
			
		}
		
		public float yMax {
			get {
				return mYMax;	
			}
		}
		
		private void ArrangeRects() {
			
			
			if(mDescRect.Length > 1) {
				for(int i = 0; i < mDescRect.Length; i++) {
					
					// Rects that do not reach the lowest bottom move down to end 2 px above it.
					if(mDescRect[i].yMax != mYMax) {
						// alignment
						mDescRect[i].y += mYMax - mDescRect[i].yMax - 2.0f;
					} 
					
				}
			}
			
			// need to average by width
			if(mDescRect.Length == 2) {
				
				// Both rects start centered on the same x. They move apart by half their total
				// width plus 5, split in proportion to the other rect's width, which leaves a 5 px
				// gap. For widths 60 and 40, the first moves 22 px left and the second 33 px
				// right.
				float totWidth = mDescRect[0].width + mDescRect[1].width;
				float avgDist = 0.5f * totWidth + 5.0f;
				
				mDescRect[0].x -= avgDist * mDescRect[1].width / totWidth;
				mDescRect[1].x += avgDist * mDescRect[0].width / totWidth;
				
				
			}
			
		}
		
		public void Draw() {
			
			for(int i = 0; i < mDescRect.Length; i++) {
				
				if(mDescTex[i] != null) {
					GUI.DrawTexture(mDescRect[i], mDescTex[i]);
				} else {
					GUI.Box(mDescRect[i], mDescText[i], mDescTextStyle);	
				}
			}
			
		}
		
		
	}
	
	#endregion
	
	private int mCurrFrame;
	private float mTimer;
	
	private float mLastRealtimeSinceStartup;
	
	public GUIMyControlsAnim (string[] pImgTexts, string[] pImgNames, string[] pDesc, float[] pDurations) : base(new Rect(), string.Empty, true) {
		
		mDurations = pDurations;
		
		// The overlay starts as a 400x400 square centered horizontally. The box is that square
		// plus 10 px per side and 39 px on top. The overlay then loses 60 px on top and 30 px per
		// side, and the image is inset 8 px from every edge of the overlay.
		mOverlayRect = new Rect(0.5f * (MyConst.SCREEN_WIDTH - 400), 79.0f, 400, 400);
		
		this.rect = new Rect(mOverlayRect);
		this.rect.xMin -= 10;
		this.rect.xMax += 10;
		this.rect.yMin -= 39;

		mOverlayRect.yMin += 60;
		mOverlayRect.xMin += 30;
		mOverlayRect.xMax -= 30;
		
		mImgRect = new Rect(mOverlayRect);
		mImgRect.xMin += 8;
		mImgRect.yMin += 8;
		mImgRect.width -= 8;
		mImgRect.height -= 8;
		
		mImgText = pImgTexts;
		mImgTex = new Texture2D[pImgNames.Length];
		mDescRenderer = new DescrRenderer[pImgNames.Length];

		// pImgTexts, pDesc and pDurations are indexed by frame, so each must be at least as long
		// as pImgNames.
		for(int i = 0; i < pImgNames.Length; i++) {
			
			mImgTex[i] = (Texture2D) Resources.Load("Textures/Controls/" + pImgNames[i]);	
			mDescRenderer[i] = new DescrRenderer(mOverlayRect, pDesc[i]);
			
			this.rect.yMax = Mathf.Max(this.rect.yMax, mDescRenderer[i].yMax + 5.0f);
			
		}
		this.rect.yMax += 5.0f;
		
		mLastRealtimeSinceStartup = Time.realtimeSinceStartup;

		mBGBox = new GUIMyBoxWithHeading(this.rect, "Controls", GUIMyBoxWithHeading.Size.BIG);
		
	}
	
	public void SetBlackScreen(bool pIsBlackScreen) {
		mBlackScreen = pIsBlackScreen;
	}
	
	public override void DrawActive(GUIMyISoundHandler pSound) {
		
		// Timing and drawing run only on Repaint, so elapsed time is counted once per frame rather
		// than once per GUI event.
		if(Event.current.type == EventType.Repaint) {
			
			bool tEnabled = GUI.enabled;
			Color tColor = GUI.color;
			GUI.enabled = true;
			
			if(mBlackScreen) {
				GUI.color = new Color(1.0f, 1.0f, 1.0f, 0.825f);
				GUI.Box(MyConst.Rects.FULL_SCREEN_OVERSIZED, string.Empty, "v3_black_screen");
			}

			GUI.color = Color.white;
			
			Matrix4x4 oldGUIMatrix = GUI.matrix;
			
			if(mGUIMatrix != Matrix4x4.identity) {
				GUI.matrix *= mGUIMatrix;
			}
			
			mBGBox.rect = this.rect;
			mBGBox.Draw(pSound);
			
				// reset hack
			if(mLastRealtimeSinceStartup < (Time.realtimeSinceStartup - 1.5f)) {
				mTimer = 0.0f;
				mCurrFrame = 0;
				
				mLastRealtimeSinceStartup = Time.realtimeSinceStartup + 0.5f;
			} else if(mLastRealtimeSinceStartup < (Time.realtimeSinceStartup)) {
				mTimer += (Time.realtimeSinceStartup - mLastRealtimeSinceStartup);
				mLastRealtimeSinceStartup = Time.realtimeSinceStartup;
			}
			
			// The timer resets to zero instead of carrying over the excess, and the index wraps to
			// 0 after the last frame.
			if(mTimer > mDurations[mCurrFrame]) {
				mTimer = 0.0f;
				
				mCurrFrame++;
				if(mCurrFrame >= mImgTex.Length) {
					mCurrFrame = 0;
				}

			}
			
			GUI.DrawTexture(mImgRect, mImgTex[mCurrFrame]);
			GUI.Box(mOverlayRect, string.Empty, "v3_image_overlay");
			GUI.Label(mOverlayRect, mImgText[mCurrFrame], "v3_controls_name_label");

			mDescRenderer[mCurrFrame].Draw();
			
			if(mGUIMatrix != Matrix4x4.identity) {
				GUI.matrix = oldGUIMatrix;
			}

			GUI.color = tColor;
			GUI.enabled = tEnabled;
			
		}
	}
}
