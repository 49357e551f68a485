/*
 * Builds a pedestrian model under this object at start. On its first trigger contact, it hands
 * that model's bones physics components scaled from the hitter's velocity, plays a pain sound and
 * stops waypoint movement. It then removes its own collider and animation components.
 */
using UnityEngine;

public class PedestrianController : MonoBehaviour {
    public WaypointRunner WaypointScript;
    public AudioClip[] PainSounds;
    public string GeneratorConfig;

    private bool m_isDead;

    public void Start() {
        Debug.LogWarning("TODO: Fix dead prefab!");

        // Without a generator config no model is built and the component disables itself.
        if (string.IsNullOrEmpty(GeneratorConfig)) {
            Debug.LogError("PedestrianController: Start: GeneratorConfig not set!");
            enabled = false;
            return;
        }

        var mdl = UtilityPlayer.InstantiatePedestrianModel(GeneratorConfig);

        // OnTriggerEnter later reads GetChild(0) as this model, so it relies on the model being
        // the first child.
        mdl.transform.parent = transform;
        mdl.transform.localPosition = Vector3.zero;
        mdl.transform.localRotation = Quaternion.identity;
        mdl.transform.localScale = Vector3.one;
    }

    private void OnTriggerEnter(Collider other) {
        // Waypoint movement stops on every trigger contact, even after death or before a model
        // exists.
        if (WaypointScript != null)
            WaypointScript.enabled = false;

        // The m_isDead flag and the child check keep the conversion to a single run, and only once
        // a model exists.
        if (m_isDead == false && transform.childCount > 0) {
            Vector3 vel = Vector3.zero;

            // Half of the hitter's velocity is passed on, so 10 m/s gives 5 m/s; a collider
            // without a rigidbody passes zero.
            if (other.rigidbody != null)
                vel = other.rigidbody.velocity * 0.5f;

            var pedMdl = transform.GetChild(0).gameObject;
            var hipsBone = PlayerAnimationHelper.GetHipsBone(pedMdl);

            PlayDeathSound();

            Debug.LogWarning("TODO: Fix dead prefab!");

            GameObject deadMdl = null;

            // save initial model pose and load dead model pose
            var initialModelPose = new PlayerAnimationPoseSaver(transform.parent);
            var modelDeadPose = new PlayerAnimationPoseDead();
            modelDeadPose.Apply(hipsBone);

            var allDeadModelBones = PlayerAnimationHelper.GetAllBones(deadMdl);
            var allPedModelBones = PlayerAnimationHelper.GetAllBones(pedMdl);

            // copy colliders, rigidbodies and joints
            foreach (var pedMdlBone in allPedModelBones) {

                // Bones pair by name, and break keeps only the first match for duplicate names.
                for (int i = 0; i < allDeadModelBones.Length; ++i) {

                    if (pedMdlBone.name == allDeadModelBones[i].name) {
                        PlayerAnimationHelper.CopyCollider(pedMdlBone, allDeadModelBones[i]);
                        PlayerAnimationHelper.CopyRigidBodyAndJoints(pedMdlBone, allDeadModelBones[i], vel);
                        break;
                    }
                }
            }
            PlayerAnimationHelper.ConnectDeadBodyJoints(allPedModelBones, hipsBone);

            // restore initial model pose
            initialModelPose.Apply(transform.parent);

            m_isDead = true;

            Destroy(collider);
            Destroy(this);
            Destroy(GetComponent<PedestrianAnimationController>());
            Destroy(GetComponentInChildren<Animation>());
        }
    }

    private void PlayDeathSound() {
        // With no clips it only logs; otherwise Random.Range's exclusive integer upper bound keeps
        // the index valid, and volume falls between 0.5 and 1.
        if (PainSounds == null || PainSounds.Length < 1) {
            Debug.LogError("PedestrianDeadSoundManager: sounds are not set properly!");
            return;
        }

        audio.PlayOneShot(PainSounds[Random.Range(0, PainSounds.Length)], Random.Range(0.5f, 1.0f));
    }
}
