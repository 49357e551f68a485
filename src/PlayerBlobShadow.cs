/*
 * Aims a projector at the player model every frame and raises its aspect ratio as the model's
 * chosen axis tilts toward horizontal. Start finds the model through PlayerModelData under the
 * parent, and Update destroys this object once the model or projector is gone.
 */
using UnityEngine;

/// <summary>
/// This script causes the Projector component to point away from the player's model at all times,
/// causing the player's decal to always point downwards.
/// </summary>
public class PlayerBlobShadow : MonoBehaviour
{
	private bool m_isModelRotatedBy90Degrees;
	
	private Projector m_projector;
	// using the model since it isn't deformed from its bind pose by the rig
	private Transform m_model;
	
	// Use this for initialization
	private void Start() 
	{
		m_projector = GetComponent<Projector>();
		
		if (m_projector == null)
		{
			Debug.LogError("PlayerBlobShadow: a Projector component must be attached!");
			// Disabling stops Update, but Start continues, so the model lookup below still runs.
			enabled = false;
		}
		
		if (transform.parent != null)
		{
			// If no PlayerModelData is found, data is null and the next line throws, leaving
			// m_model unset, so a later Update destroys the object.
			PlayerModelData data = transform.parent.GetComponentInChildren<PlayerModelData>();
			m_model = data.transform;
			m_isModelRotatedBy90Degrees = data.IsModelRotatedBy90Degrees;
		}
		else
		{
			Debug.LogError("PlayerBlobShadow: must be child of the player object's root!");
			enabled = false;
			return;
		}
	}
	
	// Update is called once per frame
	private void Update() 
	{
		if (m_model != null && m_projector != null)
		{
			// note: artists seem to model often with a top-down perspective, that's why we must overshoot the angle by 90 degrees
			// so that the blob shadow's direction parallels the model's y-axis
			if (m_isModelRotatedBy90Degrees)
			{
				transform.LookAt(m_model.position, m_model.right);
				transform.Rotate(Vector3.forward * 90);
				
				// cure: PR Tapir model requires an aspect ratio of about 1.2 for a perfect fit
				// while the others models require 0.325
				// give us the unrotated Y axis, stretched along Y, so the aspect ratio becomes 1.2
				m_projector.aspectRatio = 0.325f + (1 - (m_model.right.y * m_model.right.y)) * 0.875f;
			}
			else
			{
				transform.LookAt(m_model.position, m_model.forward);
				transform.Rotate(Vector3.forward * 90);

				// the same as above, just using the forward axis
				m_projector.aspectRatio = 0.325f + (1 - (m_model.forward.y * m_model.forward.y)) * 0.875f;
			}
		}
		else
		{
			Destroy(gameObject);
		}
	}
}
