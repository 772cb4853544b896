/*
 * Serializable pair of a GameObject and a time in seconds.
 */
using UnityEngine;

[System.Serializable]
public struct ActivateObjectInTime
{
    public GameObject objectToActivate;
    public float timeInSeconds;
}
