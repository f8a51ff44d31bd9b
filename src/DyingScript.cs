/*
 * Plays the player_dying sound through the animator's Player component whenever the attached state
 * is entered.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class DyingScript : StateMachineBehaviour
{
    override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        animator.GetComponent<Player>().PlaySoundOneShot("player_dying");
    }
}
