/*
 * Emits a tinted blood particle burst from an emitter instance and turns particle collisions into
 * fading blood splats on nearby surfaces. EmitBlood stores the color, amount and lifetimes on the
 * instance's own script, and OnParticleCollision reads them later. Every eighth collision casts a
 * mostly downward ray and places a scaled, randomly rotated splat where it hits.
 */
using UnityEngine;

public class BloodParticleSystemScript : MonoBehaviour {
public GameObject BloodSplatPrefab;

public float spRandomLifeTime;
public float spLifeTime;
public float amount;
public Color bloodColor;
/// <summary>
/// Static, so the every-eighth-collision count is shared by all emitters, not kept per emitter.
/// </summary>
private static int currParticleCount;
private static int particlePerSplat = 8;

/// <summary>
/// Settings go to the instance's script, not this one. Emission, size and velocity are multiplied
/// in place, so a second call on the same instance compounds: amount 2 twice gives four times the
/// original emission.
/// </summary>
public void EmitBlood(GameObject partEmitterInstance, Vector3 pos, Vector3 dir,Color pBloodColor, float bloodAmount, float splatLifeTime, float splatMaxRandomLifeTime) {
	BloodParticleSystemScript bpss 		= partEmitterInstance.GetComponent<BloodParticleSystemScript>();
	ParticleRenderer 		  particleRenderer = partEmitterInstance.GetComponent<ParticleRenderer>();
	ParticleEmitter 		  particleEmitter = partEmitterInstance.GetComponent<ParticleEmitter>();


	bpss.spLifeTime = splatLifeTime;
	bpss.spRandomLifeTime = splatMaxRandomLifeTime;
	bpss.amount = bloodAmount;
	bpss.bloodColor = pBloodColor;

	particleRenderer.material.color = pBloodColor;
	// emitter settings
	particleEmitter.minEmission *= bloodAmount;
	particleEmitter.maxEmission *= bloodAmount;
	particleEmitter.minSize *= bloodAmount;
	particleEmitter.maxSize *= bloodAmount;
	particleEmitter.rndVelocity *= bloodAmount;

	particleEmitter.transform.position = pos;
	particleEmitter.transform.rotation = Quaternion.FromToRotation(Vector3.forward, dir);
	particleEmitter.Emit();
}

public void OnParticleCollision(GameObject other) {

	// create a smaller amount of blood splats for all particles
	currParticleCount++;
	if(currParticleCount >= particlePerSplat) {
		currParticleCount = 0;
		// random direction
		Vector3 randDir = new Vector3((Random.value-0.5f)*amount, -1-Random.value, (Random.value-0.5f)*amount);
		randDir.Normalize();

		// get collision by radnom ray
		RaycastHit collisionInfo;
		if(Physics.Raycast(transform.position, randDir, out collisionInfo, 100)) {
			if(BloodSplatPrefab) {
				GameObject go = (GameObject)Instantiate(BloodSplatPrefab, collisionInfo.point + collisionInfo.normal * 0.1f, Quaternion.FromToRotation(Vector3.up, collisionInfo.normal));
				go.GetComponent<MeshRenderer>().material.color = bloodColor;

				// Only x and z are scaled, by a value from 0 to amount, so the splat keeps its
				// thickness.
				float scaleRand = Random.value * amount;
				go.transform.localScale = new Vector3(go.transform.localScale.x * scaleRand, go.transform.localScale.y, go.transform.localScale.z * scaleRand);
				float rotRand = Random.Range(0,359);
				go.transform.RotateAround(collisionInfo.point, collisionInfo.normal, rotRand);
				go.GetComponent<BloodSplatFadeScript>().lifeTime = spLifeTime +  spRandomLifeTime * Random.value;
			}
			else {
				Debug.LogError("BloodSplatPrefab is not defined!");
			}
		}

	}
}

}
