/*
 * Waits until the object it is attached to has come to rest, then casts rays downward to place
 * randomly scaled and rotated blood planes on the ground. It grows those planes each frame until
 * their growth factors decay, after which the component removes itself. Update picks the waiting
 * or growing phase by whether m_BloodPlanes exists yet. SetBloodColor can recolour the planes at
 * any time.
 */
using UnityEngine;

public class BloodFlowScript : MonoBehaviour {

	public Vector2 BloodSpread {
		get { return m_BloodSpread; }
		set { m_BloodSpread=value; }
	}
	public int BloodPlaneNum {
		get { return m_BloodPlaneNum; }
		set { m_BloodPlaneNum=value; }
	}

	private GameObject[] m_BloodPlanes;
	private float[]	m_PlaneGrowth;
	private Color m_BloodColor = new Color(0.75f,0,0);
	private Vector2 m_BloodSpread = new Vector2(0.5F,0.5F);
	private int m_BloodPlaneNum = 10;
	
	private Vector3	m_oldPosition = Vector3.zero;
	/// <summary>
	/// Smoothed per-frame movement: starting at 10 with the object still, it falls below 0.001
	/// after 57 frames, since 10·0.85^57 ≈ 0.00095.
	/// </summary>
	private	float m_dist = 10;
	
	public void SetBloodColor(Color color){
		// Darkens the colour to 75% with alpha untouched, so pure red becomes the default (0.75,
		// 0, 0).
		color.r *= 0.75F;
		color.g *= 0.75F;
		color.b *= 0.75F;
		m_BloodColor = color;
		if(m_BloodPlanes!=null){
			foreach(GameObject go in m_BloodPlanes){
				if(go!=null){
					go.renderer.material.color = color;
				}
			}
		}
	}
	
	private void DrawBlood()
	{
		m_BloodPlanes = new GameObject[m_BloodPlaneNum];
		m_PlaneGrowth = new float[m_BloodPlaneNum];
		for(int i=0;i<m_BloodPlanes.Length;i++)
		{
			RaycastHit hit;
			Vector3 spreadOffset= new Vector3( UnityEngine.Random.Range(-1.25f, 1.25f)*m_BloodSpread.x, 0, UnityEngine.Random.Range(-1.25f, 1.25f)*m_BloodSpread.y);
			// Layer mask 1 limits hits to layer 0. A missed ray leaves a null plane and a growth
			// of 0, which the growth loop skips because 0 is not above 1.001.
			if(Physics.Raycast(transform.position,Vector3.down + spreadOffset,out hit,100,1))
			{
				Quaternion rot = Quaternion.FromToRotation(Vector3.up, hit.normal);

				GameObject go = (GameObject)Instantiate(Resources.Load("Effects/BloodSysPrefabs/BloodPlane"),hit.point+hit.normal*0.05F,rot);
				go.transform.localScale = Vector3.Scale( go.transform.localScale, new Vector3(Random.Range(0.5f,2),Random.Range(0.5f,2),Random.Range(0.5f,2)) );
				go.transform.Rotate( hit.normal, Random.Range(0f,360f), Space.World );
				go.renderer.material.color = m_BloodColor;
				m_BloodPlanes[i]=go;
				m_PlaneGrowth[i]=1.25f + Random.Range(-0.05f,0.025f);
			}
		}
	}
	// Update is called once per frame
	void Update () {
		
		if(m_BloodPlanes==null){
			//Detect movement, and start bleeding is there is none.
			m_dist = m_dist*0.85f + (m_oldPosition-transform.position).magnitude*0.15f;
			if(m_dist > 0.001F)
			{
				m_oldPosition = transform.position;	
			}else{
				DrawBlood();
			}
		}else{	//Bleeding...
			//Growth update, if there is any
			bool isFinished = true;
			for(int i=0;i<m_BloodPlanes.Length;i++)
			{
				if(m_PlaneGrowth[i] > 1.001F)
				{
					isFinished=false;
					GameObject go = m_BloodPlanes[i];
					go.transform.localScale*= (Mathf.Pow( m_PlaneGrowth[i], 5*Time.deltaTime ));
					// The factor shrinks by 0.99^5 per second, so from 1.25 it reaches 1.001 after
					// about 4.4 seconds, ending that plane's growth.
					m_PlaneGrowth[i]*= (Mathf.Pow( 0.99F, 5*Time.deltaTime ));
				}
			}
			
			//Destroy the script after the end of the blood flow
			if(isFinished){
				Destroy(this);
			}
		}
	}
}
