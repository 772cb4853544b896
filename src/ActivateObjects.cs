/*
 * Sets two lists of GameObjects to opposite active states: the first list gets the given flag and
 * the second its inverse.
 */
using System.Collections.Generic;
using UnityEngine;

public class ActivateObjects : MonoBehaviour {

    [SerializeField]
    protected List<GameObject> activateObjects;
    [SerializeField]
    protected List<GameObject> unactivateObjects;
    /// <summary>
    /// Default passed by ActivateObjectsNow; UnactivateObjectsNow passes its inverse, so setting
    /// this false swaps what the two calls do.
    /// </summary>
    [SerializeField]
    private bool activate = true;
    
    public void ActivateObjectsNow() {
        Activate(activate);
    }
    
    public void UnactivateObjectsNow() {
        Activate(!activate);
    }
    
    /// <summary>
    /// Either list may be null and is then skipped.
    /// </summary>
    public void Activate(bool activate)
    {
        if (activateObjects != null)
        {
            foreach (GameObject item in activateObjects)
            {
                item.SetActive(activate);
            }
        }

        if (unactivateObjects != null)
        {
            foreach (GameObject item in unactivateObjects)
            {
                item.SetActive(!activate);
            }
        }
    }
}
