using UnityEngine;

public class AutoDestructer : MonoBehaviour
{
    public float TimeToLive = 15;

	// Use this for initialization
	void Start ()
    {
        Destroy(gameObject, TimeToLive);
	}
}
