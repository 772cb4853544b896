/*
 * Flips the active state of each listed GameObject per call, so active ones turn off and inactive
 * ones on; null entries are skipped.
 */
using System.Collections.Generic;
using UnityEngine;

public class ActivateIfDeactivated : MonoBehaviour {

    [SerializeField]
    protected List<GameObject> objects;
    
    public void ChangeVisibility()
    {
        foreach (GameObject item in objects)
        {
            if (item != null)
            {
                 item.SetActive(!item.activeSelf);
            }
        }
    }
}
