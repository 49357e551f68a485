using UnityEngine;

/// <summary>
/// The rider on a player root (tagged "Player", with a Rigidbody and a character model below).
/// It reads its player's PlayerInput device: on the ground axisX turns the board, axisY speeds up
/// or brakes ("always accelerate" speeds up unless it brakes), the slope pulls it along its
/// heading and jump takes off; in the air grab is a grab.
/// Landing scores the jump from its air time (triple with a grab) in trick levels, landing while
/// still grabbing bails. Deadly surfaces and the K key kill the rider: it leaves a ragdoll tagged
/// "DeadPlayer" and reports the death to the level GUI. The single player's run is recorded for
/// PlayerReplay.
/// </summary>
public class PlayerController : MonoBehaviour
{
	private const float TURN_SPEED = 100f;
	private const float ACCELERATION = 6f;
	private const float BRAKE = 12f;
	private const float FRICTION = 0.05f;
	private const float MAX_SPEED = 40f;
	private const float JUMP_SPEED = 7f;
	private const float MIN_AIR_TIME = 0.2f;
	private const float MIN_TRICK_AIR_TIME = 0.5f;
	private const float GROUND_TOLERANCE = 0.3f;
	private const float GRAB_TILT = 40f;
	private const string BOARD_NAME = "Freebord";

	/// <summary>
	/// Which player rides: SINGLE, or A..D in split screen.
	/// </summary>
	public EPlayers m_playerIndex = EPlayers.SINGLE;
	/// <summary>
	/// Height of the root above the ground while riding.
	/// </summary>
	public float DamperRadius = 0.5f;

	private PlayerState m_state = PlayerState.Ground;
	private Rigidbody m_body;
	private Transform m_model;
	private Quaternion m_modelRotation;
	private float m_airTime = 0f;
	private bool m_isGrabbed = false;
	private bool m_isJumpHeld = false;
	private bool m_isSelectHeld = false;
	private bool m_isModelSelectionEnabled = false;
	private bool m_isDeathMessageSuppressed = false;
	private int m_score = 0;

	/// <summary>
	/// Message of the last death; "" when the death surface suppresses it.
	/// </summary>
	public static string GameOverMessage { get; set; }

	/// <summary>
	/// Current phase of the rider.
	/// </summary>
	public PlayerState State { get { return m_state; } }

	/// <summary>
	/// While true (split-screen countdown), left and right pick the player's character.
	/// </summary>
	public bool IsModelSelectionEnabled { set { m_isModelSelectionEnabled = value; } }

	/// <summary>
	/// The board's up vector.
	/// </summary>
	public Vector3 BordUpVector { get { return transform.up; } }

	private int ModelID { get { return DB.GetInt(DBVars.CharacterID(m_playerIndex)); } }

	private void Awake()
	{
		m_body = GetComponent<Rigidbody>();
		// the model is the child of the root that holds the PlayerModelData
		PlayerModelData data = GetComponentInChildren<PlayerModelData>();
		m_model = data != null ? data.transform : null;
		while (m_model != null && m_model.parent != transform)
			m_model = m_model.parent;
		m_modelRotation = m_model != null ? m_model.localRotation : Quaternion.identity;
		// the ground ray casts must not hit the rider itself
		foreach (Transform t in GetComponentsInChildren<Transform>())
			t.gameObject.layer = MyConst.Layers.IGNORE_RAYCAST;
	}

	/// <summary>
	/// LevelEnd (the finish) ends control, scoring and recording.
	/// </summary>
	public void SetState(PlayerState p_state)
	{
		if (p_state == PlayerState.LevelEnd && m_playerIndex == EPlayers.SINGLE)
			PlayerReplay.Record(transform, m_model, ModelID);
		m_state = p_state;
	}

	private void Update()
	{
		if (m_state == PlayerState.Dead)
			return;
		if (m_state == PlayerState.LevelEnd)
		{
			m_body.velocity *= Mathf.Clamp01(1f - 2f * Time.deltaTime);
			return;
		}

		PlayerInputDevice input = PlayerInput.Create(m_playerIndex);
		if (m_isModelSelectionEnabled)
		{
			SelectModel(input.AxisX);
			return;
		}
		if (Input.GetKeyDown(KeyCode.K))
		{
			Die("Self-destruction!");
			return;
		}

		float dt = Time.deltaTime;
		Vector3 heading = transform.forward;
		heading.y = 0f;
		heading = Quaternion.AngleAxis(input.AxisX * TURN_SPEED * dt, Vector3.up) * (heading.sqrMagnitude > 0.0001f ? heading.normalized : Vector3.forward);
		Vector3 velocity = m_body.velocity;
		RaycastHit hit = new RaycastHit();
		bool isGrounded = !(m_state == PlayerState.Air && m_airTime < MIN_AIR_TIME) &&
			Physics.Raycast(transform.position + Vector3.up, Vector3.down, out hit, 1f + DamperRadius + GROUND_TOLERANCE, ~MyConst.LayerMasks.IGNORE_RAYCAST_MASK);
		if (isGrounded)
		{
			if (m_state == PlayerState.Air && !Land(input.IsGrab))
				return;
			Vector3 normal = hit.normal;
			Vector3 forward = (heading - Vector3.Project(heading, normal)).normalized;
			float speed = Vector3.Dot(velocity, forward) + Vector3.Dot(Physics.gravity, forward) * dt;
			// sliding backwards: the rider turns round to face downhill
			if (speed < -0.5f)
			{
				forward = -forward;
				speed = -speed;
			}
			// "always accelerate" speeds up unless the player brakes
			float axisY = GUIMySettings.IsAlwaysAccelerate && input.AxisY >= 0f ? 1f : input.AxisY;
			speed += axisY * (axisY > 0f ? ACCELERATION : BRAKE) * dt;
			velocity = forward * Mathf.Clamp(speed * (1f - FRICTION * dt), 0f, MAX_SPEED);
			transform.rotation = Quaternion.LookRotation(forward, normal);
			m_state = PlayerState.Ground;
			if (input.IsJump && !m_isJumpHeld)
			{
				velocity += normal * JUMP_SPEED;
				m_state = PlayerState.Air;
				m_airTime = 0f;
				m_isGrabbed = false;
			}
		}
		else
		{
			if (m_state != PlayerState.Air)
			{
				m_state = PlayerState.Air;
				m_airTime = 0f;
				m_isGrabbed = false;
			}
			m_airTime += dt;
			m_isGrabbed |= input.IsGrab;
			transform.rotation = Quaternion.LookRotation(heading);
		}
		m_isJumpHeld = input.IsJump;
		m_body.velocity = velocity;
		if (m_model != null)
			m_model.localRotation = m_modelRotation * Quaternion.Euler(m_state == PlayerState.Air && input.IsGrab ? GRAB_TILT : 0f, 0f, 0f);
		if (m_playerIndex == EPlayers.SINGLE)
			PlayerReplay.Record(transform, m_model, ModelID);
	}

