/*
 * On start, gives this object's Animator a random playback speed between min and max and copies
 * that speed to the first Animator found under its first child.
 */
using UnityEngine;

public class ChangeAnimatorVelocityRandom : MonoBehaviour {
	private Animator animatorToChange;
	private Animator animatorChild;
	[SerializeField]
	private float min = 0.3f;
	[SerializeField]
	private float max = 2f;
	private int numberOfLayers = 2;
	void Start () {
		if (animatorToChange == null) {
			animatorToChange = GetComponent<Animator>();
		}

		if (animatorChild == null) {
			animatorChild = transform.GetChild(0).GetComponentInChildren<Animator>();
		}
		
		ChangeAnimatorVelocity();
	}
	
	private void ChangeAnimatorVelocity() {
		// The float overload includes both ends, so the defaults give a speed from 0.3 to 2.
		animatorToChange.speed = Random.Range(min, max);
		if (animatorChild != null) {
			animatorChild.speed = animatorToChange.speed;
		}
	}
}
