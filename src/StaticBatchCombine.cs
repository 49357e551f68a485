/*
 * Statically batches the meshes under this object once, at start.
 */
using UnityEngine;

public class StaticBatchCombine : MonoBehaviour 
{
    void Start()
    {
        StaticBatchingUtility.Combine(gameObject);
    }
}
