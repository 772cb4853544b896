/*
 * Same downward shadow placement, but creates its own shadow from a prefab the first time none is
 * set.
 */
using UnityEngine;

public class ShadowRaycastPrefab : ShadowRaycast {
    [SerializeField]
    private Transform shadowPrefab;

    protected override void UpdateShadow()
    {
        if (shadow == null)
        {
            shadow = Instantiate(shadowPrefab);
        }
        base.UpdateShadow();
    }
}
