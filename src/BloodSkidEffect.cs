/*
 * Adds blood decals and an explosion burst to a dead player's collisions, driven by the hit value
 * that the base CheckCollision returns. Any hit of zero or more lays a skid decal at the averaged
 * contact point, at most every 25ms and only after moving at least 0.125 units. Hits above zero
 * also spawn an explosion scaled by hit. From 0.5 they add a larger splat, and from 0.8 they also
 * break the guts effect. Decals appear only when DoDraw is set.
 */
using UnityEngine;

public class BloodSkidEffect : PlayerDeadHitDetector {

private const float REFRESH_TIME = 0.025f; // 25ms

private const float MIN_SKID_DIST = 0.125f; // minimal distance between two splats
private const float MAX_SKID_SCALE_V = 60f;
private const float MIN_SKID_SCALE_V = 0.3f;
private const float MAX_SKID_SCALE = 0.75f;

private const float MAX_PARENT_SCALE_DIFF = 3.0f;
/// <summary>
/// A surface's axis ratios must all lie between 1/3 and 3 for a decal to be parented to it.
/// </summary>
private const float MAX_PARENT_SCALE_DIFF_INV = 1.0f/MAX_PARENT_SCALE_DIFF;

private GameObject m_bloodSplatPrefab;
private GameObject m_deathStarExplosionPrefab;

private float m_lastSkidTime = 0;
private Vector3 m_lastSkidPos = Vector3.zero;

public bool DoDraw = false;

	protected override void Awake() {
		base.Awake();
		m_deathStarExplosionPrefab = (GameObject)Resources.Load("Effects/DeathStarExplosion");
		m_bloodSplatPrefab = (GameObject)Resources.Load("Effects/BloodSysPrefabs/BloodSplatPrefab");
	}

	protected override float CheckCollision(Collision collisionInfo)
	{
		float hit = base.CheckCollision( collisionInfo );
		if( hit  >=  0.0f)
		{
			if(m_lastSkidTime + REFRESH_TIME <= Time.time) // only update if the update time is exceeded (Draw max every 25ms)
			{
				Vector3 middle = Vector3.zero;
				Vector3 middleNormal = Vector3.zero;

				foreach(ContactPoint cpoint in collisionInfo.contacts) {
					middle += cpoint.point;
					middleNormal += cpoint.normal;
				}
				middle /= collisionInfo.contacts.Length;
				middleNormal /= collisionInfo.contacts.Length;

				// Both the time and the position are updated only here, so a skipped contact does
				// not restart the 25ms wait.
				if((m_lastSkidPos - middle).magnitude >= MIN_SKID_DIST) {
					m_lastSkidTime = Time.time;
					m_lastSkidPos = middle;
					// draw filling
					drawSkid( collisionInfo.transform, middleNormal, middle );
				}
			}
		}

		if (hit>0.0f)
		{
			if(hit >= 0.5f)
			{
				Vector3 middle = Vector3.zero;
				Vector3 middleNormal = Vector3.zero;

				foreach(ContactPoint cpoint in collisionInfo.contacts) {
					middle += cpoint.point;
					middleNormal += cpoint.normal;
				}
				middle /= collisionInfo.contacts.Length;
				middleNormal /= collisionInfo.contacts.Length;


				// The extra scale is added to the random scale: a hit of 0.6 adds 0.15. This splat
				// ignores the time and distance limits above.
				drawSkid( collisionInfo.transform, middleNormal, middle, hit * 0.25f );

				// Medium contact force: Blow off the player's blood from the inside - a lil
				if(hit >= 0.8f) {
					PlayerDeadGutsFX gutsFX = GetComponent<PlayerDeadGutsFX>();
					if(gutsFX != null) {
						gutsFX.Break();
					}
				}
			}

			GameObject deathStarExplosion = (GameObject)Instantiate(m_deathStarExplosionPrefab, transform.position, Quaternion.identity);
			deathStarExplosion.particleEmitter.worldVelocity = rigidbody.velocity;
			Vector3 rvel  = deathStarExplosion.particleEmitter.rndVelocity * hit;
			// Only x is tested, and the whole vector is replaced with (1,0,1), which drops any y
			// spread.
			if(rvel.x < 1.0f) {
				rvel = new Vector3(1,0,1);
			}
			deathStarExplosion.particleEmitter.rndVelocity =  rvel;
			// A hit of 0.25 halves the prefab's maxSize, but it never goes below minSize.
			float maxSize = deathStarExplosion.particleEmitter.maxSize * hit*2.0f;
			if(maxSize < deathStarExplosion.particleEmitter.minSize) {
				maxSize = deathStarExplosion.particleEmitter.minSize;
			}
			deathStarExplosion.particleEmitter.maxSize = maxSize ;

			float emission = deathStarExplosion.particleEmitter.maxEmission * hit;

			// Min and max are set to the same value, so the emitted count is fixed and never falls
			// below 15.
			if(emission < 15) {
				emission = 15;
			}

			deathStarExplosion.particleEmitter.minEmission = emission;
			deathStarExplosion.particleEmitter.maxEmission = emission;
		}
		return hit;
	}

