/*
 * Plays enemy_hit through the animator's Enemy component whenever the attached state is entered.
 */
using UnityEngine;

public class Reaction : StateMachineBehaviour
{
    private Animator playerAnimator;

    override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        animator.GetComponent<Enemy>().PlaySoundOneShot("enemy_hit");
    }
}
