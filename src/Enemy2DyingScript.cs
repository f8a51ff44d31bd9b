/*
 * Plays enemy_dying through the animator's Enemy2 component whenever the attached state is
 * entered.
 */
using UnityEngine;

public class Enemy2DyingScript : StateMachineBehaviour
{
    override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        animator.GetComponent<Enemy2>().PlaySoundOneShot("enemy_dying");
    }
}
