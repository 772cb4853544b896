/*
 * Turns one transform smoothly toward a target and keeps tracking it, or turns it back to a fixed
 * rest rotation. StartLookingAtMeNow stops any running turn before starting the other, so the two
 * coroutines never run together, and the flag it sets ends the tracking loop.
 */
using System.Collections;
using UnityEngine;

public class StartLookingAtMe : MonoBehaviour
{
    [SerializeField]
    private Transform transformLooking = null;
    [SerializeField]
    private Transform transformLookAt = null;
    /// <summary>
    /// Rest pose as local Euler angles in degrees.
    /// </summary>
    [SerializeField]
    private Vector3 reposo;

    private bool _lookAtMe;
    private IEnumerator _turning;

    public void StartLookingAtMeNow(bool lookAtMe)
    {
        _lookAtMe = lookAtMe;
        if (_turning != null)
        {
            StopCoroutine(_turning);
        }
        if (!lookAtMe)
        {
            StartCoroutine(_turning = GoToReposo());
        }
        else
        {
            StartCoroutine(_turning = LookAtMe());
        }
    }

    private IEnumerator LookAtMe()
    {
        float time = 0f;

        // The start rotation is captured once; the goal is recomputed each frame, so a moving
        // target is followed during the blend.
        Quaternion actualRotation = transformLooking.localRotation;
        while (time < 1f)
        {
            
            // LookAt snaps to the target only to read the goal, and the assignment below replaces
            // that with the blend in the same frame.
            transformLooking.LookAt(transformLookAt.position);

            Quaternion goTo = transformLooking.localRotation;

            // The blend factor is elapsed seconds, so the turn takes about one second whatever the
            // frame rate.
            transformLooking.localRotation = Quaternion.Lerp(actualRotation, goTo, time);
            yield return new WaitForEndOfFrame();
            time += Time.deltaTime;
        }
        // After the blend, follows the target every frame until the flag is cleared.
        while (_lookAtMe)
        {
            transformLooking.LookAt(transformLookAt.position);
            yield return new WaitForEndOfFrame();
        }
    }

    private IEnumerator GoToReposo()
    {
        float time = 0f;

        Quaternion actualRotation = transformLooking.localRotation;
        Quaternion goTo = Quaternion.Euler(reposo);

        while (time < 1f)
        {
            transformLooking.localRotation = Quaternion.Lerp(actualRotation, goTo, time);
            yield return new WaitForEndOfFrame();
            time += Time.deltaTime;
        }
        // The loop stops just short of factor 1, so the exact rest rotation is set at the end.
        transformLooking.localRotation = goTo;
    }
}
