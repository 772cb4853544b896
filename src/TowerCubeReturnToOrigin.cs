/*
 * While no camera renders this object, its rigidbody velocity shrinks by a tenth each frame. If
 * the main camera is also within 70 units, the object moves toward origin at 100 units per second.
 */
using UnityEngine;

public class TowerCubeReturnToOrigin : MonoBehaviour
{
    [SerializeField] Transform origin;
    private bool visible = false;
    Camera cameraMain;
    Rigidbody mRigidBody;
    float speed = 100f;
    float distanceToFocus = 70f;
    bool isFocused = true;

    public void OnBecameVisible()
    {
        visible = true;
        Debug.Log("OnBecameVisible " + name);
    }

    public void OnBecameInvisible()
    {
        visible = false;
        Debug.Log("OnBecameInvisible " + name);
    }

    void Update()
    {
        if(cameraMain == null)
        {
            cameraMain = Camera.main;
        }

        if (isFocused && !visible && Vector3.Distance(cameraMain.transform.position, transform.position) < distanceToFocus)
        {
            transform.position = Vector3.MoveTowards(transform.position, origin.position, speed * Time.deltaTime);
        }

        if (!visible)
        {
            if (mRigidBody == null)
            {
                mRigidBody = GetComponent<Rigidbody>();
            }
            if (mRigidBody != null)
            {
                // The decay is per frame, not per second: ten invisible frames leave 0.9^10 of the
                // speed, about 35%.
                mRigidBody.velocity = mRigidBody.velocity * 0.9f;
            }
        }
    }
}
