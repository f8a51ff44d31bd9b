/*
 * Sets isPlayerAttacking to 1 on entering the attack state; Enemy and BossColliderController clear
 * it when a hit lands.
 */
using UnityEngine;

public class playerAttackState : StateMachineBehaviour
{
    override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        PlayerPrefs.SetInt("isPlayerAttacking",1);
    }
}
