using UnityEngine;

/// <summary>
/// Manages dead rigged model. Replaces model with extra dead model (falling).
/// </summary>
public class PlayerDeadAnimationManager : MonoBehaviour {

    /// <summary>
    /// Changes the dead pose after a number of hit messages.
    /// </summary>
    const int MAX_HIT_COUNT = 5;

    /// <summary>
    /// Counts hit message but ignores frequent hits.
    /// </summary>
    const float MIN_HIT_PAUSE = 0.4f;

    bool m_isDone;
    int m_hitNum;
    float m_lastHitTime = -1;

    /// <summary>
    /// Signals a hit with the car.
    /// </summary>
    void OnPlayerHitMessage(float pFactor) {

        // count hits but ignore the appbombardement sometime
        if (m_lastHitTime + MIN_HIT_PAUSE < Time.time) {
            m_lastHitTime = Time.time;
            m_hitNum++;

            if (m_hitNum > MAX_HIT_COUNT) {
                OnPlayerHitHard();
            }
        }
    }

    /// <summary>
    /// Actually changes the pose.
    /// </summary>
    void OnPlayerHitHard() {

        if (m_isDone == false) {

            var initialModelPose = new PlayerAnimationPoseSaver(transform.parent);
            var modelDeadPose = new PlayerAnimationPoseDead();
            modelDeadPose.Apply(transform);

            // disconnect arms or joint breaks automatically?
            // this code does not work really good, because the game engine computes the joint during animation every frame again
            var allBones = PlayerAnimationHelper.GetAllBones(transform);
            foreach (var bone in allBones) {
                var j = bone.GetComponentInChildren<CharacterJoint>();
                if (j != null) {
                    j.connectedBody = null;
                }
            }
            PlayerAnimationHelper.ConnectDeadBodyJoints(allBones, transform);

            // restore initial model pose
            initialModelPose.Apply(transform.parent);

            m_isDone = true;
            Destroy(this);
        }
    }
}
