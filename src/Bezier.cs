using UnityEngine;

/// <summary>
/// A cubic Bezier curve from p0 to p3 with the control points p1 and p2.
/// </summary>
public class Bezier
{
    private Vector3 m_p0;
    private Vector3 m_p1;
    private Vector3 m_p2;
    private Vector3 m_p3;

    /// <summary>
    /// The curve starts at p_0, ends at p_3 and is pulled towards p_1 and p_2.
    /// </summary>
    public Bezier(Vector3 p_0, Vector3 p_1, Vector3 p_2, Vector3 p_3)
    {
        m_p0 = p_0;
        m_p1 = p_1;
        m_p2 = p_2;
        m_p3 = p_3;
    }

    /// <summary>
    /// The point at p_t in 0..1; exactly p0 at 0 and exactly p3 at 1.
    /// </summary>
    public Vector3 GetPointAtTime(float p_t)
    {
        float u = 1f - p_t;
        return (u * u * u) * m_p0 + (3f * u * u * p_t) * m_p1 + (3f * u * p_t * p_t) * m_p2 + (p_t * p_t * p_t) * m_p3;
    }
}
