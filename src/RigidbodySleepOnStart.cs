using UnityEngine;

public class RigidbodySleepOnStart : MonoBehaviour
{
	// Use this for initialization
    void Start ()
    {
        rigidbody.Sleep();
    }
}
