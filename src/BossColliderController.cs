/*
 * Handles axe hits on one boss hit zone. When the player's axe enters this trigger while the
 * player is in Attack 1 or Attack 2, it consumes the shared isPlayerAttacking flag and fires the
 * boss's isHit trigger. It then either counts a weak-point hit on BossController or takes 10
 * health directly. Boss health lives in PlayerPrefs and is shared with BossController; reaching
 * zero sets the boss animator's isDead.
 */
using UnityEngine;
using UnityEngine.AI;

public class BossColliderController : MonoBehaviour
{
    public BossController bossController;
    public int weakPointAttack;

    private Animator playerAnimator;
    private Animator bossAnimator;

    public bool IsWeakPoint;
    
    void Start()
    {
        bossAnimator = GetComponentInParent<Animator>();
        playerAnimator = GameObject.Find("ThirdPersonController").GetComponent<Animator>();
    }

    void Update()
    {
    }

    void OnTriggerEnter(Collider other)
    {
        int bossHealth = PlayerPrefs.GetInt("bossHealth");

        if (other.gameObject.CompareTag("Axe") && PlayerPrefs.GetInt("isPlayerAttacking")==1)
        {
            if (playerAnimator.GetCurrentAnimatorStateInfo(0).IsName("Attack 1") ||
                playerAnimator.GetCurrentAnimatorStateInfo(0).IsName("Attack 2"))
            {
                // Clearing the flag makes one swing count once, even if the axe re-enters a
                // trigger during the same animation.
                PlayerPrefs.SetInt("isPlayerAttacking", 0);
                bossAnimator.SetTrigger("isHit");
                if (IsWeakPoint)
                {
                    bossController.incrementCollisionCounter(weakPointAttack);
                }
                else
                {
                    bossHealth -= 10;
                    PlayerPrefs.SetInt("bossHealth", bossHealth);
                }
                
                // Reread because the weak-point path changes health inside BossController, not in
                // the local copy.
                bossHealth = PlayerPrefs.GetInt("bossHealth");
                if (bossHealth <= 0)
                {
                    bossAnimator.SetBool("isDead", true);
                }
            }
        }
    }
}
