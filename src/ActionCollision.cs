/*
 * Raises an inspector-set UnityEvent whenever this object's collider starts a physics collision.
 */
using UnityEngine;
using UnityEngine.Events;

public class ActionCollision : MonoBehaviour {
    [SerializeField]
    private UnityEvent onCollisionEnter = null;

    private void OnCollisionEnter(Collision col)
    {
        if (onCollisionEnter != null)
        {
            onCollisionEnter.Invoke();
        }
    }
}
