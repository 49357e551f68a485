/*
 * Detaches the object from its parent at start, but keeps that parent and its initial local pose
 * readable. The object destroys itself once the parent is destroyed.
 */
using UnityEngine;

public class UnparentOnStart : MonoBehaviour
{
    private Transform m_parent;
    private Vector3 m_initLocalPos;
    private Quaternion m_initLocalRot;

    public Transform Parent
    {
        get { return m_parent; }
    }

    public Vector3 InitLocalPos
    {
        get { return m_initLocalPos; }
    }

    public Quaternion InitLocalRot
    {
        get { return m_initLocalRot; }
    }

    void Awake()
    {
        // Captured in Awake so the values exist before Start detaches the object.
        m_parent = transform.parent;
        m_initLocalPos = transform.localPosition;
        m_initLocalRot = transform.localRotation;
    }

	// Use this for initialization
	void Start()
	{
        if (m_parent != null)
        {
            transform.parent = null;
        }
        else
        {
            Destroy(this);
        }
	}
	
    void Update()
    {
        if (m_parent == null)
        {
            Destroy(gameObject);
        }
    }
}
