/*
 * Starts the first Animator state at a random, frame-aligned point in its first clip.
 */
using UnityEngine;

public class RandomAnimationFrame : MonoBehaviour {
	void Start () {
        Animator anim = GetComponent<Animator>();
        float frameRate = anim.runtimeAnimatorController.animationClips[0].frameRate;
        // With frameRate 30, a draw of 17.6 truncates to 17, giving a normalized time of 17/30.
        anim.Play(0, 0, (int)Random.Range(0f, frameRate) / frameRate);
	}
}
