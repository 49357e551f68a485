/*
 * Computes the offset from a line segment to a point.
 */
using UnityEngine;

public class UtilityAlgebra
{
	public static Vector3 GetVectorToLine(Vector3 p_PointPos, Vector3 p_LinePos, Vector3 p_LineNormal)
	{
		// t = (P-L)·N / (N·N); P=(1,1,0), L=(0,0,0), N=(2,0,0) gives t=0.5 and the result (0,1,0).
		// Outside 0..1 the zero vector is returned.
		float t = (p_PointPos[0] * p_LineNormal[0] + p_PointPos[1] * p_LineNormal[1] + p_PointPos[2] * p_LineNormal[2] - p_LinePos[0] * p_LineNormal[0] - p_LinePos[1] * p_LineNormal[1] - p_LinePos[2] * p_LineNormal[2]) / (p_LineNormal[0] * p_LineNormal[0] + p_LineNormal[1] * p_LineNormal[1] + p_LineNormal[2] * p_LineNormal[2]);
		if (t > +1.0f || t < 0.0f)
		{
			return Vector3.zero;
		}
		return p_PointPos - (p_LinePos + p_LineNormal * t);
	}
}
