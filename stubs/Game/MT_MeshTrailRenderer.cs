// Stands in for the mesh trail asset's MT_MeshTrail.MT_MeshTrailRenderer (a trail on character models): no drawing.
using UnityEngine;

namespace MT_MeshTrail
{
    public class MT_MeshTrailRenderer : MonoBehaviour
    {
    }
}
