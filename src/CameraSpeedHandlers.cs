/*
 * Lazily created, scene-persistent singleton that each frame measures the fastest speed of either
 * the player rigidbodies or all cameras and passes it to registered handlers, dropping handlers
 * that report themselves finished. Nothing runs until ResetBodiesAndCameras has been called once
 * to collect the bodies and cameras.
 */
using UnityEngine;
using System.Collections.Generic;

public class CameraSpeedHandlers : MonoBehaviour {

	private static CameraSpeedHandlers s_instance = null;
	public static CameraSpeedHandlers Instance
	{
		// The first access creates a hidden host object that survives scene loads, so registered
		// handlers outlive scene changes.
		get{
			if(s_instance == null) 
			{
				GameObject go = new GameObject("CameraSpeedHandlers");
				DontDestroyOnLoad(go);
				s_instance = go.AddComponent<CameraSpeedHandlers>();
			}

			return s_instance;
		}
	}
	
	public interface IHandler
	{
		bool IsFinished{get;}
		void Update(float p_maxV);
	}


	private List<IHandler> m_handlers = new List<IHandler>();
	private Rigidbody[] m_playerBodies;
	private Camera[] m_cameras;
	private bool m_isInitialized = false;
	private bool m_isUsingRigidbody = true;
	
	public bool IsUsingRigidbody
	{
		get {
			return m_isUsingRigidbody;
		}
		set {
			m_isUsingRigidbody = value;
		}
	}
	
	public void AddHandler(IHandler p_handler)
	{
		m_handlers.Add(p_handler);
	}
	

	public void ResetBodiesAndCameras()
	{
		GameObject[] alivePlayers = GameObject.FindGameObjectsWithTag("Player");
		GameObject[] deadPlayers = GameObject.FindGameObjectsWithTag("DeadPlayer");
		// Alive players fill the first slots and dead players' hips the slots after them.
		m_playerBodies = new Rigidbody[alivePlayers.Length + deadPlayers.Length];
		for(int i = 0; i < alivePlayers.Length; i++)
		{
			m_playerBodies[i] = alivePlayers[i].GetComponent<Rigidbody>();
			if(m_playerBodies[i] == null)
			{
				Debug.LogError("CameraWind: Reset: every 'Player' tagged object must have a rigidbody! '"+alivePlayers[i].name+"' has no rigidbody!");
			}
		}

		for(int i = 0; i < deadPlayers.Length; i++)
		{
			Transform hips = PlayerAnimationHelper.GetHipsBone(deadPlayers[i]);
			// When a dead player has no hips bone its slot stays null, and Update will then rescan
			// every frame.
			if(hips != null)
			{
				m_playerBodies[alivePlayers.Length + i] = hips.GetComponent<Rigidbody>();
				if(m_playerBodies[alivePlayers.Length + i] == null)
				{
					Debug.LogError("CameraWind: Reset: every 'DeadPlayer' tagged object must have a rigidbody in its hips! '"+ deadPlayers[i] + "."+hips.name+"' has no rigidbody!");
				}
			}
		}
		
		m_cameras = FindObjectsOfType<Camera>();
		m_isInitialized = true;
	}
	
	// Update is called once per frame
	void Update () 
	{
		// Skips all work until the body and camera lists exist and at least one handler is
		// registered.
		if(!m_isInitialized || m_handlers.Count == 0) 
		{
			return;
		}
		
		float maxV = 0;
		if(m_isUsingRigidbody)
		{
			for(int i = 0; i < m_playerBodies.Length; i++)
			{
				if(m_playerBodies[i] != null)
				{
					// Speed is scaled by timeScale, so slow motion lowers it and a paused game
					// gives 0.
					maxV = Mathf.Max(maxV, m_playerBodies[i].velocity.magnitude * Time.timeScale);
				}
				else 
				{
					// A destroyed body leaves a null entry, so the lists are rebuilt and this
					// frame's handler update is skipped.
					ResetBodiesAndCameras();
					return;
				}
			}
		}
		else 
		{
			for(int i = 0; i < m_cameras.Length; i++)
			{
				if(m_cameras[i] != null)
				{
					maxV = Mathf.Max(maxV, m_cameras[i].velocity.magnitude * Time.timeScale);
				}
				else 
				{
					ResetBodiesAndCameras();
					return;
				}
			}
		}

		
		
		// Walking backwards lets RemoveAt drop finished handlers without skipping the next one.
		for(int i = m_handlers.Count - 1; i >= 0; i--)
		{
			if(m_handlers[i].IsFinished) 
			{
				m_handlers.RemoveAt(i);
			}
			else 
			{
				m_handlers[i].Update(maxV);
			}
		}
	}
	
}
