/*
 * Plays enemy_dying through the animator's Enemy component whenever the attached state is entered.
 */
using UnityEngine;

public class EnemyDyingScript : StateMachineBehaviour
{
    override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        animator.GetComponent<Enemy>().PlaySoundOneShot("enemy_dying");
    }
}
