/*
 * Pushes a rigidbody when the mouse pointer slides onto its collider. Update ray-casts the pointer
 * each frame and fires only on the frame the pointer enters the collider, then re-arms once it
 * leaves. It also records the pointer position for the next frame. ApplyForce turns the pointer's
 * movement over the last frame into an impulse and raises onApplyForce.
 */
using UnityEngine;
using UnityEngine.Events;

public class TowerCubeTouched : MonoBehaviour
{
    [SerializeField] UnityEvent onApplyForce;

    bool isDragging;
    Collider mCollider;
    Rigidbody mRigidBody;

    Vector3 previousScreenPoint;

    float forceMultiplier = 1000f;

    Camera cameraMain;
    Plane plane;

    Vector3 gizmosPointTest = new Vector3(100, 100, 100);

    Vector3 hitPointPreviousPosition;
    
    Vector3 line1FromTest = Vector3.zero;
    Vector3 line1ToTest = Vector3.zero;

    Vector3 line2FromTest = Vector3.zero;
    Vector3 line2ToTest = Vector3.zero;

    float minVelocity = 1f;

    bool fingerWasOutside = true;
    
    // Use this for initialization
    public void Awake()
    {
        mRigidBody = GetComponent<Rigidbody>();
        mCollider = GetComponent<Collider>();

        cameraMain = Camera.main;
    }

    void Update()
    {
        if (!isDragging)
        {
            var mousePos = Input.mousePosition;
            var cameraRay = Camera.main.ScreenPointToRay(mousePos);
            float distanceRay = 100f;
            RaycastHit hit;
            // Only this object's collider is tested, out to 100 units along the ray.
            if (mCollider.Raycast(cameraRay, out hit, distanceRay))
            {
                if (fingerWasOutside)
                {
                    Vector3 actualHitWorldPoint = hit.point;
                    gizmosPointTest = actualHitWorldPoint;

                    ApplyForce(actualHitWorldPoint);

                    fingerWasOutside = false;
                }
            }
            else
            {
                fingerWasOutside = true;
            }

            // This is stored after the check, so ApplyForce on the entering frame sees the
            // previous frame's pointer position.
            previousScreenPoint = mousePos;
        }
    }

    void ApplyForce(Vector3 actualHitWorldPoint)
    {
        float distanceHitPointWithCamera = Vector3.Distance(actualHitWorldPoint, cameraMain.transform.position);

        // A plane through the hit point, spanned by the camera's right and up axes, lets the
        // previous pointer position be projected to the same depth as the hit.
        plane = new Plane(actualHitWorldPoint, actualHitWorldPoint + 5f * cameraMain.transform.right, actualHitWorldPoint + 5f * cameraMain.transform.up);
        plane.Flip();

        Ray rayTest = cameraMain.ScreenPointToRay(previousScreenPoint);

        float distanceRayHit = 0f;
        if (plane.Raycast(rayTest, out distanceRayHit))
        {
            hitPointPreviousPosition = rayTest.GetPoint(distanceRayHit);

            // If the pointer swept 0.2 units across the plane in a frame with deltaTime 0.016, the
            // impulse is 0.2 × 1000 × 0.016 = 3.2 along that sweep.
            Vector3 forceDirection = actualHitWorldPoint - hitPointPreviousPosition;

            mRigidBody.AddForce(forceDirection * forceMultiplier * Time.deltaTime, ForceMode.Impulse);
        }
        else
        {
            Debug.Log("*** NO plane.Raycast " + rayTest.ToString());
        }
        Debug.DrawLine(hitPointPreviousPosition, actualHitWorldPoint, Color.blue);

        // The event is raised even when the plane raycast missed and no force was applied.
        if(onApplyForce != null)
        {
            onApplyForce.Invoke();
        }
    }

    public void OnDrawGizmos()
    {
        Gizmos.color = Color.yellow;
        Gizmos.DrawSphere(gizmosPointTest, 0.1f);

        Gizmos.color = Color.red;
        var mousePos = Input.mousePosition;
        var cameraRay = Camera.main.ScreenPointToRay(mousePos);
        Gizmos.DrawRay(cameraRay);

        Gizmos.color = Color.magenta;
        Gizmos.DrawLine(line1FromTest, line1ToTest);

        Gizmos.color = Color.white;
        Gizmos.DrawLine(line2FromTest, line2ToTest);

        Gizmos.color = new Color(1,1,1,0.25f);
        Gizmos.DrawSphere(hitPointPreviousPosition, 0.1f);
    }




    /// <summary>
    /// Draws, for one frame, a diamond and its two diagonals in the plane with this normal, plus
    /// the normal as a ray. The diamond is centred on positionReference + direction × distance,
    /// with each corner |normal| from the centre.
    /// </summary>
    void DrawPlane(Vector3 normal, Vector3 positionReference, Vector3 direction, float distance)
    {
        Vector3 hitPoint = positionReference + direction * distance;

        Vector3 aux = Vector3.up;
        // Crossing with forward gives a zero vector for a normal along forward, so that case
        // crosses with up instead.
        if (normal.normalized != Vector3.forward)
        {
            aux = Vector3.Cross(normal, Vector3.forward).normalized * normal.magnitude;
        }
        else
        {
            aux = Vector3.Cross(normal, Vector3.up).normalized * normal.magnitude;
        }

        Vector3 offsetHit = hitPoint + aux;
        Vector3 offsetHit2 = hitPoint - aux;

        Quaternion q = Quaternion.AngleAxis(90, normal);
        aux = q * aux;

        Vector3 offsetHit3 = hitPoint + aux;
        Vector3 offsetHit4 = hitPoint - aux;

        Debug.DrawLine(offsetHit, offsetHit2, Color.red);
        Debug.DrawLine(offsetHit3, offsetHit4, Color.red);
        Debug.DrawLine(offsetHit, offsetHit3, Color.red);
        Debug.DrawLine(offsetHit3, offsetHit2, Color.red);
        Debug.DrawLine(offsetHit2, offsetHit4, Color.red);
        Debug.DrawLine(offsetHit4, offsetHit, Color.red);
        
        Debug.DrawRay(hitPoint, normal, Color.magenta);
    }
}
