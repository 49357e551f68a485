using System.Text;
using UnityEngine;

/// <summary>
/// Records the single player's run from Reset to the finish and plays runs back.
/// A replay string is "1|modelID|intervalMs|samples": the samples, taken every interval of
/// scaled level time and separated by ';', each hold 9 integers separated by ',': the player
/// root's position in centimetres, its rotation and the model's local rotation as Euler angles in
/// degrees. Playback (PlayerReplayWorker) runs on real time, so it also works while the level-end
/// pause holds time nearly still.
/// </summary>
public static class PlayerReplay
{
	private const int INTERVAL_MS = 100;

	private static readonly StringBuilder s_samples = new StringBuilder();
	private static int s_sampleCount = 0;
	private static float s_recordTime = 0f;
	private static int s_modelID = 0;

	private static PlayerReplayWorker s_worker = null;

	/// <summary>
	/// True while a replay plays (also while it is paused).
	/// </summary>
	public static bool IsPlaying { get { return s_worker != null; } }
	/// <summary>
	/// True while the playing replay is paused.
	/// </summary>
	public static bool IsPaused { get { return s_worker != null && !s_worker.enabled; } }
	/// <summary>
	/// Name of the rider of the playing replay.
	/// </summary>
	public static string GetGhostName { get; private set; }
	/// <summary>
	/// Score (trick points or race milliseconds) of the playing replay.
	/// </summary>
	public static int GetGhostScore { get; private set; }

	/// <summary>
	/// Stops any playback and starts a new recording.
	/// </summary>
	public static void Reset()
	{
		if (s_worker != null)
			Object.Destroy(s_worker.gameObject);
		s_worker = null;
		s_samples.Length = 0;
		s_sampleCount = 0;
		s_recordTime = 0f;
	}

	/// <summary>
	/// Called by the single player's controller once a frame while it rides: adds the frame time
	/// and takes a sample of root and model whenever the next sample time is reached.
	/// </summary>
	internal static void Record(Transform p_root, Transform p_model, int p_modelID)
	{
		s_modelID = p_modelID;
		s_recordTime += Time.deltaTime;
		while (s_sampleCount * INTERVAL_MS * 0.001f <= s_recordTime)
		{
			Vector3 p = p_root.position * 100f, r = p_root.eulerAngles;
			Vector3 m = p_model != null ? p_model.localEulerAngles : Vector3.zero;
			s_samples.Append(Mathf.RoundToInt(p.x)).Append(',').Append(Mathf.RoundToInt(p.y)).Append(',').Append(Mathf.RoundToInt(p.z))
				.Append(',').Append(Mathf.RoundToInt(r.x)).Append(',').Append(Mathf.RoundToInt(r.y)).Append(',').Append(Mathf.RoundToInt(r.z))
				.Append(',').Append(Mathf.RoundToInt(m.x)).Append(',').Append(Mathf.RoundToInt(m.y)).Append(',').Append(Mathf.RoundToInt(m.z)).Append(';');
			s_sampleCount++;
		}
	}

	/// <summary>
	/// The recorded run as a replay string.
	/// </summary>
	public static string SaveToString()
	{
		return "1|" + s_modelID + "|" + INTERVAL_MS + "|" + s_samples;
	}

	/// <summary>
	/// Plays the run just recorded on the given model, whose camera the caller has set up.
	/// </summary>
	public static void Replay(GameObject p_model)
	{
		Play(SaveToString(), p_model, "you", 0);
	}

	/// <summary>
	/// Plays a downloaded replay on a new model of its character and points the main camera at it.
	/// </summary>
	public static void ReplayGhost(string p_replay, string p_name, int p_score)
	{
		Play(p_replay, null, p_name, p_score);
	}

	/// <summary>
	/// Holds the playing replay.
	/// </summary>
	public static void Pause()
	{
		if (s_worker != null)
			s_worker.enabled = false;
	}

	/// <summary>
	/// Goes on with a held replay.
	/// </summary>
	public static void Continue()
	{
		if (s_worker != null)
			s_worker.enabled = true;
	}

	/// <summary>
	/// Ends the playing replay, removes its model and gives the camera back to the player.
	/// </summary>
	public static void Stop()
	{
		if (s_worker != null)
		{
			Object.Destroy(s_worker.gameObject);
			s_worker = null;
			OnReplayEnd();
		}
	}

	private static void Play(string p_replay, GameObject p_model, string p_name, int p_score)
	{
		if (s_worker != null)
			Object.Destroy(s_worker.gameObject);
		GetGhostName = p_name;
		GetGhostScore = p_score;
		s_worker = new GameObject("Replay").AddComponent<PlayerReplayWorker>();
		s_worker.m_isRealTime = true;
		s_worker.Init(p_replay);
		if (p_model == null)
		{
			p_model = UtilityPlayer.InstantiatePlayerModel(DatabaseHelper.GetModelResourcePath(s_worker.ModelID), GUIMySettings.Quality);
			CameraFollow camera = Camera.main.GetComponent<CameraFollow>();
			Transform hips = PlayerAnimationHelper.GetHipsBone(p_model);
			camera.target = hips != null ? hips : p_model.transform;
			camera.cameraState = CameraFollow.State.ReplayCinematic;
		}
		p_model.transform.parent = s_worker.transform;
		s_worker.OnFinish += OnReplayEnd;
		s_worker.Play(p_model);
	}

	private static void OnReplayEnd()
	{
		CameraFollow camera = Camera.main != null ? Camera.main.GetComponent<CameraFollow>() : null;
		GameObject player = GameObject.FindWithTag("Player");
		if (camera != null && player != null)
		{
			camera.target = player.transform;
			camera.cameraState = CameraFollow.State.Follow;
		}
	}
}
