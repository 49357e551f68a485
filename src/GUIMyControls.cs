/*
 * Shows a paged controls help panel: three GUIMyControlsAnim pages (movement, air tricks, grabs)
 * with arrow buttons that step the page index. The constructor makes all pages share one frame
 * that encloses every page's rect, and places the arrows on that frame's side edges. DrawActive
 * draws the current page under an optional extra GUI matrix, then enables and tints the arrows
 * based on the index.
 */
using UnityEngine;

public class GUIMyControls : GUIMyElement {

	public GUIMyControlsAnim[] mAnimArray;
	
	private int mCurrAnim;
	
	private GUIMyButton mBtnLeft;
	private GUIMyButton mBtnRight;
	
	/// <summary>
	/// Each get builds a new animation. The four arrays hold, per frame, the caption, image name,
	/// description code and seconds shown, and they must line up by index. Here each of the four
	/// frames shows for 0.85 s.
	/// </summary>
	public static GUIMyControlsAnim MOVEMENT_ANIM {
		
		get {
			
			return new GUIMyControlsAnim(new string[]{ 
				"go left",
				"go right",
				"speed up",
				"slow down"
			},
			new string[]{
				"MoveLeft",
				"MoveRight",
				"MoveForward",
				"MoveStop"
			},
			new string[]{
				"ArrowPadLeft",
				"ArrowPadRight",
				"ArrowPadUp",
				"ArrowPadDown"				
			}, new float[]{0.85f, 0.85f, 0.85f, 0.85f});	
			
		}
		
	}
	
	public static GUIMyControlsAnim AIR_TRICK_ANIM {
		
		get {		
			
			// Codes containing Key render as a key label, with Down picking the pressed style;
			// other codes load a texture of that name.
			string[] tDesc = new string[]{
				
				"KeyJump",
				"KeyDownJump",
				"ArrowPad",
				"ArrowPadLeft",
				"ArrowPadLeft",
				"ArrowPadLeft",
				"ArrowPadLeft",
				"ArrowPadLeft",
				"ArrowPadLeft",
				"ArrowPadLeft",
				"ArrowPadLeft",
				"ArrowPad",
				"ArrowPad"
			};
			
			return new GUIMyControlsAnim(new string[]{ 
				"press space key",
				"press space key",
				"hold down A (or W,S,D)",
				"hold down A (or W,S,D)",
				"hold down A (or W,S,D)",
				"hold down A (or W,S,D)",
				"hold down A (or W,S,D)",
				"hold down A (or W,S,D)",
				"hold down A (or W,S,D)",
				"hold down A (or W,S,D)",
				"hold down A (or W,S,D)",
				"hold down A (or W,S,D)",
				"hold down A (or W,S,D)"
			},
			new string[]{
				"Jump1",
				"Jump2",
				"Jump3",
				"AirSpin1",
				"AirSpin2",
				"AirSpin3",
				"AirSpin4",
				"AirSpin5",
				"AirSpin6",
				"AirSpin7",
				"AirSpin8",
				"AirSpin9",
				"Jump4"
			},
			tDesc, new float[]{0.5f, 0.5f, 0.5f, 0.15f, 0.15f, 0.15f, 0.15f, 0.15f, 0.15f, 0.15f, 0.15f, 0.15f, 0.25f});	
			
		}
		
	}
	

	
	public static GUIMyControlsAnim GRAB_ANIM {
		
		get {
			
			string[] tDesc = new string[]{
				
				"KeyGrab",
				"KeyDownGrab",
				"KeyDownGrab",
				"KeyDownGrab",
				"KeyGrab"
			};
			
			return new GUIMyControlsAnim(new string[]{ 					
				"grab while in air",
				"grabs increase score",
				"grabs increase score",
				"release before landing",
				"release before landing"
			},
			new string[]{
				"Grab1",
				"Grab2",
				"Grab3",
				"Grab4",
				"Grab5"
			},
			tDesc, new float[]{1.7f, 0.85f, 0.85f, 0.85f, 0.85f});	
			
		}
		
	}
	
