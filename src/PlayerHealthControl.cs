/*
 * Each entry into the attached state plays player_hit through Player and takes 10 from
 * playerHealth in PlayerPrefs, with no floor at zero.
 */
using UnityEngine;

public class PlayerHealthControl : StateMachineBehaviour
{

    override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        animator.GetComponent<Player>().PlaySoundOneShot("player_hit");
        int playerHealth = PlayerPrefs.GetInt("playerHealth") - 10;
        PlayerPrefs.SetInt("playerHealth", playerHealth);
    }
}
