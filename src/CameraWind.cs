/*
 * Looping wind sound whose pitch and volume follow the speed value passed in by
 * CameraSpeedHandlers. The single instance is rebuilt and re-registered whenever its audio source
 * has been destroyed, and the old instance then reports itself finished so CameraSpeedHandlers
 * removes it.
 */
using UnityEngine;

public class CameraWind : CameraSpeedHandlers.IHandler 
{
	public static CameraWind Instance
	{
		get{
			Instantiate();
			return s_instance;
		}
	}
	
	public static void Instantiate()
	{
		if(s_instance == null || s_instance.m_source == null)
		{
			s_instance = new CameraWind();
			CameraSpeedHandlers.Instance.AddHandler(s_instance);
		}
	}
	
	public bool IsFinished{
		get {
			return m_source == null;
		}
	}
	
	public void Update(float p_maxV)
	{
		if(m_source != null)
		{
			if(Time.timeScale > 0.2)
			{
				// Volume grows with the square of speed and is capped at 1: speed 20 gives (0.5)²
				// = 0.25, so targets are pitch 0.9375 and volume 0.1; speed 40 or more reaches the
				// cap.
				float volume = Mathf.Min(1, Mathf.Pow(p_maxV * 0.025f,2));
				m_source.pitch = Mathf.SmoothDamp(m_source.pitch, 0.75f + volume * 0.75f, ref m_smoothDampVPitch, 0.1f);
				m_source.volume =  Mathf.SmoothDamp(m_source.volume, volume * 0.4f, ref m_smoothDampVVolume, 0.1f);
			}
			else {
				// At a near-stopped timeScale the sound is silenced at once instead of fading.
				ResetValues();
			}
			
		}
		else if(s_instance == this)
		{
			s_instance = null;
		}
		
		
	}

	private AudioSource m_source;
	private float m_smoothDampVPitch;
	private float m_smoothDampVVolume;
	
	private static CameraWind s_instance = null ;
	
	public CameraWind()
	{
		GameObject go = new GameObject("CameraWindAudioSource");
		m_source = go.AddComponent<AudioSource>();
		m_source.clip = MyConst.Sounds.WIND;

		m_source.loop = true;
		
		// Must follow the assignment of m_source, because ResetValues writes to it.
		ResetValues();
		
		m_source.Play();
		
	}

	void ResetValues()
	{
		m_smoothDampVPitch = 0;
		m_smoothDampVVolume = 0;
		m_source.pitch = 0.75f;
		m_source.volume = 0;
	}
}
