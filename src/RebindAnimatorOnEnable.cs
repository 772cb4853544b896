/*
 * Resets the assigned Animator's bindings and state on request, and on each enable when onEnable
 * is set.
 */
using UnityEngine;

public class RebindAnimatorOnEnable : MonoBehaviour {
	[SerializeField]
	private Animator animator;
	[SerializeField]
	private bool onEnable;

	public void OnEnable() {
		if (onEnable) {
			RebindAnimator();
		}
	}

	public void RebindAnimator() {
		animator.Rebind();
	}
}
