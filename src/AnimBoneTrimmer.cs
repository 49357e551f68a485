/*
 * While the animator's integer "pose" parameter equals the chosen pose, adds a fading rotation
 * offset to this object's local rotation each frame after animation has run. The offset fades in
 * while the pose is active and fades out after it ends.
 */
using UnityEngine;

/// <summary>
/// Adds a rotation offset to a bone after the animation update
/// while the animator is in a target pose.
/// </summary>
public class AnimBoneTrimmer : MonoBehaviour {

    private const string POSE_ID = "pose";

    //---------------------
    // PUBLIC
    //---------------------

    [SerializeField]
    private Animator m_animator = null;

    [SerializeField]
    private Vector3 m_eulerRotDelta = Vector3.zero;

    [SerializeField]
    private EAnim m_targetPose = EAnim.UNDEFINED;

    [SerializeField]
    private float m_fadeDuration = 0.3f;

    //---------------------
    // PRIVATE
    //---------------------

    private float m_fade = 0;

    private int m_targetPoseInt = -1;

    private void Start() {
        // check for error
        if (m_animator == null) {
            Debug.LogError("AnimBoneTrimmer: animator was not set!");
            // Bad setup only disables the component; Start still goes on to compute
            // m_targetPoseInt.
            enabled = false;
        }

        if (m_targetPose == EAnim.UNDEFINED) {
            Debug.LogError("AnimBoneTrimmer: target pose was not set!");
            enabled = false;
        }

        // transform to int to save resources
        m_targetPoseInt = (int)m_targetPose;
    }

    private void LateUpdate() {

        if (m_animator == null) {
            Destroy(this);
            return;
        }

        int animPose = m_animator.GetInteger(POSE_ID);
        // m_fadeDuration acts as a rate per second rather than a duration: at 0.3 the fade climbs
        // from 0 to 1 in about 3.3 seconds.
        if (animPose == m_targetPoseInt) {
            // override animation

            // fade to 1
            m_fade = Mathf.Min(m_fade + m_fadeDuration * Time.deltaTime, 1f);

            // add rotation
            transform.localEulerAngles += m_eulerRotDelta * m_fade;

        } else if (m_fade > 0.025f) {

            // fade to 0
            m_fade = Mathf.Max(m_fade - m_fadeDuration * Time.deltaTime, 0f);

            transform.localEulerAngles += m_eulerRotDelta * m_fade;

        } else {
            // Once the fade drops below 0.025 it snaps to 0 and no offset is added.
            m_fade = 0;
        }
    }
}