	public Matrix4x4 mGUIMatrix = Matrix4x4.identity;
	
	public GUIMyControls() : base(new Rect(), string.Empty, true) {
		
		mAnimArray = new GUIMyControlsAnim[3];
		mAnimArray[0] = GUIMyControls.MOVEMENT_ANIM;
		mAnimArray[1] = GUIMyControls.AIR_TRICK_ANIM;
		mAnimArray[2] = GUIMyControls.GRAB_ANIM;
		
		// The union starts from a zero-size rect at screen center, so the result always contains
		// that point. It then grows to enclose every page, and each page is given that same rect.
		this.rect = new Rect(MyConst.SCREEN_WIDTH * 0.5f, MyConst.SCREEN_HEIGHT * 0.5f, 0.0f, 0.0f);
		
		for(int i = 0; i < mAnimArray.Length; i++) {
			
			this.rect.xMin = Mathf.Min(this.rect.xMin, mAnimArray[i].rect.xMin);
			this.rect.yMin = Mathf.Min(this.rect.yMin, mAnimArray[i].rect.yMin);
			this.rect.xMax = Mathf.Max(this.rect.xMax, mAnimArray[i].rect.xMax);
			this.rect.yMax = Mathf.Max(this.rect.yMax, mAnimArray[i].rect.yMax);

		}
		
		for(int i = 0; i < mAnimArray.Length; i++) {
			
			mAnimArray[i].rect.xMin = this.rect.xMin;
			mAnimArray[i].rect.yMin = this.rect.yMin;
			mAnimArray[i].rect.xMax = this.rect.xMax;
			mAnimArray[i].rect.yMax = this.rect.yMax;

		}
		
		// The 95x95 arrows are centered on the frame's right and left edges (47.5 is half their
		// width), with their tops 152.5 px above the frame bottom.
		Rect tBtnRect = new Rect(this.rect.xMax - 47.5f, this.rect.yMax - 142.5f - 10, 95, 95);
		mBtnRight = new GUIMyButton(tBtnRect, string.Empty, () => { mCurrAnim++; }, true, "v3_btn_right");
		
		Rect tBtnRectLeft = new Rect(tBtnRect);
		tBtnRectLeft.x = this.rect.xMin - 47.5f;
		
		mBtnLeft = new GUIMyButton(tBtnRectLeft, string.Empty, () => { mCurrAnim--; }, true, "v3_btn_left");
		
	}
	
	public override void DrawActive(GUIMyISoundHandler pSound) {
		
		Matrix4x4 oldGUIMatrix = GUI.matrix;
		
		// The extra matrix is multiplied onto the current one, and the original is restored
		// afterwards, only when it is not identity.
		if(mGUIMatrix != Matrix4x4.identity) {
			GUI.matrix *= mGUIMatrix;
		}
		
		Color tColor = GUI.color;
		mAnimArray[mCurrAnim].Draw(pSound);
		
		// Each arrow is active only if a page exists in its direction, and an inactive arrow is
		// drawn in DISABLED_COLOR. The left branch restores the saved color, so the right arrow's
		// tint does not carry over.
		mBtnRight.isActive = mCurrAnim < (mAnimArray.Length - 1);
		if(!mBtnRight.isActive) {
			GUI.color = MyConst.DISABLED_COLOR;	
		}
		mBtnRight.Draw(pSound);
		
		mBtnLeft.isActive = mCurrAnim > 0;
		if(!mBtnLeft.isActive) {
			GUI.color = MyConst.DISABLED_COLOR;	
		} else {
			GUI.color = tColor;	
		}
		mBtnLeft.Draw(pSound);
		
		GUI.color = tColor;
		
		if(mGUIMatrix != Matrix4x4.identity) {
			GUI.matrix = oldGUIMatrix;
		}
		
	}
	
}
