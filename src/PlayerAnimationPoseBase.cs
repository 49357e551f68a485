/*
 * Base for poses that Apply sets through a hips bone transform.
 */
using UnityEngine;

public abstract class PlayerAnimationPoseBase {
    public abstract void Apply( Transform HipsBone );
}
