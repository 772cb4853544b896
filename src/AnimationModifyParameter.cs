/*
 * Drives one named Animator parameter from events: flipping or setting a bool, firing a trigger,
 * or setting an integer, all under the same parameter name.
 */
using UnityEngine;

public class AnimationModifyParameter : MonoBehaviour
{

    [SerializeField]
    private string parameter = null;

    [SerializeField]
    private Animator animator = null;


    /// <summary>
    /// Reads the current bool and writes its negation, so each call flips it.
    /// </summary>
    public void ChangeBool()
    {
        bool actualBool = animator.GetBool(parameter);
        SetBool(!actualBool);
    }

    public void SetBool(bool newValue)
    {
        animator.SetBool(parameter, newValue);
    }

    /// <summary>
    /// Logs an error instead of setting the trigger when no animator is assigned.
    /// </summary>
    public void ChangeTrigger()
    {
        if (animator != null)
        {
            animator.SetTrigger(parameter);
        }
        else
        {
            Debug.LogError("There is no animator assigned");
        }
    }

    public void SetInt(int newInt)
    {
        animator.SetInteger(parameter, newInt);
    }
}
