/*
 * Plays the boss's enemy_hit sound on entering the attached state, and sets the animator's isHit
 * parameter to false on leaving it.
 */
using UnityEngine;

public class HiitReactionState : StateMachineBehaviour
{
    override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        animator.GetComponent<BossController>().PlaySoundOneShot("enemy_hit");
    }
    
    override public void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        animator.SetBool("isHit",false);
    }
}
