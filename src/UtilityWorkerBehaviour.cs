using UnityEngine;

/// <summary>
/// An empty behaviour that runs coroutines for code that is not a MonoBehaviour itself.
/// </summary>
public class UtilityWorkerBehaviour : MonoBehaviour
{
    /// <summary>
    /// Creates a new GameObject with a new worker on every call. It dies with the scene
    /// unless the caller keeps it; callers destroy its gameObject when they are done.
    /// </summary>
    public static UtilityWorkerBehaviour GetWorker()
    {
        return new GameObject("UtilityWorker").AddComponent<UtilityWorkerBehaviour>();
    }
}
