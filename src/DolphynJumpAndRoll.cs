/*
 * When the animator leaves the state carrying this behaviour, tells the StartLookingAtMe on the
 * animator's object to turn back to rest.
 */
using UnityEngine;

public class DolphynJumpAndRoll : StateMachineBehaviour
{
    private StartLookingAtMe startLookingAtMe;

    public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        if (startLookingAtMe == null)
        {
            startLookingAtMe = animator.GetComponent<StartLookingAtMe>();
        }
        startLookingAtMe.StartLookingAtMeNow(false);
    }
}
