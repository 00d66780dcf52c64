/*
 * Exposes the player's animators through a static instance set in Awake, letting callers enable or
 * disable player animation.
 */
using UnityEngine;

public class AnimController : MonoBehaviour {
    
	public Animator playerAnimator;
	public Animator shockPlayerAnimator;

    public static AnimController LinkOnObj { get; private set; }

    void Awake() {
        LinkOnObj = this;
    }
    
    public void plAnimatorActive(bool active) {
        playerAnimator.enabled = active;
    }
}
