using System;
using UnityEngine;

/// <summary>
/// Plays a replay string (see PlayerReplay) on a character model: moves the model along the
/// recorded poses, interpolating between samples, raises OnFinish at the end and then destroys
/// its own GameObject (with the model, when it is a child) unless DontDestroyAfterFinish is set.
/// </summary>
public class PlayerReplayWorker : MonoBehaviour
{
	/// <summary>
	/// Raised once when the replay reaches its end.
	/// </summary>
	public event Action OnFinish;

	/// <summary>
	/// Keeps the worker and its model at the last pose after the end.
	/// </summary>
	public bool DontDestroyAfterFinish = false;

	/// <summary>
	/// The played model, null before Play.
	/// </summary>
	public GameObject Model { get; private set; }

	/// <summary>
	/// Character model id stored in the replay (for DatabaseHelper.GetModelResourcePath).
	/// </summary>
	public int ModelID { get; private set; }

	/// <summary>
	/// Advance on unscaled time, so the replay also runs while the game is paused.
	/// </summary>
	internal bool m_isRealTime = false;

	private float m_interval = 0.1f;
	private Vector3[] m_positions = new Vector3[0];
	private Quaternion[] m_rotations = new Quaternion[0];
	private float m_offset = 0f;
	private float m_time = 0f;
	private bool m_isFinished = false;

	/// <summary>
	/// Reads a replay string; a malformed one logs an error and plays as an empty replay.
	/// </summary>
	public void Init(string p_replay)
	{
		try
		{
			string[] parts = p_replay.Split('|');
			ModelID = int.Parse(parts[1]);
			m_interval = int.Parse(parts[2]) * 0.001f;
			string[] samples = parts[3].Split(new char[] { ';' }, StringSplitOptions.RemoveEmptyEntries);
			m_positions = new Vector3[samples.Length];
			m_rotations = new Quaternion[samples.Length];
			for (int i = 0; i < samples.Length; i++)
			{
				int[] v = Array.ConvertAll(samples[i].Split(','), int.Parse);
				m_positions[i] = new Vector3(v[0], v[1], v[2]) * 0.01f;
				m_rotations[i] = Quaternion.Euler(v[3], v[4], v[5]) * Quaternion.Euler(v[6], v[7], v[8]);
			}
		}
		catch (Exception e)
		{
			Debug.LogError("PlayerReplayWorker: Init: corrupted replay data! " + e.Message);
			m_positions = new Vector3[0];
			m_rotations = new Quaternion[0];
		}
	}

	/// <summary>
	/// Shifts the played model sideways (along its right axis) by p_offset units.
	/// </summary>
	public void Offset(float p_offset)
	{
		m_offset = p_offset;
	}

	/// <summary>
	/// Starts playing on the model from the current time.
	/// </summary>
	public void Play(GameObject p_model)
	{
		Model = p_model;
		Apply();
	}

	/// <summary>
	/// Jumps to a time in seconds since the start of the recorded run.
	/// </summary>
	public void SetTime(float p_time)
	{
		m_time = p_time;
		Apply();
	}

	private void Update()
	{
		if (Model == null || m_isFinished)
			return;

		m_time += m_isRealTime ? Time.unscaledDeltaTime : Time.deltaTime;
		Apply();
		if (m_time >= (m_positions.Length - 1) * m_interval)
		{
			m_isFinished = true;
			if (OnFinish != null)
				OnFinish();
			if (!DontDestroyAfterFinish)
				Destroy(gameObject);
		}
	}

	private void Apply()
	{
		if (Model == null || m_positions.Length == 0)
			return;

		float sample = Mathf.Max(0f, m_time / m_interval);
		int i = Mathf.Min((int)sample, m_positions.Length - 1);
		int j = Mathf.Min(i + 1, m_positions.Length - 1);
		Quaternion rotation = Quaternion.Slerp(m_rotations[i], m_rotations[j], sample - i);
		Model.transform.position = Vector3.Lerp(m_positions[i], m_positions[j], sample - i) + rotation * Vector3.right * m_offset;
		Model.transform.rotation = rotation;
	}
}
