/*
 * Clones an object when this one is pressed twice in quick succession. Start hooks a pointer-down
 * listener onto an EventTrigger, adding one if absent; Update counts time since the last reset,
 * and TryDuplicate either resets that timer or, when the press comes within secondsBetweenClicks,
 * spawns a copy at an offset from this object.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class ObjectDuplicator : MonoBehaviour
{
    [SerializeField]
    private Vector3 rotation;
    [SerializeField]
    private GameObject whatToDuplicate;
    [SerializeField]
    private bool overrideScale;
    [SerializeField]
    private float secondsBetweenClicks = 0.2f;
    [SerializeField]
    private Vector3 offsetToCreate = Vector3.up;
    /// <summary>
    /// A negative value allows unlimited copies, since decrementing never reaches 0; a whole
    /// positive value counts down to 0 and then stops copying.
    /// </summary>
    [SerializeField]
    private float maxNumberOfDuplications = -1;
    [SerializeField]
    private Vector3 localScale = Vector3.one;
    /// <summary>
    /// Starts at the maximum so the first press only resets the timer and never duplicates.
    /// </summary>
    private float actualSecondsBetweenClicks = float.MaxValue;

    public void Start()
    {
        EventTrigger eventComponent = GetComponent<EventTrigger>();
        if (eventComponent == null)
        {
            eventComponent = gameObject.AddComponent<EventTrigger>();
        }
        EventTrigger.Entry entry = new EventTrigger.Entry();
        entry.eventID = EventTriggerType.PointerDown;
        entry.callback.AddListener((data) =>
        {
            TryDuplicate();
        });
        eventComponent.triggers.Add(entry);
    }

    public void Update()
    {
        actualSecondsBetweenClicks += Time.deltaTime;
    }

    public void TryDuplicate()
    {
        if (maxNumberOfDuplications != 0)
        {
            // Example with 0.2: a press and another 0.1 s later makes a copy; the timer is not
            // reset after a copy, so further presses inside the same 0.2 s copy too.
            if (actualSecondsBetweenClicks < secondsBetweenClicks)
            {
                Duplicate();
                maxNumberOfDuplications--;
            }
            else
            {
                actualSecondsBetweenClicks = 0;
            }
        }
    }

    private void Duplicate()
    {
        if (whatToDuplicate == null)
        {
            // Without a target the object copies itself, this component included.
            whatToDuplicate = gameObject;
        }

        // Placed at this object's position plus the offset, with an absolute world rotation.
        GameObject newDuplicated = Instantiate(whatToDuplicate, transform.position + offsetToCreate, Quaternion.Euler(rotation));

        if (overrideScale)
        {
            newDuplicated.transform.localScale = localScale;
        }
    }
}
