/*
 * Raises the isBossLeftArmAttacking PlayerPrefs flag to 1 whenever the attached animator state is
 * entered.
 */
using UnityEngine;

public class BossLeftArmAttackState : StateMachineBehaviour
{
    override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        PlayerPrefs.SetInt("isBossLeftArmAttacking", 1);
    }
}
