/*
 * Plays the enemy_hit sound through the animator's Enemy2 component each time the attached state
 * is entered.
 */
using UnityEngine;

public class Enemy2Reaction : StateMachineBehaviour
{
    private Animator playerAnimator;

    override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        animator.GetComponent<Enemy2>().PlaySoundOneShot("enemy_hit");
    }
}
