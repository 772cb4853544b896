/*
 * Every frame, shows the target object only while the watched Rigidbody is asleep, hiding it as
 * soon as it wakes.
 */
using UnityEngine;

public class EnableIfSleeping : MonoBehaviour
{
    [SerializeField]
    private GameObject objectToActivateIfSleeping = null;
    [SerializeField]
    private Rigidbody objectToCheckSleep = null;

    // Update is called once per frame
    void Update()
    {
        objectToActivateIfSleeping.SetActive(objectToCheckSleep.IsSleeping());
    }
}
