/*
 * Each frame casts a ray straight down from this object and places the shadow slightly above the
 * hit point, facing along the surface normal.
 */
using UnityEngine;

public class ShadowRaycast : MonoBehaviour {
    [SerializeField]
    protected Transform shadow;
    [SerializeField]
    private float goUp = 0.25f;
    private void Update()
    {
        UpdateShadow();
    }

    protected virtual void UpdateShadow()
    {
        Ray ray = new Ray(transform.position, Vector3.down);
        RaycastHit hit;
        if (Physics.Raycast(ray, out hit) && shadow != null)
        {
            // goUp lifts the shadow off the surface; when the ray hits nothing the shadow stays
            // where it was.
            shadow.position = hit.point + Vector3.up * goUp;
            shadow.LookAt(hit.point+ hit.normal);
        }
    }
}
