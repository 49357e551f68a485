using UnityEngine;

/// <summary>
/// Sits on a part of a dead player's body and rates each collision of it: CheckCollision returns
/// a hit strength, below 0 for no hit and 0..1 from a light to a hard hit, and passes it on as
/// OnPlayerHitMessage. Derived effects override CheckCollision to react to the strength.
/// </summary>
public class PlayerDeadHitDetector : MonoBehaviour
{
	private const float MIN_HIT_SPEED = 2f;
	private const float MAX_HIT_SPEED = 20f;

	/// <summary>
	/// Nothing to set up here; derived effects load their resources.
	/// </summary>
	protected virtual void Awake()
	{
	}

	private void OnCollisionEnter(Collision p_collision)
	{
		CheckCollision(p_collision);
	}

	private void OnCollisionStay(Collision p_collision)
	{
		CheckCollision(p_collision);
	}

	/// <summary>
	/// Returns -1 for contacts slower than MIN_HIT_SPEED, otherwise the relative speed mapped
	/// linearly to 0..1 between MIN_HIT_SPEED and MAX_HIT_SPEED.
	/// </summary>
	protected virtual float CheckCollision(Collision p_collision)
	{
		float speed = p_collision.relativeVelocity.magnitude;
		if (speed < MIN_HIT_SPEED)
			return -1f;
		float hit = Mathf.Clamp01((speed - MIN_HIT_SPEED) / (MAX_HIT_SPEED - MIN_HIT_SPEED));
		SendMessageUpwards("OnPlayerHitMessage", hit, SendMessageOptions.DontRequireReceiver);
		return hit;
	}
}
