/*
 * Animator state behaviour whose state-entry callback is empty, so entering does nothing.
 */
using UnityEngine;

public class AttackState : StateMachineBehaviour
{

    override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
    }

}
