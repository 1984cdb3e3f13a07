/*
 * While the state's normalized time is at most transHold, holds the animator's Attack integer at
 * order; on exit, resets it to zero.
 */
using UnityEngine;

public class AttackStateControler : StateMachineBehaviour
{
    public float transHold;
    public int order;

    public override void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        if(stateInfo.normalizedTime <= transHold)
        {
            animator.SetInteger("Attack", order);
        }
    }

    public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        animator.SetInteger("Attack", 0);
    }


}
