using UnityEngine;

public class GUIMyScreenFrameFX : GUIMyElementBase {

    public const float DEFAULT_INTENSITY = 0.34f;
    private const float TOP_TO_BOT_SIZE_RATIO = 0.55f;
	private const float ANGLE_TOP = -2.5f;
	private const float ANGLE_BOT = -4.25f;
	
	private Texture2D m_texture;
	private float m_intensity = DEFAULT_INTENSITY;
	
	private Matrix4x4 m_GUImatrixTop;
	private Matrix4x4 m_GUImatrixBot;
	
	private Rect m_rectTop;
	private Rect m_rectBot;
	
	
	public GUIMyScreenFrameFX() {
		
		m_texture = MyConst.FBGUISkin.GetStyle("v3_black_screen").normal.background;
		
		UpdateRectsAndMatrices();
		
	}
	
	
	public float Intensity {
		
		get {
			return m_intensity;
		}
		set {			
			
			float clampedValue = Mathf.Clamp01(value);
			if (m_intensity != clampedValue)
			{
				m_intensity = clampedValue;			
				UpdateRectsAndMatrices();
			}
		}
		
	}
	
	
	public override void Draw(GUIMyISoundHandler pSound){
		
		if(m_intensity > 0.0f){
			Matrix4x4 matrixBak = GUI.matrix;
			GUI.matrix = m_GUImatrixTop;
			GUI.DrawTexture(m_rectTop, m_texture);
			GUI.matrix = m_GUImatrixBot;
			
			GUI.DrawTexture(m_rectBot, m_texture);
				
			GUI.matrix = matrixBak;
			
		}
	}
	
	
	private void UpdateRectsAndMatrices() {
		
		
		m_GUImatrixTop = Matrix4x4.identity;
		//transl -> rot -> scale
		m_GUImatrixTop *= Matrix4x4.TRS(	//param pos, quat rot, Vector3 scale
			new Vector3(
				0.0f,
				0.0f,					//no z need
				0.0f),						//i.e. is 2d context
			Quaternion.Euler(Vector3.forward * ANGLE_TOP), //in 2d context only rotate on Z
			Vector3.one);
			
			
		float topHeight = (Screen.height*TOP_TO_BOT_SIZE_RATIO) * m_intensity;
		float topBonusWidth = topHeight * 0.4f;
		
		m_rectTop = new Rect(
			-topBonusWidth,
            -5,//offset due to dropshadow
			Screen.width + topBonusWidth,
			topHeight
			);
		
			//BOTTOM
		
		m_GUImatrixBot = Matrix4x4.identity;
			//transl -> rot -> scale
		m_GUImatrixBot *= Matrix4x4.TRS(
			new Vector3(
				Screen.width,		//per pivot
				Screen.height,		//per pivot
				0.0f),						//i.e. is 2d context
			Quaternion.identity,			//no rot
			Vector3.one);
			
		m_GUImatrixBot *= Matrix4x4.TRS(	//param pos, quat rot, Vector3 scale
			new Vector3(
				0.0f,
				0.0f,					//no z need
				0.0f),						//i.e. is 2d context
			Quaternion.Euler(Vector3.forward * Mathf.Lerp(ANGLE_BOT, ANGLE_TOP, m_intensity)), //in 2d context only rotate on Z
			Vector3.one);
			
		m_GUImatrixBot *= Matrix4x4.TRS(
			new Vector3(
				-Screen.width,		//per pivot
				-Screen.height,		//per pivot
				0.0f),						//i.e. is 2d context
			Quaternion.identity,			//no rot
			Vector3.one);
		
		float botHeight = (Screen.height*0.45f) * m_intensity;
		float botBonusWidth = botHeight * 0.4f;
		
		m_rectBot = new Rect(
			0,
			Screen.height - botHeight,
			Screen.width + botBonusWidth,
			botHeight + 5//offset due to dropshadow
			);
		
		
	}
}
