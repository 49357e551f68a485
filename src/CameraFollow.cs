using UnityEngine;

/// <summary>
/// Moves its camera after a target: in Follow state smoothly to a point behind the target
/// (maxDistance back along the target's heading, height up), in ReplayCinematic state to a point
/// beside it. It always looks at the target and runs on real time, so it also works while the
/// game is paused for a replay. Does nothing without a target.
/// </summary>
public class CameraFollow : MonoBehaviour
{
	/// <summary>
	/// How the camera places itself relative to the target.
	/// </summary>
	public enum State
	{
		Follow,
		ReplayCinematic
	}

	private const float SMOOTHNESS = 5f;

	/// <summary>
	/// The single-player camera: the one tagged MainCamera, else the first one created.
	/// </summary>
	public static CameraFollow Instance { get; private set; }

	/// <summary>
	/// The followed transform: the player, or a model's hips bone in a replay.
	/// </summary>
	public Transform target;
	/// <summary>
	/// Height of the camera above the target.
	/// </summary>
	public float height = 3f;
	/// <summary>
	/// Horizontal distance from the target.
	/// </summary>
	public float maxDistance = 6f;
	/// <summary>
	/// Current placement mode.
	/// </summary>
	public State cameraState = State.Follow;

	private void Awake()
	{
		if (Instance == null || gameObject.tag == "MainCamera")
			Instance = this;
	}

	/// <summary>
	/// Puts the camera at a position at once and aims it at the target.
	/// </summary>
	public void SetPosition(Vector3 p_position)
	{
		transform.position = p_position;
		if (target != null)
			transform.LookAt(target.position);
	}

	private void LateUpdate()
	{
		if (target == null)
			return;

		Vector3 heading = target.forward;
		heading.y = 0f;
		heading = heading.sqrMagnitude > 0.0001f ? heading.normalized : Vector3.forward;
		Vector3 side = Vector3.Cross(Vector3.up, heading);
		Vector3 wanted = cameraState == State.Follow
			? target.position - heading * maxDistance + Vector3.up * height
			: target.position + side * maxDistance + Vector3.up * height * 0.5f;
		transform.position = Vector3.Lerp(transform.position, wanted, Time.unscaledDeltaTime * SMOOTHNESS);
		transform.LookAt(target.position);
	}
}
