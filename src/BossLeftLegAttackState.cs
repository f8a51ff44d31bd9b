/*
 * Raises the isBossLeftLegAttacking PlayerPrefs flag to 1 whenever the attached animator state is
 * entered.
 */
using UnityEngine;

public class BossLeftLegAttackState : StateMachineBehaviour
{
    override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        PlayerPrefs.SetInt("isBossLeftLegAttacking", 1);
    }
}
