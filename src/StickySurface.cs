/*
 * Freezes any rigidbody that touches this surface, unless its name contains "Freebord". It clears
 * the body's velocities, makes it kinematic and turns off gravity.
 */
using UnityEngine;

public class StickySurface : MonoBehaviour 
{
    public bool DESTROY_AFTER_COLLISION = true;

	void OnTriggerEnter(Collider other)
	{
		collide(other.gameObject);
	}
	
	void OnCollisionEnter(Collision collisionInfo)
	{
		collide(collisionInfo.gameObject);
	}

    void OnTriggerStay(Collider other)
    {
        collide(other.gameObject);
    }

    void OnCollisionStay(Collision collisionInfo)
    {
        collide(collisionInfo.gameObject);
    }

    private void collide(GameObject pGo)
    {
		if (pGo.rigidbody != null && !pGo.name.Contains("Freebord"))
		{
			pGo.rigidbody.velocity = Vector3.zero;
	        pGo.rigidbody.angularVelocity = Vector3.zero;
			pGo.rigidbody.isKinematic = true;
	        pGo.rigidbody.useGravity = false;
            if (DESTROY_AFTER_COLLISION)
            {
                // Destroy takes effect later in the frame, so the rest of this method still runs;
                // with the flag set, only the first contact sticks.
                Destroy(this);
            }

		    CharacterJoint joint = pGo.GetComponent<CharacterJoint>();
			if (joint != null)
			{
                // don't break joints
				pGo.GetComponent<CharacterJoint>().breakForce = 1e10f;
				pGo.GetComponent<CharacterJoint>().breakTorque = 1e10f;

                // delete dead player blood effects
                Destroy(pGo.GetComponent<PlayerDeadGutsFX>());
                Destroy(pGo.GetComponent<BloodSkidEffect>());
			}
		}
    }
}
