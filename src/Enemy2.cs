/*
 * A NavMesh enemy that carries a rock in its right hand, starts a throw animation when its agent
 * is close to its destination, and takes damage from the player's axe. Player progress is shared
 * with other scripts through PlayerPrefs: XP, level, rage, attack multiplier, the attack flag and
 * the kill count. throwRock releases the held rock, and DoCoroutine waits three seconds before
 * clearing the throw animation state and putting a new rock in the hand. Axe hits go from
 * OnTriggerEnter to ReduceAndCheckDie, which starts DeathDelay on the lethal hit to count the kill
 * and award XP.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.AI;

public class Enemy2 : MonoBehaviour
{
    NavMeshAgent agent;
    Animator agentAnimator;
    bool attacking;
    bool inRange;
    Animator playerAnimator;

    //for the throwable rock
    float throwForce;
    GameObject rockPrefab;
    GameObject rock;

    /// <summary>
    /// playerXp and nextLevelXp are reread from PlayerPrefs every frame in Update, so DeathDelay
    /// adds to recent values.
    /// </summary>
    int enemyHealth, playerXp, nextLevelXp;
    bool firstAttack;

    //Enemy sounds
    private static AudioClip enemy_hit, enemy_dying, enemy_speech;
    /// <summary>
    /// Source 0 plays hit and death sounds and source 1 plays speech, so speech can overlap them;
    /// the object needs at least two AudioSources, in that component order.
    /// </summary>
    AudioSource audioSourceOneShot, audioSourceSpeech;

    private bool playSpeech = true;

    // Start is called before the first frame update
    void Start()
    {
        agent = GetComponent<NavMeshAgent>();
        agentAnimator = GetComponent<Animator>();

        // An object named ThirdPersonController with an Animator must exist, or this line throws.
        playerAnimator = GameObject.Find("ThirdPersonController").GetComponent<Animator>();

        throwForce = 800;
        rockPrefab = Resources.Load<GameObject>("HQBigRock");
        rock = Instantiate(rockPrefab);
        // The rock is parented to the first child named RightHand. If there is none, the rock
        // stays at the root, and the offset below becomes a world position.
        Transform[] allChildren = gameObject.GetComponentsInChildren<Transform>();
        foreach (Transform child in allChildren)
        {
            if (child.name.Equals("RightHand"))
            {
                rock.transform.parent = child;
                break;
            }
        }
        rock.transform.localPosition = new Vector3(0.103f, -0.072f, -0.016f);
        rock.transform.localRotation = Quaternion.identity;

        enemyHealth = 50;
        playerXp = PlayerPrefs.GetInt("playerXP");
        firstAttack = true;

        //Sounds
        enemy_hit = Resources.Load<AudioClip>("Sounds/enemy_hit");
        enemy_dying = Resources.Load<AudioClip>("Sounds/enemy_dying");
        enemy_speech = Resources.Load<AudioClip>("Sounds/enemy_speech");

        audioSourceOneShot = (AudioSource)GetComponents(typeof(AudioSource))[0];
        audioSourceSpeech = (AudioSource)GetComponents(typeof(AudioSource))[1];
    }

    // Update is called once per frame
    void Update()
    {
        // The lower bound excludes zero, so a distance of exactly 0 never counts. For example, 3.2
        // is in range and 5 is not.
        inRange = agent.remainingDistance < 5 && agent.remainingDistance > 0;

        if (inRange && enemyHealth > 0)
        {
            // The trigger is set again on every frame in which the enemy is in range and alive.
            agentAnimator.SetTrigger("ThrowT");
        }
        // ReactT is cleared once the Reaction state is entered, so one hit plays one reaction.
        if (agentAnimator.GetCurrentAnimatorStateInfo(0).IsName("Reaction"))
        {
            agentAnimator.ResetTrigger("ReactT");
        }

        playerXp = PlayerPrefs.GetInt("playerXP");
        nextLevelXp = PlayerPrefs.GetInt("nextLevelXP");

        // playSpeech is never set back to true, so each enemy speaks once, the first time it comes
        // within range.
        if (agent.remainingDistance > 0 && agent.remainingDistance < 5 && playSpeech)
        {
            PlaySoundOneShot("enemy_speech");
            playSpeech = false;
        }
    }

    //Animation for throwing
    public void DoCoroutine()
    {
        StartCoroutine(StartCountdown(3));
    }

    /// <summary>
    /// With countdownValue 3 the loop waits one second three times (3, 2, 1), then resets the throw
    /// state.
    /// </summary>
    IEnumerator StartCountdown(float countdownValue) //coroutine for a delay
    {
        float currCountdownValue = countdownValue;
        while (currCountdownValue > 0)
        {
            yield return new WaitForSeconds(1.0f);
            currCountdownValue--;
        }
        agentAnimator.SetBool("Throw", false);
        agentAnimator.ResetTrigger("ThrowT");

        resetRock(); //after every throw, create a new rock in the hand of the enemy

    }

    //For when the hit registers on the enemy
    private void OnTriggerEnter(Collider other) //weapon and enemy hit
    {
        if (firstAttack) //to avoid hitting while transitioning between attack and idle
        {
            bool playerAttack1 = playerAnimator.GetCurrentAnimatorStateInfo(0).IsName("Attack 1");
            bool playerAttack2 = playerAnimator.GetCurrentAnimatorStateInfo(0).IsName("Attack 2");

            bool enemyDies = agentAnimator.GetCurrentAnimatorStateInfo(0).IsName("Dying");

            // A hit counts only when the collider is tagged Axe and the player's animator is in
            // Attack 1 or Attack 2.
            if (other.gameObject.CompareTag("Axe"))
            {
                if (playerAttack1 || playerAttack2)
                {
                    if (PlayerPrefs.GetInt("isPlayerAttacking") == 1 && !enemyDies) //to avoid multiple hits
                    {
                        // Clearing the flag means a later contact only counts after something sets
                        // isPlayerAttacking back to 1.
                        PlayerPrefs.SetInt("isPlayerAttacking", 0);

                        agentAnimator.SetTrigger("ReactT");


                        //Rage

                        int newRage = PlayerPrefs.GetInt("playerRage") + 10;
                        // Rage status is read before this hit's damage is applied. The meter gains
                        // 10 and is capped at 100, so 95 is stored as 100.
                        int isInRage = PlayerPrefs.GetInt("inRage");

                        int playerMultiplier = PlayerPrefs.GetInt("playerAttackMultiplier");

                        if (newRage > 100)
                        {
                            PlayerPrefs.SetInt("playerRage", 100);
                        }
                        else
                        {
                            PlayerPrefs.SetInt("playerRage",newRage);
                        }

                        //Damage

                        if (playerAttack1)
                        {
                            // With multiplier 3, 10 * 3 * 0.1 truncates to 3, so damage is 13, or
                            // 26 in rage. A rage hit zeroes rage and the meter, discarding the +10
                            // just stored.
                            int damage = 10 + (int)(10 * playerMultiplier * 0.1);

                            if (isInRage == 1)
                            {
                                ReduceAndCheckDie(damage*2);
                                PlayerPrefs.SetInt("inRage",0);
                                PlayerPrefs.SetInt("playerRage", 0);
                            }
                            else
                            {
                                ReduceAndCheckDie(damage);
                            }
                        }
                        if (playerAttack2)
                        {
                            // The same formula with base 30: multiplier 3 gives 39, or 78 in rage.
                            int newDamage = 30 + (int)(30 * playerMultiplier * 0.1);

                            if (isInRage == 1)
                            {
                                ReduceAndCheckDie(newDamage * 2);
                                PlayerPrefs.SetInt("inRage", 0);
                                PlayerPrefs.SetInt("playerRage", 0);
                            }
                            else
                            {
                                ReduceAndCheckDie(newDamage);
                            }
                        }
                    }
                }
            }
        }
    }

    //Methods for rocks
    public void throwRock()
    {
        // Unparenting and turning off kinematic mode hands the rock to physics. The force of 800
        // is pushed along the enemy's forward direction, so the prefab needs a Rigidbody.
        rock.transform.parent = null;
        rock.GetComponent<Rigidbody>().isKinematic = false;
        rock.GetComponent<Rigidbody>().useGravity = true;
        rock.GetComponent<Rigidbody>().AddForce(transform.forward * throwForce);
    }

    public void resetRock()
    {
        // This destroys the thrown rock wherever it landed, then rebuilds the hand rock the same
        // way Start does.
        Destroy(rock);
        rock = Instantiate(rockPrefab);
        Transform[] allChildren = gameObject.GetComponentsInChildren<Transform>();
        foreach (Transform child in allChildren)
        {
            if (child.name.Equals("RightHand"))
            {
                rock.transform.parent = child;
                break;
            }
        }
        rock.transform.localPosition = new Vector3(0.103f, -0.072f, -0.016f);
        rock.transform.localRotation = Quaternion.identity;
    }

    //Method for both hits and cooldown
    //the value represents do much damage to reduce
    public void ReduceAndCheckDie(int value)
    {
        // The lethal check runs before subtracting, so a hit equal to the remaining health kills.
        // For example, health 50 and value 50 start DeathDelay and leave health at 0. Health is
        // clamped at 0, so later hits start DeathDelay again, and its Die guard stops them from
        // doing anything.
        if (enemyHealth <= value) //last hit, enemy dies
        {
            StartCoroutine(DeathDelay()); //delay for enemey to fall
        }                
        enemyHealth -= value;
        if (enemyHealth < 0)
        {
            enemyHealth = 0;
        }
        Debug.Log(enemyHealth);
    }

    //For the death of the enemy
    IEnumerator DeathDelay()
    {
        // The Die flag makes the kill count and XP award happen once per enemy.
        if (agentAnimator.GetBool("Die") == false) //last hit, enemy dies
        {
            agentAnimator.SetBool("Die", true);

            //Number of kills the player has
            PlayerPrefs.SetInt("Kills", PlayerPrefs.GetInt("Kills") + 1);

            // Level-up needs the new XP to equal the threshold exactly. For example, 50 XP with a
            // threshold of 100 becomes 100, the level rises, the threshold doubles to 200 and a
            // skill point is granted. XP is not reset.
            if ((playerXp += 50) == nextLevelXp)
            {
                PlayerPrefs.SetInt("playerXP", playerXp);
                PlayerPrefs.SetInt("playerLevel", PlayerPrefs.GetInt("playerLevel") + 1);
                PlayerPrefs.SetInt("nextLevelXP", nextLevelXp * 2);
                PlayerPrefs.SetInt("skillPoints", PlayerPrefs.GetInt("skillPoints") + 1);
            }
            else
            {
                PlayerPrefs.SetInt("playerXP", playerXp);
            }

            yield return new WaitForSeconds(4.2f);

            // After the 4.2-second fall delay the agent is stopped.
            agent.Stop();
        }
    }

    public void PlaySoundOneShot(string sound)
    {
        // Unknown sound names fall through and nothing plays.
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
}
