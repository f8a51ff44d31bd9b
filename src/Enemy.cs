/*
 * Controls a regular enemy. It attacks on a three-second timer while within its NavMeshAgent's
 * stopping distance, plays walking and speech audio, and takes axe damage. Damage depends on which
 * player attack animation is playing and on playerAttackMultiplier and rage from PlayerPrefs. Each
 * landed hit adds 10 rage, and a hit while inRage is 1 doubles damage and resets rage. A hit that
 * brings health to zero or below starts DeathDelay, which sets Die, counts the kill, awards 50 XP
 * and may level the player up.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;

public class Enemy : MonoBehaviour
{
    private NavMeshAgent agent;
    private Animator agentAnimator;
    private bool inRange;
    private Animator playerAnimator;
    /// <summary>
    /// Starts at 50 and is clamped at 0 by ReduceAndCheckDie.
    /// </summary>
    private int enemyHealth;
    /// <summary>
    /// Local copies of the PlayerPrefs XP values, refreshed every frame in Update so DeathDelay
    /// works with current numbers.
    /// </summary>
    private int playerXp;
    private int nextLevelXp;
    private bool firstAttack;
    private float attackTimer;
    /// <summary>
    /// Static, so all Enemy instances share one set of clips, reloaded by each instance's Start.
    /// </summary>
    private static AudioClip enemy_walking, enemy_dying, enemy_hit, enemy_speech;
    /// <summary>
    /// Needs at least three AudioSources on this GameObject, in the order one-shot, loop, speech.
    /// </summary>
    private AudioSource audioSourceOneShot, audioSourceLoop, audioSourceSpeech;
    private bool play_walking = true;
    private bool playSpeech = true;

    void Start()
    {
        agent = GetComponent<NavMeshAgent>();
        agentAnimator = GetComponent<Animator>();
        playerAnimator = GameObject.Find("ThirdPersonController").GetComponent<Animator>();
        enemyHealth = 50;
        playerXp = PlayerPrefs.GetInt("playerXP");
        firstAttack = true;
        // Seconds spent Grounded and in range before an attack is triggered.
        attackTimer = 3f;
        
        enemy_walking = Resources.Load<AudioClip>("Sounds/enemy_walking");
        enemy_dying = Resources.Load<AudioClip>("Sounds/enemy_dying");
        enemy_hit = Resources.Load<AudioClip>("Sounds/enemy_hit");
        enemy_speech = Resources.Load<AudioClip>("Sounds/enemy_speech");

        audioSourceOneShot = GetComponents<AudioSource>()[0];
        audioSourceLoop = GetComponents<AudioSource>()[1];
        audioSourceSpeech = GetComponents<AudioSource>()[2];
    }

    void Update()
    {
        inRange = agent.remainingDistance < agent.stoppingDistance ;
        if (inRange)
        {
            if (agentAnimator.GetCurrentAnimatorStateInfo(0).IsName("Grounded") && enemyHealth > 0)
            {
                // The timer only runs while Grounded, alive and in range. Attack is true only on
                // the frame it expires; the timer then resets to 3, so the next frame clears it.
                attackTimer -= Time.deltaTime;
                if (attackTimer <= 0f)
                {
                    agentAnimator.SetBool("Attack", true);
                    attackTimer = 3f;
                }
                else
                {
                    agentAnimator.SetBool("Attack",false);
                }
            }
        }

        // Clears any ReactT set while the enemy is already reacting, so the reaction does not
        // replay straight after.
        if (agentAnimator.GetCurrentAnimatorStateInfo(0).IsName("Reaction"))
        {
            agentAnimator.ResetTrigger("ReactT");
        }

        playerXp = PlayerPrefs.GetInt("playerXP");
        nextLevelXp = PlayerPrefs.GetInt("nextLevelXP");
        
        // Plays the speech once, on the first frame the enemy is within 15 units but not at zero
        // distance.
        if(agent.remainingDistance > 0 && agent.remainingDistance <= 15 && playSpeech)
        {
            PlaySoundOneShot("enemy_speech");
            playSpeech = false;
        }

        // The walking loop starts when Grounded with a positive Forward; play_walking keeps it
        // from restarting every frame.
        if (agentAnimator.GetCurrentAnimatorStateInfo(0).IsName("Grounded") && play_walking)
        {
            if(agentAnimator.GetFloat("Forward") > 0)
            {
                PlaySoundLoop("enemy_walking");
                play_walking = false;
            }
            else
            {
                audioSourceLoop.clip = null;
            }
        }
        // Leaving Grounded, or a Forward between 0 and 0.05, counts as standing still: the clip is
        // cleared and the loop re-armed.
        if (!agentAnimator.GetCurrentAnimatorStateInfo(0).IsName("Grounded") || (agentAnimator.GetFloat("Forward") >= 0 && agentAnimator.GetFloat("Forward") <= 0.05))
        {
            audioSourceLoop.clip = null;
            play_walking = true;
        }
    }

    /// <summary>
    /// Public entry point: after three one-second waits, clears Attack and the AttackT trigger.
    /// </summary>
    public void DoCoroutine()
    {
        StartCoroutine(StartCountdown(3));
    }

    /// <summary>
    /// countdownValue counts whole seconds, so 3 gives three WaitForSeconds(1) steps.
    /// </summary>
    IEnumerator StartCountdown(float countdownValue)
    {
        float currCountdownValue = countdownValue;
        while (currCountdownValue > 0)
        {
            yield return new WaitForSeconds(1.0f);
            currCountdownValue--;
        }

        agentAnimator.SetBool("Attack",false);
        agentAnimator.ResetTrigger("AttackT");
    }
    
    void OnTriggerEnter(Collider other)
    {
        if (firstAttack)
        {
            // The animation states are read once, so every branch below sees the states as they
            // were when the trigger fired.
            bool playerAttack1 = playerAnimator.GetCurrentAnimatorStateInfo(0).IsName("Attack 1");
            bool playerAttack2 = playerAnimator.GetCurrentAnimatorStateInfo(0).IsName("Attack 2");
            bool dying = agentAnimator.GetCurrentAnimatorStateInfo(0).IsName("Dying"); 
        
            // compare tags of the collider - Axe for both light and heavy attacks
            // isPlayerAttacking Player pref 1 means the player has attacked, and the enemy should react then. This is setup so that the enemy doesn't react an infinite number of times when animations play multiple times
            
        
            if (other.gameObject.CompareTag("Axe"))
            {                
                if (playerAttack1 || playerAttack2)
                {
                    // Enemies already in the Dying state ignore hits.
                    if (PlayerPrefs.GetInt("isPlayerAttacking")==1 && !dying)
                    {
                        PlayerPrefs.SetInt("isPlayerAttacking", 0);
                        agentAnimator.SetTrigger("ReactT");
                        int newPlayerRage = PlayerPrefs.GetInt("playerRage") + 10;
                        int isInRage = PlayerPrefs.GetInt("inRage");
                        int attackMultiplier = PlayerPrefs.GetInt("playerAttackMultiplier");
                        // Rage rises 10 per landed hit and is capped at 100; for example, 95
                        // becomes 100.
                        if (newPlayerRage > 100) PlayerPrefs.SetInt("playerRage", 100);
                        else
                        {
                            PlayerPrefs.SetInt("playerRage", newPlayerRage);
                        }
                        
                        // if not heavy
                        if (playerAttack1)
                        { 
                            // Light attack: 10 plus 10% of ten times the multiplier, truncated.
                            // With multiplier 3 that is 10 + 3 = 13, or 26 in rage.
                            int damageDealt =  10 + (int)((10 * attackMultiplier) * 0.1);
                            if (isInRage==1)
                            {
                                ReduceAndCheckDie(damageDealt * 2);
                                // A rage hit spends all rage and ends the rage state.
                                PlayerPrefs.SetInt("inRage", 0);
                                PlayerPrefs.SetInt("playerRage", 0);
                            }
                            else
                            {
                                ReduceAndCheckDie(damageDealt);
                            }
                        }
                        
                        // if heavy attack
                        if (playerAttack2)
                        {
                            // Heavy attack: the same formula on a base of 30. Multiplier 3 gives
                            // 30 + 9 = 39, or 78 in rage.
                            int damageDealt = 30 + (int)((30 * attackMultiplier) * 0.1);
                            if (isInRage==1)
                            {
                                ReduceAndCheckDie(damageDealt * 2);
                                PlayerPrefs.SetInt("inRage", 0);
                                PlayerPrefs.SetInt("playerRage", 0);
                            }
                            else
                            {
                                ReduceAndCheckDie(damageDealt);
                            }
                        }
                    }
                }
            }   
        }
    }

    /// <summary>
    /// Death is checked before subtracting: with 20 health and 26 damage, DeathDelay starts and
    /// health clamps to 0.
    /// </summary>
    public void ReduceAndCheckDie(int value)
    {
        
        if (enemyHealth <= value)
        {
            StartCoroutine(DeathDelay());
        }
        
        enemyHealth -= value;
        if (enemyHealth < 0) enemyHealth = 0;
        Debug.Log(enemyHealth);
    }

    IEnumerator DeathDelay()
    {
        // Checking Die means the kill and XP are counted once, even if DeathDelay is started again
        // by later lethal hits.
        if (!agentAnimator.GetBool("Die"))
        {
            agentAnimator.SetBool("Die", true);
            PlayerPrefs.SetInt("Kills", PlayerPrefs.GetInt("Kills") + 1);
            // Adds 50 XP. A level-up happens only when the new total equals nextLevelXp exactly.
            // For example, 50 + 50 = 100 against 100 raises the level, doubles the threshold to
            // 200 and grants a skill point.
            if ((playerXp += 50) == nextLevelXp)
            {
                PlayerPrefs.SetInt("playerXP", playerXp);
                PlayerPrefs.SetInt("playerLevel",PlayerPrefs.GetInt("playerLevel") + 1);
                PlayerPrefs.SetInt("nextLevelXP", nextLevelXp * 2);
                PlayerPrefs.SetInt("skillPoints", PlayerPrefs.GetInt("skillPoints") + 1);
            }
            else
            {
                PlayerPrefs.SetInt("playerXP", playerXp);
            }
            // Waits 4.2 s after Die is set before stopping the agent.
            yield return new WaitForSeconds(4.2f);
        
            agent.Stop();
        }
    }
    /// <summary>
    /// enemy_speech goes to the speech source and the other effects to the one-shot source; unknown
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
            case "enemy_speech":
                audioSourceSpeech.PlayOneShot(enemy_speech);
                break;
        }
    }
    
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
