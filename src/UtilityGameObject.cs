/*
 * Static helpers for Unity objects: passing the camera field of view to shaders, finding a
 * hierarchy root, setting Rigidbody flags across a hierarchy, and reparenting.
 */
using UnityEngine;

public class UtilityGameObject
{
	/// <summary>
	/// -1 marks "not yet set", so the first call passes its value on unless that value is itself
	/// -1.
	/// </summary>
	private static float s_OldCamFov = -1;
	
	public static void SetCameraFOVGlobalShader(float pCamFov)
	{
		if(s_OldCamFov != pCamFov)
		{
			s_OldCamFov = pCamFov;
			Shader.SetGlobalFloat("_CAMERA_FOV", pCamFov);
		}
	}

	public static GameObject FindRootParent(GameObject pChild)
	{
		return pChild.transform.root.gameObject;
	}
	
	public static void SetKinematicRecursive(GameObject pObject, bool pIsKinematic)
	{
		// The true argument includes inactive children.
		Rigidbody[] l_rgBodys = pObject.GetComponentsInChildren<Rigidbody>(true);
		foreach (Rigidbody l_rgBody in l_rgBodys)
		{
			l_rgBody.isKinematic = pIsKinematic;
		}
	}
	
	public static void SetUseGravityRecursive(GameObject pObject, bool pUseGravity)
	{
		Rigidbody[] l_rgBodys = pObject.GetComponentsInChildren<Rigidbody>(true);
		foreach (Rigidbody l_rgBody in l_rgBodys)
		{
			l_rgBody.useGravity = pUseGravity;
		}
	}
	
	/// <summary>
	/// Assigning parent keeps the world pose, so the saved local values are written back and the
	/// pose becomes relative to the new parent.
	/// </summary>
	public static void ChangeParent( Transform child, Transform newParent ){

		// Save local transformation
		Vector3 position = child.localPosition;
		Quaternion rotation = child.localRotation;
		Vector3 scale = child.localScale;
		
		// Apply new parent 
		child.parent = newParent;
		
		// Restore local transformation
		child.localPosition = position;
		child.localRotation = rotation;
		child.localScale = scale;
	}
}
