/*
 * Picks, from a set of lock point transforms, the nearest one ahead of a moving position and the
 * nearest one behind it. GetLockPoints returns true only when both are found, which needs at least
 * two points.
 */
using UnityEngine;

public class PlayerMovementLocker : MonoBehaviour
{
    private const float MIN_DIST = 0.5F;

    [SerializeField]
    private Transform[] m_lockPoints = new Transform[0];

    public Transform[] LockPoints
    {
        get { return m_lockPoints; } 
        set { m_lockPoints = value; } 
    }

    public bool GetLockPoints(Vector3 p_position, Vector3 p_velocity, out Transform o_closestInMotionDir, 
                                                        out Transform o_closestInOppositeDir)
    {
        o_closestInMotionDir    = null;
        o_closestInOppositeDir  = null;

        if (LockPoints.Length >= 2)
        {
            // Squared distances compare the same as real distances and avoid square roots.
            float closestInMotionDirSqrMagn  = float.MaxValue;
            float closestInOppositeDirSqrMagn = float.MaxValue;

            for (int i = 0; i < m_lockPoints.Length; i++)
            {
                Vector3 dirPosToLockPoint   = m_lockPoints[i].position - p_position;
                float dirPosToLockPointSqrMagn   = dirPosToLockPoint.sqrMagnitude;

                // greater ==> same dir
                if (Vector3.Dot(dirPosToLockPoint, p_velocity) > MIN_DIST)
                {
                    // A point counts as ahead when the dot product of the offset and the velocity
                    // exceeds MIN_DIST, so the threshold scales with speed. Example: velocity
                    // (2,0,0) with offset (0.3,0,0) gives 0.6, ahead; offset (0.2,0,0) gives 0.4,
                    // behind. The identity check only matters if one transform appears twice in
                    // the array.
                    if (closestInMotionDirSqrMagn > dirPosToLockPointSqrMagn && o_closestInOppositeDir != m_lockPoints[i])
                    {
                        closestInMotionDirSqrMagn    = dirPosToLockPointSqrMagn;
                        o_closestInMotionDir         = m_lockPoints[i];
                    }
                }
                // lower ==> opposite dir or perpendicular not allowed
                else
                {
                    if (closestInOppositeDirSqrMagn > dirPosToLockPointSqrMagn && o_closestInMotionDir != m_lockPoints[i])
                    {
                        closestInOppositeDirSqrMagn  = dirPosToLockPointSqrMagn;
                        o_closestInOppositeDir       = m_lockPoints[i];
                    }

                }
            }

            if (o_closestInMotionDir != null && o_closestInOppositeDir != null)
            {
                return true;
            }
        }

        return false;
    }
}
