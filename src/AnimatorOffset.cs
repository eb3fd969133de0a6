/*
 * Restarts the animator's current layer-0 clip at a random normalized time, so instances sharing a
 * clip start at different phases.
 */
using UnityEngine;

public class AnimatorOffset : MonoBehaviour
{
	void Start ()
	{
        Animator animator = GetComponent<Animator>();

        AnimatorClipInfo[] info = animator.GetCurrentAnimatorClipInfo(0);

        if(info.Length > 0)
            animator.Play(info[0].clip.name, 0, Random.value);
    }
}
