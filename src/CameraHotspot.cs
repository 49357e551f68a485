/*
 * Trigger zone that, when something whose root carries a tag containing "Player" enters, either
 * hands the camera back to CameraFollow or snaps the main camera to a fixed viewpoint and turns
 * CameraFollow off. Update then keeps the camera aimed at the entering collider until CameraFollow
 * is enabled again.
 */
using UnityEngine;

public class CameraHotspot : MonoBehaviour 
{

	public Transform MOVE_CAMERA_TO;
	/// <summary>
	/// A value of -1 means the field of view is left unchanged.
	/// </summary>
	public float CHANGE_FOVY = -1;
	public bool IS_LOOK_AT_PLAYER = false;
	private Transform m_camera;
	private Transform m_target;
	
	void OnTriggerEnter(Collider pOther)
	{

		// Contains rather than equality, so a root tagged "DeadPlayer" also triggers the zone.
		if(pOther.transform.root.gameObject.tag.Contains("Player"))
		{
			if(MOVE_CAMERA_TO == null)
			{
				CameraFollow.Instance.enabled = true;
			}
			else
			{
				Camera.main.transform.position = MOVE_CAMERA_TO.position;
				Camera.main.transform.rotation = MOVE_CAMERA_TO.rotation;
				if(CHANGE_FOVY != -1)
				{
					Camera.main.fieldOfView = CHANGE_FOVY;
					UtilityGameObject.SetCameraFOVGlobalShader(CHANGE_FOVY);
				}
				if(IS_LOOK_AT_PLAYER)
				{
					m_camera = Camera.main.transform;
					// The look target is the collider that entered, not its root object.
					m_target = pOther.transform;
				}
				CameraFollow.Instance.enabled = false;
			}

		}
	}

	void Update()
	{
		// Once any script re-enables CameraFollow, the stored references are dropped so this zone
		// stops steering the camera.
		if(CameraFollow.Instance.enabled)
		{
			m_camera = null;
			m_target = null;
			return;
		}

		if(m_camera != null && m_target != null)
		{
			m_camera.LookAt(m_target.position);
		}
	}
}
