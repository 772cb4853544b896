/*
 * Multiplies the playback speed of this object's Animator, and of one under its first child, for a
 * set time, then restores the speed it had before.
 */
using UnityEngine;

public class AnimatorChangeSpeed : MonoBehaviour
{
    [SerializeField]
    private float multiplySpeed;
    [SerializeField]
    private float timeWithThatSpeed;
    private Animator animatorToModify;
    private Animator animatorChildToModify;
    /// <summary>
    /// Speed before the boost; 0 means no boost is pending, so only the first call starts the reset
    /// timer and later calls within the window multiply further.
    /// </summary>
    private float previousVelocity;

    public void MultiplyVelocity()
    {
        if (animatorToModify == null)
        {
            animatorToModify = GetComponent<Animator>();
            // Looked up once on first use; GetChild(0) needs at least one child.
            animatorChildToModify = transform.GetChild(0).GetComponentInChildren<Animator>();
        }

        if (previousVelocity == 0)
        {
            previousVelocity = animatorToModify.speed;
            Invoke("ResetVelocity", timeWithThatSpeed);
        }

        // Calls stack: with multiplySpeed 2 from speed 1, two calls give 4, and ResetVelocity
        // still restores 1.
        animatorToModify.speed = animatorToModify.speed * multiplySpeed;
        if (animatorChildToModify != null)
        {
            // While boosted the child runs at ten times the parent's new speed, but after reset
            // only at the parent's speed.
            animatorChildToModify.speed = animatorToModify.speed * 10;
        }
    }

    private void ResetVelocity()
    {
        animatorToModify.speed = previousVelocity;
        if (animatorChildToModify != null)
        {
            animatorChildToModify.speed = animatorToModify.speed;
        }
        previousVelocity = 0f;
    }
}
