/*
 * Plays the boss's dying sound through its BossController when the attached animator state is
 * entered.
 */
using UnityEngine;

public class BossDyingScript : StateMachineBehaviour
{
    override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        animator.GetComponent<BossController>().PlaySoundOneShot("enemy_dying");
    }
}
