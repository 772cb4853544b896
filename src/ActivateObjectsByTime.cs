/*
 * Schedules delayed active-state changes: each entry of the first list gets the given state and
 * each of the second list its inverse, after that entry's own delay. One coroutine starts per
 * entry, so all delays run in parallel from the moment of the call, not one after another.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ActivateObjectsByTime : MonoBehaviour
{
    [SerializeField]
    public List<ActivateObjectInTime> objectsToActivate;
    [SerializeField]
    public List<ActivateObjectInTime> objectsToDeactivate;

    public void ActivateObjects(bool activate)
    {
        if (objectsToActivate != null)
        {
            foreach (ActivateObjectInTime item in objectsToActivate)
            {
                StartCoroutine(ActivateObject(item, activate));
            }
        }

        if (objectsToDeactivate != null)
        {
            foreach (ActivateObjectInTime item in objectsToDeactivate)
            {
                StartCoroutine(ActivateObject(item, !activate));
            }
        }
    }

    /// <summary>
    /// Waits the entry's timeInSeconds in scaled game time, then applies the state; a missing
    /// target only logs this component's object name.
    /// </summary>
    public IEnumerator ActivateObject(ActivateObjectInTime objectToActivate, bool activate)
    {
        yield return new WaitForSeconds(objectToActivate.timeInSeconds);
        if (objectToActivate.objectToActivate != null)
        {
            objectToActivate.objectToActivate.SetActive(activate);
        } else
        {
            Debug.Log(name + " ActivateObjectInTime with null object");
        }
    }
}
