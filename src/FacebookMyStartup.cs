/*
 * Destroys its own GameObject as soon as it wakes.
 */
using UnityEngine;

public class FacebookMyStartup : MonoBehaviour
{
    public static bool IsInitCompleted { get; private set; }
    void Awake()
    {
        Destroy(gameObject);
    }
}
