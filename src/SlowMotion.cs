/*
 * Slows Time.timeScale to factor for duration seconds and draws a tinted full-screen mask, then
 * restores the scale to 1 and removes itself. Time is measured with realtimeSinceStartup, so the
 * slowdown does not stretch its own duration. During the last 25% the fade falls from 1 to 0,
 * which eases the time scale back and pushes the mask outward past the screen edges.
 */
using UnityEngine;

public class SlowMotion : MonoBehaviour
{
	public const string MASK_PREFAB_PATH = "Textures/ScreenMaskSlomotion";
	private const float SCREEN_MASK_FADE_DIST = 64f;

	public float factor = 0.45f;
	public float duration = 2.0f;
	public Color  m_screenMaskTintColor= new Color(1,0,0);	//we will update this Color from the script

	private float m_currentFade = 0;
	private float m_fadeFactor = 0.25f; // fade out only in the last 25% of the time
	private float m_startTime = 0;
	private float m_lastTime = 0;
	private float m_timePassed=0;
	private Texture2D m_screenMask = null;

	public void SetScreenMaskTintColor (Color pScreenMaskTintColor)
	{ m_screenMaskTintColor = pScreenMaskTintColor;
	}

	private void Awake() {
		useGUILayout = false; // disable GUI layout calls
		m_screenMask = (Texture2D)Resources.Load(MASK_PREFAB_PATH);
	}

	private void Start() {
		m_startTime = Time.realtimeSinceStartup;
		m_lastTime = m_startTime;
		m_timePassed = 0;
	}

	private void Update()
	{
		float dTime = Time.realtimeSinceStartup - m_lastTime;
		m_lastTime = Time.realtimeSinceStartup;
		m_timePassed += dTime;
		if(m_timePassed > duration) {
			Time.timeScale = 1;
			Object.Destroy(this);
		}else
		{
			// calc fade
			if(m_timePassed > duration * (1-m_fadeFactor)) {
				// With duration 2, fading starts at 1.5s. At 1.75s the fade is 0.25/0.5 = 0.5.
				m_currentFade = (duration - m_timePassed) / (duration*m_fadeFactor);
			}else {
				m_currentFade = 1;
			}

			Time.timeScale = GetCurrentTimeScale();
		}
	}

	private void OnGUI() {
		GUI.color =  m_screenMaskTintColor;
		// At fade 0 the rect grows by 64 pixels past every edge, sliding the mask's border off
		// screen.
		float offset = ((1-m_currentFade)*SCREEN_MASK_FADE_DIST);
		GUI.DrawTexture(new Rect(-offset,-offset,Screen.width + 2*offset,Screen.height + 2*offset), m_screenMask);
	}

	private void OnDisable() {
		// Ensures time is not left slowed if the component is disabled or destroyed early.
		Time.timeScale = 1;
	}

	private float GetCurrentTimeScale () {
		// Blends linearly: fade 1 gives factor 0.45, and fade 0.5 gives 0.725.
		return factor * m_currentFade + (1-m_currentFade);
	}
}
