/*
 * Remembers the world position at Start and moves the object back there on request.
 */
using UnityEngine;

public class ReturnToPosition : MonoBehaviour {
	private Vector3 initPosition;
	public void Start() {
		initPosition = transform.position;
	}

	public void ReturnToPositionNow() {
		transform.position = initPosition;
	}
}
