/*
 * On click, sends each active ReturnToPosition found under this object's parent at Start back to
 * its start; the object needs a parent.
 */
using UnityEngine;

public class ReturnToPositionManager : MonoBehaviour {
	private ReturnToPosition[] returnToPositionArray;
	private void Start () {
		Transform parent = transform.parent;
		returnToPositionArray = parent.GetComponentsInChildren<ReturnToPosition>();
	}
	
	public void OnClick() {
		foreach (ReturnToPosition item in returnToPositionArray)
		{
			item.ReturnToPositionNow();
		}
	}
}
