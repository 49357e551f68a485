/*
 * Main-menu camera that smoothly moves toward the preset position and rotation for the current
 * state, adding a slow Perlin-noise sway to the rotation. SetState only picks the target; Update
 * does all motion each frame and also pushes the field of view to the global shader value.
 */
using UnityEngine;

public class MainMenuCamera : MonoBehaviour
{
	public enum State
	{
		STATE_DEFAULT = 0,
		STATE_TV
	};
    private static MainMenuCamera s_instance = null;

    private float m_mouseRotSpeed = -1;
    private float MOUSE_ROTATION_SPEED
    {
        get
        {
            if (m_mouseRotSpeed == -1)
            {
                m_mouseRotSpeed = 700.0f / Screen.width;
            }
            return m_mouseRotSpeed;
        }
    }

    private const float ZOOM_IN_TIME = 3.0f;

    private const float RANDOM_MOVEMENT_SPEED = 0.2f;
    private const float RANDOM_MOVEMENT_AMOUNT = 15.0f;

    private Vector3 m_currCamV = Vector3.zero;
    private const float CAM_ROT_SMOOTH_TIME = 1.0f;
    private float CAM_V_SMOOTH_TIME
    {
        get
        {
            switch(m_currentState)
            {
                // The TV view is reached about ten times faster than the default view.
                case State.STATE_DEFAULT: return 1.0f;
                case State.STATE_TV: return 0.1f;
            }

            return 1.0f;
        }
    }

    /// <summary>
    /// Indexed by the State value, so both arrays need one entry per state, in enum order.
    /// </summary>
    private Vector3[] CAM_POS_ARRAY = 
        {
        new Vector3(-21.2f, 149.1f, 62.3f),
        new Vector3(-32.8579f, 145.3586f, 56.9153f)
    };
    private Quaternion[] CAM_ROT_ARRAY =
        {
        Quaternion.Euler(1.2f, 215.4f, 0.0f),
        Quaternion.Euler(357.9601f, 221.5751f, 0.0f)
    };

    private State m_currentState;

    private void Update()
    {
        // get current anchor
        Vector3 camPos = CAM_POS_ARRAY[(int)m_currentState];
        Quaternion camRot = CAM_ROT_ARRAY[(int)m_currentState];

        // randomization
        float randX = (Mathf.PerlinNoise(RANDOM_MOVEMENT_SPEED * Time.realtimeSinceStartup, 1.0f) - 0.5f) * RANDOM_MOVEMENT_AMOUNT;
        float randY = (Mathf.PerlinNoise(1.0f, RANDOM_MOVEMENT_SPEED * Time.realtimeSinceStartup) - 0.5f) * RANDOM_MOVEMENT_AMOUNT;
        Quaternion rotRand = Quaternion.Euler(randX, randY, 0.0f);

        camRot *= rotRand;

        // smooth position, rotation
        transform.position = Vector3.SmoothDamp(transform.position, camPos, ref m_currCamV, CAM_V_SMOOTH_TIME);
        // Using deltaTime as the Slerp fraction closes the same share of the remaining angle each
        // frame, so rotation eases in rather than arriving at a fixed time.
        transform.rotation = Quaternion.Slerp(transform.rotation, camRot, CAM_ROT_SMOOTH_TIME * Time.deltaTime);

        UtilityGameObject.SetCameraFOVGlobalShader(camera.fieldOfView);
    }

    public static MainMenuCamera Instance
    {
        get
        {
            if (s_instance == null)
            {
                // The component is attached to whichever camera is tagged main at the time of
                // first access.
                s_instance = Camera.main.gameObject.AddComponent<MainMenuCamera>();
            }
            return s_instance;
        }
    }

    public void SetState(State state)
    {
        m_currentState = state;
    }
}
