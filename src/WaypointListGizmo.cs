/*
 * Draws a green sphere and forward ray at each child while selected in the editor.
 */
using UnityEngine;

public class WaypointListGizmo : MonoBehaviour
{
    void OnDrawGizmosSelected()
    {
        Gizmos.color = Color.green;
        foreach (Transform t in transform)
        {
            Gizmos.DrawSphere(t.position, 0.75f);
            Gizmos.DrawRay(t.position, t.forward);
        }
    }
}
