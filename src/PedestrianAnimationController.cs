/*
 * On the first frame a child Animation exists, sets it to loop, swaps in and restarts CustomAnim
 * when assigned, ensures something plays, then disables itself so this setup runs only once.
 */
using UnityEngine;

public class PedestrianAnimationController : MonoBehaviour
{
    public AnimationClip CustomAnim;

    private void Update() {
        var anim = GetComponentInChildren<Animation>();

        if (anim != null) {
            anim.wrapMode = WrapMode.Loop;

            if (CustomAnim != null) {
                anim.AddClip(CustomAnim, CustomAnim.name);
                anim.clip = CustomAnim;

                anim.Stop();
                anim.Play();
            }

            if (anim.isPlaying == false)
                anim.Play();

            enabled = false;
        }
    }
}
