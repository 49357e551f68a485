/*
 * Samples a curve built from four points at time t and derives a rectangle from the stored one.
 */
using UnityEngine;

public class BezierRects
{
	private Rect m_rect;
	private Bezier m_bezier;

	public BezierRects(Rect p_rect, Vector3 p_1, Vector3 p_2, Vector3 p_3, Vector4 p_4)
	{
		m_rect = p_rect;
		m_bezier = new Bezier(p_1, p_2, p_3, (Vector3)p_4);
	}

	// x and y of the curve point give the center, z scales the size
	public Rect GetRectAtTime(float t)
	{
		Vector3 point = m_bezier.GetPointAtTime(t);
		Rect rect = new Rect(m_rect);
		rect.width *= point.z;
		rect.height *= point.z;
		// The center is set after scaling; setting it first would leave the rect off-center once
		// width and height changed.
		rect.center = new Vector2(point.x, point.y);
		return rect;
	}
}