	/// <summary>
	/// Ends a jump: bails when the grab is still held, else scores it. False when the rider died.
	/// </summary>
	private bool Land(bool p_isGrabHeld)
	{
		if (p_isGrabHeld)
		{
			Die(MyConst.Messages.FAIL_GRABED_LANDING);
			return false;
		}
		if (m_airTime >= MIN_TRICK_AIR_TIME && GUILevelBase.InstanceLevelBase is GUITrickBase)
		{
			m_score += Mathf.RoundToInt(m_airTime * 10f) * (m_isGrabbed ? 300 : 100);
			GUITrickBase.Instance.ReportScore(m_playerIndex, m_score, m_isGrabbed ? "Grab" : "Jump");
		}
		return true;
	}

	/// <summary>
	/// A pushed axis steps the player's character through the unlocked ones and swaps the model.
	/// </summary>
	private void SelectModel(float p_axisX)
	{
		int step = p_axisX > 0.5f ? 1 : (p_axisX < -0.5f ? -1 : 0);
		if (step != 0 && !m_isSelectHeld)
		{
			bool[] isUnlocked = { true, DatabaseHelper.IsGolemUnlocked, DatabaseHelper.IsSchoolGirlUnlocked, DatabaseHelper.IsUCharUnlocked, DatabaseHelper.IsWerewolfUnlocked, DatabaseHelper.IsMonkeyUnlocked };
			int[] order = DatabaseHelper.SELECTED_INDEX_TO_CHARACTER_ID;
			int index = System.Array.IndexOf(order, ModelID);
			do
			{
				index = (index + step + order.Length) % order.Length;
			}
			while (!isUnlocked[order[index]]);
			DB.SetInt(DBVars.CharacterID(m_playerIndex), order[index]);

			Transform model = UtilityPlayer.InstantiatePlayerModel(DatabaseHelper.GetModelResourcePath(order[index]), GUIMySettings.Quality, true).transform;
			m_modelRotation = model.rotation;
			model.parent = transform;
			model.localPosition = m_model != null ? m_model.localPosition : Vector3.zero;
			model.localRotation = m_modelRotation;
			if (m_model != null)
				Destroy(m_model.gameObject);
			m_model = model;
		}
		m_isSelectHeld = step != 0;
	}

	private void OnPlayerOffRoad()
	{
		if (m_state != PlayerState.Dead)
			m_body.velocity *= 0.95f;
	}

	private void SuppressDeathMessage()
	{
		m_isDeathMessageSuppressed = true;
	}

	private void OnPlayerCollisionDeadlySurface()
	{
		Die("You crashed!");
	}

	/// <summary>
	/// Kills the rider once: state Dead, the message, a ragdoll in its place, and the level GUI told.
	/// </summary>
	private void Die(string p_message)
	{
		if (m_state == PlayerState.Dead || m_state == PlayerState.LevelEnd)
			return;
		m_state = PlayerState.Dead;
		GameOverMessage = m_isDeathMessageSuppressed ? "" : p_message;

		// the ragdoll: the model and the board (the model's, or a new one) below a root tagged
		// "DeadPlayer", the hips and the board with rigidbodies carrying on at the rider's speed
		GameObject dead = new GameObject("DeadPlayer");
		dead.tag = "DeadPlayer";
		dead.transform.position = transform.position;
		dead.transform.rotation = transform.rotation;
		if (m_model != null)
			m_model.parent = dead.transform;
		Transform hips = PlayerAnimationHelper.GetHipsBone(dead);
		Transform board = null;
		foreach (Transform bone in PlayerAnimationHelper.GetAllBones(dead))
		{
			if (bone.name == BOARD_NAME)
				board = bone;
		}
		if (board == null)
		{
			board = new GameObject(BOARD_NAME).transform;
			board.position = transform.position;
		}
		board.parent = dead.transform;
		foreach (Transform part in new Transform[] { hips, board })
		{
			if (part != null && part.GetComponent<Rigidbody>() == null)
				part.gameObject.AddComponent<Rigidbody>().velocity = m_body.velocity;
		}
		m_body.velocity = Vector3.zero;
		m_body.isKinematic = true;
		foreach (CameraFollow camera in FindObjectsOfType<CameraFollow>())
		{
			if (camera.target != null && camera.target.root == transform)
				camera.target = hips != null ? hips : dead.transform;
		}

		if (GUILevelBase.InstanceLevelBase != null)
			GUILevelBase.InstanceLevelBase.OnPlayerDeath(GameOverMessage, m_playerIndex);
	}
}
