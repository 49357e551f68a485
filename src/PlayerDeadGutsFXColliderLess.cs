using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Detects joint breaks and starts and guts effect (uses BreakCharacterNode_HQ).
/// Also replaces body with extra dead body (falling).
/// </summary>
public class PlayerDeadGutsFXColliderLess : MonoBehaviour {

    Vector3 m_relaxedStartLocalPos;
    List<Rigidbody> m_dependentBodies = new List<Rigidbody>();

    void Start() {
        m_relaxedStartLocalPos = transform.localPosition;

        var bodies = transform.GetComponentsInChildren<Rigidbody>();
        foreach (Rigidbody b in bodies) {
            if (b.transform != transform) {
                m_dependentBodies.Add(b);
            }
        }
    }

    void Update() {

        // remove NULL items
        for (int i = m_dependentBodies.Count-1; i >= 0; i--) {
            if (m_dependentBodies[i] == null) {
                m_dependentBodies.RemoveAt(i);
            }
            else {
                return; // first non-NULL reached
            }
        }

        // dependent bodies missing, break off the root body
        BreakJoint();
    }

    void BreakJoint() {
        // reset localPos to zero to avoid ANOMALY exception because world rigidbody is zero
        transform.localPosition = m_relaxedStartLocalPos;

        // destruct physics
        foreach (Joint j in transform.GetComponentsInChildren<Joint>()) Destroy(j);
        foreach (Rigidbody j in transform.GetComponentsInChildren<Rigidbody>()) Destroy(j);
        foreach (BloodSkidEffect decal in transform.GetComponentsInChildren<BloodSkidEffect>()) Destroy(decal);

        Destroy(this);
    }

}
