using UnityEngine;

/// <summary>
/// Detects joint breaks and starts and guts effect (uses BreakCharacterNode_HQ).
/// Also replaces body with extra dead body (falling).
/// </summary>
public class PlayerDeadGutsFX : MonoBehaviour {

    /// <summary>
    /// The force transmitted to the joint in a single step that will cause the joint to break
    /// </summary>
    public float BreakForce = 25.0f;

    private Vector3 m_relaxedStartLocalPos;
    private float m_relaxedStartLength;
    private bool m_isGoreEnabled = true;

    public void GoreOFF() {
        BreakForce = Mathf.Infinity;
        ActivateBreakForce();
        m_isGoreEnabled = false;
    }

    public void Break() {
        // Checks whether the transform object contains the specified string
        if (m_isGoreEnabled && transform.name.Contains("Head")) {
            OnJointBreak(0);
        }
    }

    public void ActivateBreakForce() {
        // Applies the break force to the joint of this limb
        CharacterJoint joint = GetComponent<CharacterJoint>();
        if (joint) {
            joint.breakForce = BreakForce;
        }
    }

    void Start() {
        m_relaxedStartLocalPos = transform.localPosition;
        m_relaxedStartLength = m_relaxedStartLocalPos.magnitude;
    }

    void Update() {

        // wait for joints to break by physics engine
        if (m_isGoreEnabled) {

            if (m_relaxedStartLength + 1.0f < transform.localPosition.magnitude) {
                // destruct this by node break physics
                OnJointBreak(0);
            }
        }
    }

    void OnJointBreak(float breakForce) {

        if (m_isGoreEnabled) {

            gameObject.SendMessageUpwards("OnPlayerHitHard");
            // destruct this by node break physics
            Break(transform, m_relaxedStartLocalPos);

            // enable all blood flow and blood decals
            var bloodFlows = transform.root.GetComponentsInChildren<BloodFlowScript>(false);
            foreach (var bloodFlow in bloodFlows) {
                bloodFlow.enabled = true;
            }
            var decals = transform.root.GetComponentsInChildren<BloodSkidEffect>(false);
            foreach (var decal in decals) {
                decal.DoDraw = true;
            }

            // spawn guts effect
            GameObject gutsFX = (GameObject)GameObject.Instantiate(Resources.Load("Effects/GutsFX"), transform.position, Quaternion.identity);
            gutsFX.transform.parent = transform.parent;
            Object.Destroy(gutsFX, 12.0f);

            Destroy(this);
        }
    }

    static void Break(Transform transform, Vector3 RelaxedStartLocalPos) {

        // reset localPos to zero to avoid ANOMALY exception because world rigidbody is zero
        transform.localPosition = RelaxedStartLocalPos;

        // do not render this node, do not ask me why, it is a kind of master node or somesuch, if this is visible WireFrame artefacts can be seen on the
        // guts and hands texure when it breaks and comes off the player. So lets not render it, we may gave it but we cant see it ;)
        transform.localScale = Vector3.zero;

        // destruct physics
        foreach (var j in transform.GetComponentsInChildren<Collider>()) Destroy(j);
        foreach (var j in transform.GetComponentsInChildren<Joint>()) Destroy(j);
        foreach (var j in transform.GetComponentsInChildren<Rigidbody>()) Destroy(j);
        foreach (var decal in transform.GetComponentsInChildren<BloodSkidEffect>()) Destroy(decal);
    }
}
