/*
 * Lets the pointer drag an object across a plane facing the camera, through EventTrigger callbacks
 * that Awake registers. BeginDrag records the object's starting position and hit point, makes the
 * rigidbody kinematic and starts a per-frame coroutine. Drag and EndDrag only refresh the pointer
 * data and the dragging flag that the coroutine reads. Each frame the coroutine offsets the object
 * by how far the hit point has moved, masked by filterMovement, then applies a depth correction.
 * PointerUp ends the loop and hands the body back to physics.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.EventSystems;
using UnityEngine.Events;

public class TowerCubeDrag : MonoBehaviour
{
    [SerializeField] Transform origin;
    [SerializeField] float distanceGround;

    [SerializeField] Transform objectToMove;

    Vector3 _worldInitPosition;
    Vector3 _worldInitHitPosition;
    Vector3 _actualWorldHitPosition;

    float previousMass;
    Rigidbody mRigidbody;
    BoxCollider mCollider;

    [SerializeField] private bool resetRotationAtDrag = true;
    [SerializeField] public bool initRotationWithInitValues = true;
    [SerializeField] public Vector3 rotationToResetDrag = Vector3.right * -90f;

    //auxiliar variables to control drag states.
    PointerEventData pointerData;
    bool isPointerDown;
    bool isDragging;

    //Move to z origin;
    Camera cameraMain;
    [SerializeField] Vector3 filterOrigin = new Vector3(0,0,1);
    float minDistanceZToOrigin = 0.1f;
    float moveToOriginSpeedMultiplier = 10f;

    //Filter movement
    [SerializeField] Vector3 filterMovement = new Vector3(1, 1, 0);

    public void Awake()
    {
        if (initRotationWithInitValues)
        {
            // Taking the starting rotation here overrides the inspector value, so each drag snaps
            // the object back to how it was placed in the scene.
            rotationToResetDrag = transform.rotation.eulerAngles;
        }

        // An existing EventTrigger is reused, so these entries are appended to any already
        // configured on it.
        EventTrigger trigger = GetComponent<EventTrigger>();

        if (trigger == null)
        {
            trigger = gameObject.AddComponent<EventTrigger>();
        }

        EventTrigger.Entry entry = new EventTrigger.Entry();
        entry.eventID = EventTriggerType.BeginDrag;
        entry.callback.AddListener((data) => { OnBeginDrag(data); });
        trigger.triggers.Add(entry);

        entry = new EventTrigger.Entry();
        entry.eventID = EventTriggerType.Drag;
        entry.callback.AddListener((data) => { OnDrag(data); });
        trigger.triggers.Add(entry);

        entry = new EventTrigger.Entry();
        entry.eventID = EventTriggerType.EndDrag;
        entry.callback.AddListener((data) => { OnEndDrag(data); });
        trigger.triggers.Add(entry);

        // PointerUp, not EndDrag, clears isPointerDown; between the two events the coroutine keeps
        // running and only the depth correction applies.
        entry = new EventTrigger.Entry();
        entry.eventID = EventTriggerType.PointerUp;
        entry.callback.AddListener((data) => { OnPointerUp(data); });
        trigger.triggers.Add(entry);
    }

    public void OnBeginDrag(BaseEventData data)
    {
        if (resetRotationAtDrag)
        {
            transform.rotation = Quaternion.Euler(rotationToResetDrag);
        }

        isDragging = true;
        pointerData = data as PointerEventData;

        // The world point where the press ray first hit; later hit points are measured against it.
        _worldInitHitPosition = pointerData.pointerPressRaycast.worldPosition;

        if (objectToMove == null) objectToMove = transform;

        _worldInitPosition = objectToMove.position;



        //Start dragging //////////////////////////////////
        if (mRigidbody == null)
        {
            mRigidbody = objectToMove.GetComponent<Rigidbody>();
        }

        if (mRigidbody != null)
        {
            previousMass = mRigidbody.mass;
            // Kinematic while held so gravity and collisions do not move the body against the
            // positions written each frame; OnPointerUp sets it back to non-kinematic.
            mRigidbody.isKinematic = true;
        }

        isPointerDown = true;
        StopCoroutine(OnHoldingObject());
        StartCoroutine(OnHoldingObject());
    }

    public void OnDrag(BaseEventData data)
    {
        pointerData = data as PointerEventData;
    }

    public void OnEndDrag(BaseEventData data)
    {
        pointerData = data as PointerEventData;
        isDragging = false;
    }

    public IEnumerator OnHoldingObject()
    {
        while (isPointerDown)
        {
            if (isDragging)
            {
                Ray ray = Camera.main.ScreenPointToRay(pointerData.position);

                GameObject goPointerPress = pointerData.pointerPress;
                if (goPointerPress != null)
                {
                    Collider collider = goPointerPress.GetComponent<Collider>();

                    RaycastHit hit;

                    // The pressed object's own collider is tried first, up to 100 units along the
                    // ray; once the pointer has moved off it, the plane below is used instead.
                    if (collider.Raycast(ray, out hit, 100f))
                    {
                        _actualWorldHitPosition = hit.point;
                    }
                    else
                    {
                        if (cameraMain == null)
                        {
                            cameraMain = Camera.main;
                        }

                        //Bad solution to get the plane that crosses the original object, and future hit points.
                        Vector3 majorPositionReference = goPointerPress.transform.position;
                        // These three points give a plane through the pressed object's position,
                        // spanned by the camera's right and up axes, so the plane faces the
                        // camera.
                        Plane plane = new Plane(majorPositionReference, majorPositionReference + 5f * cameraMain.transform.right, majorPositionReference + 5f * cameraMain.transform.up);
                        plane.Flip();

                        //Hit point in Plane
                        Ray rayHit = cameraMain.ScreenPointToRay(pointerData.position);

                        float distanceRayHit = 0f;
                        if (plane.Raycast(rayHit, out distanceRayHit))
                        {
                            _actualWorldHitPosition = rayHit.GetPoint(distanceRayHit);
                        }
                        else
                        {
                            // On a miss the previous hit position is kept, so the object stays
                            // where it was for that frame.
                            Debug.Log("*** NO plane.Raycast " + rayHit.ToString());
                        }
                    }

                    Vector3 diff = _actualWorldHitPosition - _worldInitHitPosition;
                    // With filterMovement (1,1,0), a hit moving from (0,0,5) to (2,1,4) gives diff
                    // (2,1,-1), scaled to (2,1,0): the object moves two right and one up while its
                    // depth stays at the starting value.
                    objectToMove.position = _worldInitPosition + Vector3.Scale(diff, filterMovement);
                }
            }

            MoveInZToOrigin();
            yield return new WaitForEndOfFrame();
        }
    }

    public void OnPointerUp(BaseEventData data)
    {
        pointerData = data as PointerEventData;

        isPointerDown = false;
        StopCoroutine(OnHoldingObject());

        if (mRigidbody != null)
        {
            mRigidbody.isKinematic = false;
        }
    }

    /// <summary>
    /// With an origin set, this snaps the object along filterOrigin to the origin's coordinate on
    /// that axis. Without an origin and with a positive distanceGround, it lifts this transform to
    /// distanceGround above a point one unit over the ground below whenever it comes closer than
    /// that.
    /// </summary>
    void MoveInZToOrigin()
    {
        if (objectToMove != null && origin != null)
        {
            // The dot products pick out one axis. With filterOrigin (0,0,1), origin z 5 and object
            // z 2 the difference is 3, which exceeds 0.1, so the object moves by (0,0,3) straight
            // to z 5.
            float distanceFromTargetToOrigin = Vector3.Dot(filterOrigin, origin.position) - Vector3.Dot(filterOrigin,objectToMove.transform.position);
            if(Mathf.Abs(distanceFromTargetToOrigin) > minDistanceZToOrigin)
            {
                float directionMultiplier = minDistanceZToOrigin;
                if (distanceFromTargetToOrigin < 0)
                {
                    directionMultiplier = -minDistanceZToOrigin;
                }
                Vector3 toOrigin = filterOrigin * distanceFromTargetToOrigin;
                objectToMove.transform.position = objectToMove.transform.position + toOrigin;
            }
        }
        else if (origin == null && distanceGround > 0f)
        {
            Ray ray = new Ray(transform.position, Vector3.down);
            RaycastHit raycastHit;

            if (Physics.Raycast(ray, out raycastHit))
            {
                Vector3 pointOnGround = raycastHit.point + Vector3.up;

                if (Vector3.Distance(transform.position, pointOnGround) < distanceGround)
                {
                    transform.position = new Vector3(transform.position.x, pointOnGround.y + distanceGround, transform.position.z);
                }
            }
        }
    }

    /// <summary>
    /// Editor markers: the starting position as a yellow cube, the first hit as a blue sphere, a
    /// red ray through the mouse, and a magenta line from the first hit to the current one.
    /// </summary>
    public void OnDrawGizmos()
    {
        Gizmos.color = Color.yellow;
        Gizmos.DrawCube(_worldInitPosition, Vector3.one*0.1f);

        Gizmos.color = Color.blue;
        Gizmos.DrawSphere(_worldInitHitPosition, 0.1f);

        Gizmos.color = Color.red;
        var mousePos = Input.mousePosition;
        var cameraRay = Camera.main.ScreenPointToRay(mousePos);
        Gizmos.DrawRay(cameraRay);

        Gizmos.color = Color.magenta;
        Gizmos.DrawLine(_worldInitHitPosition, _actualWorldHitPosition);

        Gizmos.color = Color.white;
        Gizmos.DrawSphere(_actualWorldHitPosition, 1f);
    }    
}
