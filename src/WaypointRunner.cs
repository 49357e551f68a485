/*
 * Moves the object at a fixed speed along a looping list of waypoints, blending its rotation by
 * progress along the current segment. Start places it on waypoint StartIndex. Update then heads
 * for the next index, wrapping to zero. With TeleportLast set, reaching the last waypoint jumps
 * straight back to the first.
 */
using UnityEngine;

public class WaypointRunner : MonoBehaviour
{
    private const float WAYPOINT_REACHED_DIST = 0.25f;

    public int StartIndex;
    public bool TeleportLast = true;
    public Transform[] Waypoints = new Transform[0];
    public float Velocity = 10.0f;

    private int m_currentIndex;
    private Quaternion m_startRotation;

    void Start()
    {
        if (Waypoints.Length == 0)
        {
            Debug.LogError("Waypoints are not defined for " + gameObject.name);
            return;
        }

        // The starting rotation is kept as an offset and is multiplied onto every later waypoint
        // blend.
        m_startRotation = transform.rotation;
        transform.position = Waypoints[StartIndex].position;
        transform.rotation = Waypoints[StartIndex].rotation;
        m_currentIndex = StartIndex;
    }

    void Update()
    {
        if (Waypoints.Length == 0)
        {
            Debug.LogError("Waypoints are not defined for " + gameObject.name);
            return;
        }

        if (TeleportLast && m_currentIndex == Waypoints.Length - 1)
        {
            transform.position = Waypoints[0].position;
            transform.rotation = Waypoints[0].rotation;
            m_currentIndex = 0;
        }

        int nextIndex = getNextIndex(m_currentIndex);
        var target = Waypoints[nextIndex].position;

        // Coming within 0.25 units counts as arrival, so the target moves on one waypoint in this
        // same frame.
        if ((target - transform.position).magnitude < WAYPOINT_REACHED_DIST)
        {
            m_currentIndex = nextIndex;
            nextIndex = getNextIndex(m_currentIndex);
            target = Waypoints[nextIndex].position;
        }

        Vector3 delta = target - transform.position;
        Vector3 deltaNorm = delta.normalized;
        
        Vector3 velocityVector = Velocity * deltaNorm * Time.deltaTime;
        
        // Clamps the step so the object lands on the target instead of overshooting it. For
        // example, speed 10 over 0.1 s gives a 1-unit step, so with 0.6 left the object moves 0.6.
        if (velocityVector.sqrMagnitude <= delta.sqrMagnitude)
        {
            transform.position += velocityVector;
        }
        else
        {
            transform.position += delta;
        }

        float percentage = delta.magnitude / (target - Waypoints[m_currentIndex].position).magnitude;
        // Inverted so 0 means just left the current waypoint and 1 means at the next one.
        percentage = 1.0f - Mathf.Clamp(percentage, 0.0f, 1.0f);
        transform.rotation = Quaternion.Lerp(Waypoints[m_currentIndex].rotation, Waypoints[nextIndex].rotation, percentage) * m_startRotation;
    }

    void OnDrawGizmosSelected()
    {
        Gizmos.color = Color.yellow;
        Gizmos.DrawSphere(transform.position, 0.5f);
    }

    private int getNextIndex(int pCurrIndex)
    {
        int next = pCurrIndex + 1;

        if (next >= Waypoints.Length)
        {
            next = 0;
        }

        return next;
    }
}
