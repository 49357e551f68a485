using UnityEngine;

// Text in 3D Space: Just a label anchored to center of an item with a curtain distance. 
// If the Text is further away it will be faded out
public class GUIMy3DText : GUIMyElementBase {
    #region fields

	#region const
    public const float FADEOUT_START_DIST = 50f;
    public const float FADEOUT_DIST = 100f;
    public const float FADEOUT_END_DIST = 150f;
	#endregion
	
	#region vars
	private Camera mCam;
	private Rect mRect;
	private string mText;
	private string mStyle;
	private Transform mTarget;
	#endregion
	
	#endregion
	
	#region methods
	// constructor
	public GUIMy3DText(Camera pCamera, string pText, string pStyle, Transform pTarget) {
		mCam = pCamera;
		mText = pText;
		mStyle = pStyle;
		mTarget = pTarget;
		
		mRect = new Rect( 0f, 0f, 1f, 1f );
	}
	
	// draw label
	public override void Draw(GUIMyISoundHandler pSound) {
		if(GUI.enabled && mTarget != null && mCam != null) {
			Vector3 pos = mCam.WorldToScreenPoint(mTarget.position); // pos.x & pos.y: pixels; pos.z: distance

			if(pos.z > 0f && pos.z < FADEOUT_END_DIST) {
				mRect.x = pos.x / Screen.width * MyConst.SCREEN_WIDTH;
				mRect.y = (Screen.height - pos.y) / Screen.height * MyConst.SCREEN_HEIGHT + 10f;
				
				if (pos.z > FADEOUT_START_DIST)
				{
					Color temp = GUI.color;
                    GUI.color *= 1f - Mathf.Clamp01((pos.z - FADEOUT_START_DIST) / FADEOUT_DIST);
					GUI.Label(mRect, mText, mStyle);
					GUI.color = temp;
				}
				else
				{
					GUI.Label(mRect, mText, mStyle);
				}
			}
		}
	}
	
	#endregion
}
