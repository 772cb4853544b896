/*
 * Controls this object's own active state and raises events on each change. Setting Activate
 * applies the value at once; after ForceDeactivateNow, every later change turns the object off
 * instead, unless test is set. The deactivate events are chosen by whether the object was active
 * just before.
 */
using UnityEngine;
using UnityEngine.Events;

public class ForceDeactivate : MonoBehaviour {

    [SerializeField]
    private bool test;
    [SerializeField]
    private UnityEvent onActivate;
    [SerializeField]
    private UnityEvent onDeactivateWasActive;
    [SerializeField]
    private UnityEvent onDeactivateWasNotActive;

    /// <summary>
    /// Latches on once set; nothing in this class clears it.
    /// </summary>
    private bool forceDeactivate;
    private bool activate;

    public bool Activate {
        get {
            return activate;
        }
        set {
            activate = value;
            ActivateNow();
        }
    } 

    public void ForceDeactivateNow()
    {
        forceDeactivate = true;
        ActivateNow();
    }

    private void ActivateNow()
    {
        // test bypasses the latch, so Activate behaves as normal even after a forced deactivate.
        if (!forceDeactivate || test)
        {
            if (activate)
            {
                if (onActivate != null)
                {
                    onActivate.Invoke();
                }
            }
            else
            {
                // Checked before SetActive, so it reports the prior state: turning off an active
                // object raises onDeactivateWasActive.
                InvokeOnDeactivate(gameObject.activeSelf);
            }
            
            gameObject.SetActive(activate);
        } else
        {
            // While forced, even Activate = true ends with the object off and a deactivate event.
            InvokeOnDeactivate(gameObject.activeSelf);
            gameObject.SetActive(false);
        }
    }

    private void InvokeOnDeactivate(bool activeSelf)
    {
        if (activeSelf)
        {
            if (onDeactivateWasActive != null)
            {
                onDeactivateWasActive.Invoke();
            }
        } else
        {
            if (onDeactivateWasNotActive != null)
            {
                onDeactivateWasNotActive.Invoke();
            }
        }
    }
}
