using UnityEngine;

/// <summary>
/// Per-model settings on a character model: how the blob shadow is placed under it and whether
/// the mesh is turned by 90 degrees against the player's forward axis.
/// </summary>
public class PlayerModelData : MonoBehaviour
{
	/// <summary>
	/// True when the model's forward axis is turned by 90 degrees; the blob shadow compensates.
	/// </summary>
	public bool IsModelRotatedBy90Degrees = false;
	/// <summary>
	/// Added to the blob shadow's local height.
	/// </summary>
	public float BlobShadowYOffset = 0f;
	/// <summary>
	/// Multiplies the blob shadow projector's field of view.
	/// </summary>
	public float BlobShadowScale = 1f;
}
