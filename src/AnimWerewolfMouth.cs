/*
 * Sets the mouth bone's local rotation each frame, starting from its rotation at Start. It blends
 * between a noise-driven idle wobble and a fixed open angle for the bomb-throw pose. The blend
 * weight rises while the animator's "pose" parameter is the throw pose and falls otherwise. The
 * result replaces the animated rotation rather than adding to it.
 */
using UnityEngine;

/// <summary>
/// Overrides the mouth bone animation when werewolf is 
/// in certain animation poses.
/// </summary>
public class AnimWerewolfMouth : MonoBehaviour {

    //---------------------
    // CONSTANTS
    //---------------------

    private const string POSE_ID = "pose";
    /// <summary>
    /// This is the fade change per second, so a full fade in or out takes about 0.69 seconds.
    /// </summary>
    private const float FADE_DURATION = 1.45f;
    /// <summary>
    /// Perlin noise returns 0 to 1, so the idle wobble reaches up to 30 degrees about z, and the
    /// noise is sampled at half the rate of time.
    /// </summary>
    private const float IDLE_RANDOMITY = 30f;
    private const float IDLE_RANDOMITY_SPEED = 0.5f;

    //---------------------
    // PUBLIC
    //---------------------

    [SerializeField]
    private Animator m_animator = null;

    //---------------------
    // PRIVATE
    //---------------------

    readonly Vector3 BOMB_EULER = Vector3.forward * 255f;

    private Vector3 m_initRotation;

    private int m_bombPoseInt = (int)WWAnimState.THROW_BOMB;
    private int m_grab01PoseInt = (int)WWAnimState.GRAB_1;
    private int m_grab02PoseInt = (int)WWAnimState.GRAB_2;
    private int m_landPoseInt = (int)WWAnimState.LAND;

    private float m_fade = 0;

    private void Start() {
        // check for error
        if (m_animator == null) {
            Debug.LogError("AnimBoneOverrider: animator was not set!");
            enabled = false;
        }

        m_initRotation = transform.localEulerAngles;
    }

    private void LateUpdate() {


        if (m_animator == null) {
            Destroy(this);
            return;
        }

        int animPose = m_animator.GetInteger(POSE_ID);
        if (animPose == m_bombPoseInt) {
            // override bomb animation

            // fade to 1
            m_fade = Mathf.Min(m_fade + FADE_DURATION * Time.deltaTime, 1f);

        } else if (m_fade > 0.025f) {

            // fade to 0
            m_fade = Mathf.Max(m_fade - FADE_DURATION * Time.deltaTime, 0f);

        } else {
            m_fade = 0;
        }

        // create idle offset
        var idleOffsetEuler = (1f - m_fade) * Vector3.forward * Mathf.PerlinNoise(Time.time * IDLE_RANDOMITY_SPEED, 1f) * IDLE_RANDOMITY;

        // move mouth less when in certain animations
        if (m_grab01PoseInt == animPose || m_grab02PoseInt == animPose || m_landPoseInt == animPose) {
            // During the grab and land poses the wobble is cut to at most 9 degrees; at full fade
            // the rotation is exactly BOMB_EULER.
            idleOffsetEuler *= 0.3f;
        }

        // set rotation
        transform.localEulerAngles = Vector3.Slerp(
            m_initRotation + idleOffsetEuler, 
            BOMB_EULER, m_fade);
    }
}
