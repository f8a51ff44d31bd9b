/*
 * On entering this animator state, sets Throw and calls DoCoroutine on the object's Enemy2.
 */
using UnityEngine;

public class ThrowState : StateMachineBehaviour
{

    public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        animator.SetBool("Throw", true);
        animator.GetComponent<Enemy2>().DoCoroutine();
    }
}
