/*
 * Raises an event on each frame the Escape key goes down, which on Android is also the Back
 * button.
 */
using UnityEngine;
using UnityEngine.Events;

public class PushBackAction : MonoBehaviour {
    [SerializeField]
    private UnityEvent onBackPushed = null;
     void Start () {
		
	}
	
	void Update () {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            if (onBackPushed != null) {
                onBackPushed.Invoke();
            }
        }
	}
}
