using UnityEngine;

/// <summary>
/// Bone lookups on rigged character models and the copying of ragdoll parts (colliders,
/// rigidbodies, joints) from a dead-body template onto a model's bones.
/// </summary>
public static class PlayerAnimationHelper
{
	private static readonly string[] HIPS_BONE_NAMES = { "DEF-hips", "Bip001 Pelvis" };

	/// <summary>
	/// The model's hips bone (one of the rig's known hips names), or null.
	/// </summary>
	public static Transform GetHipsBone(GameObject p_model)
	{
		foreach (Transform bone in GetAllBones(p_model))
		{
			if (System.Array.IndexOf(HIPS_BONE_NAMES, bone.name) >= 0)
				return bone;
		}
		return null;
	}

	/// <summary>
	/// The model's transform and all transforms below it; empty for null.
	/// </summary>
	public static Transform[] GetAllBones(GameObject p_model)
	{
		return p_model != null ? GetAllBones(p_model.transform) : new Transform[0];
	}

	/// <summary>
	/// The transform and all transforms below it.
	/// </summary>
	public static Transform[] GetAllBones(Transform p_root)
	{
		return p_root.GetComponentsInChildren<Transform>();
	}

	/// <summary>
	/// Connects every loose CharacterJoint among the bones, except the hips', to the rigidbody of
	/// its nearest parent bone that has one.
	/// </summary>
	public static void ConnectDeadBodyJoints(Transform[] p_bones, Transform p_hips)
	{
		foreach (Transform bone in p_bones)
		{
			CharacterJoint joint = bone.GetComponent<CharacterJoint>();
			if (joint == null || bone == p_hips)
				continue;
			for (Transform parent = bone.parent; parent != null && joint.connectedBody == null; parent = parent.parent)
				joint.connectedBody = parent.GetComponent<Rigidbody>();
		}
	}

	/// <summary>
	/// Gives p_target a copy of p_source's sphere collider, if it has one.
	/// </summary>
	public static void CopyCollider(Transform p_target, Transform p_source)
	{
		SphereCollider source = p_source.GetComponent<SphereCollider>();
		if (source != null)
		{
			SphereCollider copy = p_target.gameObject.AddComponent<SphereCollider>();
			copy.center = source.center;
			copy.radius = source.radius;
		}
	}

	/// <summary>
	/// Gives p_target a copy of p_source's rigidbody (moving at p_velocity) and character joint,
	/// if it has them. The joint is connected later by ConnectDeadBodyJoints.
	/// </summary>
	public static void CopyRigidBodyAndJoints(Transform p_target, Transform p_source, Vector3 p_velocity)
	{
		Rigidbody body = p_source.GetComponent<Rigidbody>();
		if (body != null)
		{
			Rigidbody copy = p_target.gameObject.AddComponent<Rigidbody>();
			copy.mass = body.mass;
			copy.velocity = p_velocity;
		}
		CharacterJoint joint = p_source.GetComponent<CharacterJoint>();
		if (joint != null)
		{
			CharacterJoint copy = p_target.gameObject.AddComponent<CharacterJoint>();
			copy.breakForce = joint.breakForce;
			copy.breakTorque = joint.breakTorque;
		}
	}
}
