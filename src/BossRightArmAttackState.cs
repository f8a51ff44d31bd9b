/*
 * Raises the isBossRightArmAttacking PlayerPrefs flag to 1 whenever the attached animator state is
 * entered.
 */
using UnityEngine;

public class BossRightArmAttackState : StateMachineBehaviour
{
    override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        PlayerPrefs.SetInt("isBossRightArmAttacking", 1);
    }
}
