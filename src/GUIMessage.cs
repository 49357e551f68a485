/*
 * Shows a timed popup and queues it behind any message still on screen, using the static
 * mTimeLastMessage. Start launches Show, which turns mTime from a duration into an absolute
 * real-time expiry, waits while an earlier message is visible, and only then creates the box.
 * OnGUI draws nothing until the box exists, and Update destroys the object once the expiry passes.
 */
using UnityEngine;
using System.Collections;

public class GUIMessage : GUIBase {
    #region members
	private GUIMyBox mMessageBox;
	public GUIMyElementBase mFurtherGUI;
	public string mStyle;
	#endregion

	#region TimeDelay
	/// <summary>
	/// Real-time expiry of the most recently queued message, shared by all instances.
	/// </summary>
	static private float mTimeLastMessage = 0;

	public string mText = string.Empty;
	/// <summary>
	/// A duration in seconds until Show runs, then the absolute time at which this message
	/// disappears.
	/// </summary>
	public float mTime = 3f;
	#endregion


    #region overrides
    protected override void BeforeSceneLoad() {
        mMessageBox = null;
        mStyle = null;
        mFurtherGUI = null;
    }

	/// <summary>
	/// Empty, and does not call base.Awake.
	/// </summary>
	protected override void Awake() {
	}
	
	protected override void Start() {
		StartCoroutine(Show());
	}
	
	protected IEnumerator Show() {
		if(mTimeLastMessage > Time.realtimeSinceStartup) {
			// If the last message ends at 10, the time is now 8 and mTime is 3, this waits 2
			// seconds and the message expires at 13.
			float waitTime = mTimeLastMessage - Time.realtimeSinceStartup;
			mTime += Time.realtimeSinceStartup + waitTime;
			mTimeLastMessage = mTime;
			
			yield return new WaitForSeconds(waitTime);
		}
		else {
			mTime += Time.realtimeSinceStartup;
			mTimeLastMessage = mTime;
		}
		
		if(mStyle == null)
			mMessageBox = new GUIMyBox( MyConst.MF_POPUP_SMALL_RECT, mText );
		else
			mMessageBox = new GUIMyBox( MyConst.MF_POPUP_SMALL_RECT, mText, mStyle );
	}
	
	protected override void Update() {
		if( mTime <= Time.realtimeSinceStartup )	
	        Destroy(gameObject);
	}
	
	protected override void OnGUI() {
		
		if(mMessageBox != null) {
			base.OnGUI();
			GUI.depth = -999;
			mMessageBox.Draw(this);
			
			if(mFurtherGUI != null)
				mFurtherGUI.Draw(this);
		}
	}
	#endregion 
}
