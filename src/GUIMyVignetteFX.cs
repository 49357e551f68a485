/*
 * Draws a full-screen vignette texture whose alpha follows an intensity that eases toward a value
 * rising with camera speed. The constructor registers it so CameraSpeedHandlers can feed it.
 */
using UnityEngine;

public class GUIMyVignetteFX : GUIMyElementBase, CameraSpeedHandlers.IHandler {
	
	public const float DEFAULT_INTENSITY = 0.5f;
	
	
	private float m_intensity;
	private MonoBehaviour m_parent;//could be null, needed for SpeedHandler..
	
	private Rect m_rect;
	private Texture2D m_texture;
	
	private Matrix4x4 m_GUImatrix;
	
	private float m_vignetteVFactor;
	
	private Color m_guiColor = Color.white;
	
	public GUIMyVignetteFX(MonoBehaviour p_parent) {
		
		m_parent = p_parent;
		 
		m_rect = new Rect(0.0f, 0.0f, Screen.width, Screen.height);
		m_texture = (Texture2D)Resources.Load("Textures/GUIv3/Vignette");
		
		m_GUImatrix = Matrix4x4.identity;
		
		Intensity = DEFAULT_INTENSITY;	
		
		m_vignetteVFactor = (0.5f*0.025f);
		
			// and register the handler
		CameraSpeedHandlers.Instance.AddHandler(this);
		
	}
	
	public float Intensity {
		
		get { return m_intensity; }
		set { 
			m_intensity = Mathf.Clamp01(value); 
			m_guiColor.a = m_intensity;
		}
		
	}
	
	#region IHandler implementation
	
	public bool IsFinished {
		
		get {
			// Unity's null comparison is also true once the parent is destroyed, so the handler
			// then reports that it is finished.
			return (m_parent == null);
		}
		
	}
	
	public void Update(float p_maxV){
		
		// The target is 0.5 plus 0.0125 per unit of p_maxV, so 20 gives 0.75, clamped to 0..1.
		// Each step scales with frame time.
		Intensity = Mathf.Lerp(m_intensity, DEFAULT_INTENSITY + p_maxV * m_vignetteVFactor, Time.deltaTime * 2.0f);
		
	}
	
	#endregion
	
	#region IGUIMyElement implementation
	
	public override void Draw(GUIMyISoundHandler pSound)
	{
		Matrix4x4 origMatrix = GUI.matrix;
		Color origColor = GUI.color;
		GUI.color = m_guiColor;
		GUI.matrix = m_GUImatrix;
		
		GUI.DrawTexture(m_rect, m_texture);
		
		GUI.matrix = origMatrix;
		GUI.color = origColor;
	}
	
	#endregion
	
}
