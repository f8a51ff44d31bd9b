/*
 * Drives the boss. It chases the player with a NavMeshAgent, feeds the animator parameters that
 * pick and time attacks, and keeps the health bar in step with the bossHealth value stored in
 * PlayerPrefs. Each of three weak points (left leg, left arm, right arm) is hit through
 * incrementCollisionCounter, which BossColliderController calls. The third hit on a weak point
 * removes that attack from the random pool, takes 40 health and stuns the boss. At zero health a
 * coroutine waits seven seconds, then swaps the player and status UI for the credits.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class BossController : MonoBehaviour
{
    public GameObject playerController;
    public RectTransform bossHealthBar;
    public Text BossHealthText;
    public GameObject status;
    public GameObject credits;
    /// <summary>
    /// One image per hit for each weak point: the nth hit hides element n-1, so each array needs at
    /// least three entries.
    /// </summary>
    public Image[] leftLegHealth;
    public Image[] leftArmHealth;
    public Image[] rightArmHealth;

    private float attackTimer;
    private Animator bossAnimator;
    private NavMeshAgent bossAgent;
    /// <summary>
    /// Weak-point indices that can still attack; Update picks among them at random.
    /// </summary>
    private ArrayList attacks;
    /// <summary>
    /// Hits taken per weak point, indexed like attacks and capped at 3.
    /// </summary>
    private int[] collisionCounters = new int[3];
    private bool[] weakPointsDestroyed = new bool[3];
    private static AudioClip enemy_walking, enemy_dying, enemy_hit, boss_speech;
    private AudioSource audioSourceOneShot, audioSourceLoop, audioSourceSpeech;
    private bool play_walking = true;
    private bool playSpeech = true;

    void Start()
    {
        // Seconds the boss must spend in Standing Idle before canAttack is raised.
        attackTimer = 5f;
        PlayerPrefs.SetInt("bossHealth", 200);
        PlayerPrefs.SetInt("isBossDead", 0);

        bossAnimator = GetComponent<Animator>();
        bossAgent = GetComponent<NavMeshAgent>();

        // 0==LeftLeg, 1==LeftArm, 2==RightArm
        attacks = new ArrayList();
        attacks.Add(0);
        attacks.Add(1);
        attacks.Add(2);

        bossAgent.ResetPath();
        bossAgent.SetDestination(playerController.transform.position);
        
        enemy_walking = Resources.Load<AudioClip>("Sounds/enemy_walking");
        enemy_dying = Resources.Load<AudioClip>("Sounds/enemy_dying");
        enemy_hit = Resources.Load<AudioClip>("Sounds/enemy_hit");
        boss_speech = Resources.Load<AudioClip>("Sounds/boss_speech");

        // Needs at least three AudioSources on this GameObject, in the order one-shot, loop,
        // speech.
        audioSourceOneShot = GetComponents<AudioSource>()[0];
        audioSourceLoop = GetComponents<AudioSource>()[1];
        audioSourceSpeech = GetComponents<AudioSource>()[2];
    }
    
    void Update()
    {
        int bossHealth = PlayerPrefs.GetInt("bossHealth");
        BossHealthText.text = bossHealth + "";
        // Bar width equals health, so 200 health gives a 200-unit bar and 0 collapses it.
        bossHealthBar.sizeDelta = new Vector2(bossHealth, bossHealthBar.sizeDelta.y);

        if (bossHealth <= 0)
        {
            bossAgent.Stop();
            StartCoroutine(StartCountdown());
        }

        // The player moves, so the destination follows them each frame.
        bossAgent.SetDestination(playerController.transform.position);

        if (bossAgent.remainingDistance <= bossAgent.stoppingDistance)
        {
            bossAnimator.SetBool("inRange", true);
        }
        else
        {
            bossAnimator.SetBool("inRange", false);
        }

        if (attacks.Count > 0)
        {
            // Random.Range with ints excludes the upper bound, so with two attacks left the index
            // is 0 or 1. The value is re-picked every frame.
            int randomAttackChoice = Random.Range(0, attacks.Count);
            bossAnimator.SetInteger("randomAttack", (int)attacks[randomAttackChoice]);
        }

        if (bossAnimator.GetCurrentAnimatorStateInfo(0).IsName("Standing Idle"))
        {
            // The timer only runs while idling. When it expires, canAttack is true for that one
            // frame; the timer resets to 5, so the next idle frame sets it false again.
            attackTimer -= Time.deltaTime;
            if (attackTimer <= 0f)
            {
                bossAnimator.SetBool("canAttack", true);
                attackTimer = 5f;
            }
            else
            {
                bossAnimator.SetBool("canAttack", false);
            }
        }
        
        // Plays the speech once, on the first frame the boss is within 15 units but not at zero
        // distance.
        if(bossAgent.remainingDistance > 0 && bossAgent.remainingDistance <= 15 && playSpeech)
        {
            PlaySoundOneShot("boss_speech");
            playSpeech = false;
        }
        
        // play_walking keeps the loop from restarting every frame while Walk lasts; leaving Walk
        // clears the clip and re-arms it.
        if (bossAnimator.GetCurrentAnimatorStateInfo(0).IsName("Walk") && play_walking)
        {
            PlaySoundLoop("enemy_walking");
            play_walking = false;
        }
        
            
        if(!bossAnimator.GetCurrentAnimatorStateInfo(0).IsName("Walk"))
        {
            audioSourceLoop.clip = null;
            play_walking = true;
        }
    }
    
    IEnumerator StartCountdown()
    {
        yield return new WaitForSeconds(7f);
        playerController.SetActive(false);
        status.SetActive(false);
        credits.SetActive(true);
    }

    /// <summary>
    /// Called when a weak point takes its third hit; once the pool is empty the animator receives
    /// allAttacksDestroyed.
    /// </summary>
    public void removeAttack(int attack)
    {
        attacks.Remove(attack);
        weakPointsDestroyed[attack] = true;
        if (attacks.Count == 0)
        {
            bossAnimator.SetBool("allAttacksDestroyed", true);
        }
    }

    public void incrementCollisionCounter(int attack)
    {
        // A destroyed weak point still takes hits, but each now costs a plain 10 health, like a
        // normal body hit.
        if (collisionCounters[attack] == 3)
        {
            int bossHealth = PlayerPrefs.GetInt("bossHealth");
            bossHealth -= 10;
            PlayerPrefs.SetInt("bossHealth", bossHealth);
            return;
        }
        collisionCounters[attack] += 1;
        // Example: a second left-arm hit raises counter 1 to 2 and hides leftArmHealth[1].
        if (attack == 0) leftLegHealth[collisionCounters[0] - 1].enabled = false;
        if (attack == 1) leftArmHealth[collisionCounters[1] - 1].enabled = false;
        if (attack == 2) rightArmHealth[collisionCounters[2] - 1].enabled = false;
        
        if (collisionCounters[attack] == 3)
        {
            removeAttack(attack);
            // Destroying a weak point costs 40 health, clamped at 0 so the bar width never goes
            // negative.
            int bossHealth = PlayerPrefs.GetInt("bossHealth");
            bossHealth -= 40;
            if (bossHealth < 0) bossHealth = 0;
            PlayerPrefs.SetInt("bossHealth", bossHealth);
            bossAnimator.SetTrigger("isStunned");
        }
    }    
    
    /// <summary>
    /// boss_speech goes to the speech source and the other effects to the one-shot source; unknown
    /// names play nothing.
    /// </summary>
    public void PlaySoundOneShot(string sound)
    {
        switch (sound)
        {
            case "enemy_dying":
                audioSourceOneShot.PlayOneShot(enemy_dying);
                break;
            case "enemy_hit":
                audioSourceOneShot.PlayOneShot(enemy_hit);
                break;
            case "boss_speech":
                audioSourceSpeech.PlayOneShot(boss_speech);
                break;
        }
    }
    
    /// <summary>
    /// Only enemy_walking is handled. Assigning the clip and calling Play starts it from the
    /// beginning.
    /// </summary>
    public void PlaySoundLoop(string sound)
    {
        switch (sound)
        {
            case "enemy_walking":
                audioSourceLoop.clip = enemy_walking;
                audioSourceLoop.Play();
                break;
        }
    }
}
