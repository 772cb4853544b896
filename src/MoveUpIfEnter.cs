/*
 * Lifts any collider entering this trigger straight up by a whole-number distance in world units.
 */
using UnityEngine;

public class MoveUpIfEnter : MonoBehaviour {
	[SerializeField]
	private int moveUpDistance;

	public void OnTriggerEnter(Collider other) {
		other.transform.position = other.transform.position + Vector3.up * moveUpDistance;
	}
}