	private void drawSkid(Transform pOtherTransform, Vector3 pNormalMiddle, Vector3 pContactMiddle) {
		// Throttled skid marks get no extra scale, only the random one.
		drawSkid (pOtherTransform, pNormalMiddle, pContactMiddle, 0);
	}

	private void drawSkid(Transform pOtherTransform, Vector3 pNormalMiddle, Vector3 pContactMiddle, float pExtraScaler) {
		if(DoDraw == false) {
			return;
		}

		GameObject blooddrop = (GameObject)Instantiate(m_bloodSplatPrefab, pContactMiddle + pNormalMiddle *0.05f, Quaternion.FromToRotation(Vector3.up, pNormalMiddle));
		float rotRand = Random.Range(0,20);
		blooddrop.transform.RotateAround(pContactMiddle, pNormalMiddle, rotRand);

		float scaleMax = MAX_SKID_SCALE;
		// Below speed 60 the limit shrinks in proportion: at speed 30, scaleMax is 0.375.
		if(rigidbody.velocity.magnitude < MAX_SKID_SCALE_V)
			scaleMax *= rigidbody.velocity.magnitude/MAX_SKID_SCALE_V;
		float decalScaleRand = Random.value*scaleMax + pExtraScaler;



		// Expresses velocity in the decal's local frame. The absolute x and z, floored at 0.3,
		// then stretch the decal along the direction of travel without letting either axis get
		// thinner than 0.3 of its scale.
		Vector3 wayDir = Quaternion.Inverse(blooddrop.transform.rotation) * rigidbody.velocity;
		wayDir.Normalize();
		wayDir.x = Mathf.Max(Mathf.Abs(wayDir.x), MIN_SKID_SCALE_V);
		wayDir.z = Mathf.Max(Mathf.Abs(wayDir.z), MIN_SKID_SCALE_V);

		Vector3 blooddropscale = new Vector3(
						blooddrop.transform.localScale.x * decalScaleRand,
						blooddrop.transform.localScale.y,
						blooddrop.transform.localScale.z * decalScaleRand);
		blooddropscale.x *= wayDir.x;
		blooddropscale.z *= wayDir.z;

		blooddrop.transform.localScale = blooddropscale;

		// set parent

		float diffx = Mathf.Abs(pOtherTransform.lossyScale.x / pOtherTransform.lossyScale.y);
		float diffz = Mathf.Abs(pOtherTransform.lossyScale.x / pOtherTransform.lossyScale.z);
		float diffxz =  Mathf.Abs(pOtherTransform.lossyScale.y /pOtherTransform.lossyScale.z);

		// Non-uniformly scaled parents would skew the decal, so in that case it stays unparented
		// in world space.
		if(diffx < MAX_PARENT_SCALE_DIFF && diffx > MAX_PARENT_SCALE_DIFF_INV &&
		   diffz < MAX_PARENT_SCALE_DIFF && diffz > MAX_PARENT_SCALE_DIFF_INV &&
		   diffxz < MAX_PARENT_SCALE_DIFF && diffxz > MAX_PARENT_SCALE_DIFF_INV ) {
			blooddrop.transform.parent = pOtherTransform;
		}
	}
}
