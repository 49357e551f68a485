using UnityEngine;

/// <summary>
/// Script, that disables InteractiveCloth for a short time in the beginning.
/// This allows to preload the level. Otherwise some cloths start moving immediately
/// and that's not a performance-problem.
/// </summary>
[RequireComponent(typeof(InteractiveCloth))]
public class InteractiveClothLateStart : MonoBehaviour
{
    private InteractiveCloth mCloth;

	// Use this for initialization
	void Awake()
    {
        mCloth = GetComponent<InteractiveCloth>();
        if (mCloth == null)
        {
            Debug.LogError("InteractiveClothLateStart: no InteractiveCloth component attached!");
            Destroy(this);
            return;
        }

        mCloth.enabled = false;
    }

    void Update()
    {
        mCloth.enabled = Time.timeScale > 0.1f;
    }
}
