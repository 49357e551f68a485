/*
 * Destroys its whole object as soon as it awakens.
 */
using UnityEngine;

public class DebugScript : MonoBehaviour
{
    void Awake()
    {
        Destroy(gameObject);
    }
}
