/*
 * Drives the player character. Each frame it reloads health, XP, rage, level and skill points from
 * PlayerPrefs into the HUD bars and texts, and turns mouse and key input into Animator triggers.
 * It also handles pause, death and the upgrade buttons. PlayerPrefs is the shared store, so values
 * written by the hit, pickup and upgrade handlers reach the HUD only on the next Update. Start
 * must run first: it resets the run in MainScene, loads the clips and binds three AudioSources by
 * position. Music switches between the exploring, fight and pause tracks through PlayMusic, and
 * inWave records whether a wave is active.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class Player : MonoBehaviour
{
    private Animator playerAnimator;
    public RectTransform playerHealthBar;
    public RectTransform playerXpBar;
    public RectTransform playerRageBar;
    public Text playerHealthText;
    /// <summary>
    /// These fields are copies of PlayerPrefs values, overwritten from PlayerPrefs at the top of
    /// each Update.
    /// </summary>
    private int playerhealth;
    private int playerXp;
    private int playerRage;
    private int skillPoints;
    private int playerLvl;
    private int maxPlayerHealth;
    public Text levelTxt;
    public Text skillPointsTxt;
    public Canvas pauseMenu;
    public GameObject upgradeMenu;
    public Canvas gameOverMenu;
    private bool pauseMenuActivated;
    /// <summary>
    /// Latch for the footstep loop: true means the loop may be started. It is cleared once the loop
    /// starts and set again when the player stops or leaves the Grounded state.
    /// </summary>
    private bool play_walking = true;

    public Button movementUpgrade;
    public Button attackUpgrade;
    public Button healthUpgrade;
    public Text noSkillpointsTxt;
    //xp//
    private int nextLevelXp;
    private string currentScene;
    public Text playerXpText;
    public Text playerRageText;

    //SFX
    private static AudioClip player_collect;
    private static AudioClip player_dying;
    private static AudioClip player_hit;
    private static AudioClip player_walking;
    private static AudioClip player_rage;

    //MUSIC
    private static AudioClip slow_pace;
    private static AudioClip gameplay_exploring;
    private static AudioClip gameplay_fight;
    private AudioSource audioSourceOneShot;
    private AudioSource audioSourceLoop;
    private AudioSource musicSource;
    /// <summary>
    /// Set by entering a wave zone and cleared when Kills reaches 4, 8 or 12; Resume uses it to
    /// pick the fight or exploring track.
    /// </summary>
    private bool inWave;
    private AudioSource[] audioSources;

    // Start is called before the first frame update
    void Start()
    {
        inWave = false;
        currentScene = SceneManager.GetActiveScene().name;
        playerAnimator = GetComponent<Animator>();

        // Only MainScene starts a fresh run by writing the starting values (health 100, level 1,
        // first level-up at 500 XP) into PlayerPrefs; any other scene, such as Boss Level, keeps
        // what the previous scene left.
        if (currentScene.Equals("MainScene"))
        {
            PlayerPrefs.SetInt("playerHealth", 100);
            PlayerPrefs.SetInt("maxPlayerHealth", 100);
            PlayerPrefs.SetInt("playerRage", 0);
            PlayerPrefs.SetInt("playerXP", 0);
            PlayerPrefs.SetInt("inRage", 0);
            PlayerPrefs.SetInt("skillPoints", 0);
            PlayerPrefs.SetInt("playerLevel", 1);
            PlayerPrefs.SetInt("nextLevelXP", 500);
            PlayerPrefs.SetInt("playerAttackMultiplier", 0);
            PlayerPrefs.SetInt("Kills", 0);
            PlayerPrefs.SetInt("wave1", 0);
            PlayerPrefs.SetInt("wave2", 0);
            PlayerPrefs.SetInt("wave3", 0);
        }
        
        // maxPlayerHealth is read only here and changed by UpgradeHealth; Update divides by it and
        // by nextLevelXp, so both stored values must be nonzero.
        maxPlayerHealth = PlayerPrefs.GetInt("maxPlayerHealth");
        nextLevelXp = PlayerPrefs.GetInt("nextLevelXP");

        levelTxt.text = "Level: " + PlayerPrefs.GetInt("playerLevel");
        skillPointsTxt.text = "Skill Points: "+ PlayerPrefs.GetInt("skillPoints");
        playerXpText.text = PlayerPrefs.GetInt("playerXP") + "/" + nextLevelXp;
        // Update rewrites these texts every frame, so this only sets what they show on the first
        // frame.
        playerRageText.text = PlayerPrefs.GetInt("playerRage") + "/" + 10;
        pauseMenuActivated = false;
        gameOverMenu.gameObject.SetActive(false);
        pauseMenu.gameObject.SetActive(false);

        noSkillpointsTxt.text = "Sorry! You do not have skill points";
        noSkillpointsTxt.gameObject.SetActive(false);

        // Resources.Load reads from a Resources folder by path without extension and returns null
        // for a missing asset.
        player_collect = Resources.Load<AudioClip>("Sounds/player_collect");
        player_dying = Resources.Load<AudioClip>("Sounds/player_dying");
        player_hit = Resources.Load<AudioClip>("Sounds/player_hit");
        player_walking = Resources.Load<AudioClip>("Sounds/player_walking");
        player_rage = Resources.Load<AudioClip>("Sounds/player_rage");

        slow_pace = Resources.Load<AudioClip>("Sounds/slow_pace");
        gameplay_exploring = Resources.Load<AudioClip>("Sounds/gameplay_exploring");
        gameplay_fight = Resources.Load<AudioClip>("Sounds/gameplay_fight");

        // The three AudioSources are bound by component order: the first plays one-shot effects,
        // the second the footstep loop and the third music, so the GameObject needs at least three
        // in that order.
        audioSourceOneShot = GetComponents(typeof(AudioSource))[0] as AudioSource;
        audioSourceLoop = GetComponents(typeof(AudioSource))[1] as AudioSource;
        musicSource = GetComponents(typeof(AudioSource))[2] as AudioSource;

        // Scenes other than these two start with no music until a wave zone or the pause menu
        // picks a track.
        if (currentScene.Equals("MainScene"))
        {
            PlayMusic("gameplay_exploring");
        }

        if (currentScene.Equals("Boss Level"))
        {
            PlayMusic("gameplay_fight");
        }
    }

    // Update is called once per frame
    void Update()
    {
        // Everything on the HUD is re-read from PlayerPrefs every frame, so changes to these keys
        // show up here whatever wrote them.
        playerLvl = PlayerPrefs.GetInt("playerLevel");
        levelTxt.text = "Level: " + playerLvl;

        skillPoints = PlayerPrefs.GetInt("skillPoints");
        skillPointsTxt.text = "Skill Points: " + skillPoints;

        playerXp = PlayerPrefs.GetInt("playerXP");
        nextLevelXp = PlayerPrefs.GetInt("nextLevelXP");
        // The XP bar width runs from 0 to 100. Multiplying before the integer division keeps
        // precision: 250 XP of 500 gives 250*100/500 = 50.
        playerXpBar.sizeDelta = new Vector2((playerXp * 100/ nextLevelXp), playerXpBar.sizeDelta.y);

        playerRage = PlayerPrefs.GetInt("playerRage");
        // Rage is stored on a 0 to 100 scale and used directly as the bar width.
        playerRageBar.sizeDelta = new Vector2(playerRage, playerRageBar.sizeDelta.y);
       
        playerhealth = PlayerPrefs.GetInt("playerHealth");
        // The health bar width runs from 0 to 200: 75 of 100 health gives 75*200/100 = 150, and
        // after one health upgrade 110 of 110 gives 200.
        playerHealthBar.sizeDelta = new Vector2(playerhealth * 200 / maxPlayerHealth, playerHealthBar.sizeDelta.y);
        playerHealthText.text = playerhealth + string.Empty;
        playerXpText.text = playerXp + " / " + nextLevelXp;
        playerRageText.text = playerRage + " / " + "100";

        //PlayerAttack
        if (!pauseMenuActivated)
        {
            // GetMouseButton stays true for every frame the button is held, so the trigger is set
            // repeatedly; the Animation Management block below resets it once the attack state is
            // entered.
            if (Input.GetMouseButton(0))
            {
                playerAnimator.SetTrigger("AttackT");
            }

            if (Input.GetMouseButton(1))
            {
                playerAnimator.SetTrigger("Attack2T");
            }

            // Rage starts only with the bar at exactly 100 and the inRage flag at 0. The flag is
            // set here, so further presses are ignored until the flag is reset.
            if (Input.GetKeyDown(KeyCode.R) && playerRage == 100 && PlayerPrefs.GetInt("inRage") == 0)
            {
                PlayerPrefs.SetInt("inRage", 1);
                playerAnimator.SetTrigger("RageT");
                PlaySoundOneShot("player_rage");
            }
        }

        //Animation Management
        if (playerAnimator.GetCurrentAnimatorStateInfo(0).IsName("Attack 1"))
        {
            // Clearing each trigger once its state is playing stops a trigger set during the
            // animation from replaying it afterwards.
            playerAnimator.ResetTrigger("AttackT");
        }

        if (playerAnimator.GetCurrentAnimatorStateInfo(0).IsName("Attack 2"))
        {
            playerAnimator.ResetTrigger("Attack2T");
        }

        if (playerAnimator.GetCurrentAnimatorStateInfo(0).IsName("Reaction"))
        {
            playerAnimator.ResetTrigger("ReactT");
        }
        
        if(playerAnimator.GetCurrentAnimatorStateInfo(0).IsName("Rage"))
        {
            playerAnimator.ResetTrigger("RageT");
        }

        //Escape key
        if (Input.GetKeyDown(KeyCode.Escape) || Input.GetKeyDown(KeyCode.P))
        {
            // Pausing stops every AudioSource on objects tagged Enemy, along with the player's
            // effect and loop sources, switches the music to slow_pace and freezes time. Update
            // still runs at timeScale 0, which is how a second key press reaches Resume.
            if (pauseMenuActivated == false)
            {
                GameObject[] enemies = GameObject.FindGameObjectsWithTag("Enemy");

                foreach (GameObject enemy in enemies)
                {
                    Component[] audios = enemy.GetComponents(typeof(AudioSource));
                    foreach (AudioSource audio in audios)
                    {
                        audio.Pause();
                    }
                }

                audioSourceOneShot.Pause();
                audioSourceLoop.Pause();
                PlayMusic("slow_pace");
                Time.timeScale = 0f;
                pauseMenu.gameObject.SetActive(true);
                pauseMenuActivated = true;
            }

            //esle the pause screen is already active, and should become invisible
            else
            {
                Resume();
            }
        }

        if (inWave)
        {
            // The wave ends, and exploring music returns, only when Kills equals 4, 8 or 12
            // exactly; counts between those keep the fight track.
            if (PlayerPrefs.GetInt("Kills") == 4 || PlayerPrefs.GetInt("Kills") == 8 || PlayerPrefs.GetInt("Kills") == 12)
            {
                inWave = false;
                PlayMusic("gameplay_exploring");
            }
        }

        if (playerhealth <= 0)
        {
            // Uses the health read this frame; DeathDelay plays the death animation and shows the
            // game over menu after five seconds.
            StartCoroutine(DeathDelay());
        }
        
        // The footstep loop starts once when the player is Grounded and moving forward.
        // play_walking then stays false, so later frames don't restart the clip from its
        // beginning.
        if (playerAnimator.GetCurrentAnimatorStateInfo(0).IsName("Grounded") && play_walking == true)
        {
            
            if (playerAnimator.GetFloat("Forward") > 0)
            {
                PlaySoundLoop("player_walking");
                play_walking = false;
            }
            else
            {
                audioSourceLoop.clip = null;
            }
            
        }
        
        //stop player fotsetps if player is not moving
        if (playerAnimator.GetCurrentAnimatorStateInfo(0).IsName("Grounded") == false || (playerAnimator.GetFloat("Forward") >= 0.0 && playerAnimator.GetFloat("Forward") <= 0.05) )
        {
          
            // Leaving Grounded, or a Forward value from 0 to 0.05, counts as stopped: the loop
            // clip is cleared and the latch is rearmed so the next step starts it again.
            audioSourceLoop.clip = null;
            play_walking = true;

        }

        // H restores full health, B jumps to Boss Level, G fills rage and sets inRage, and X
        // forces a level-up.
        if (Input.GetKeyDown(KeyCode.H))
        {
            PlayerPrefs.SetInt("playerHealth", maxPlayerHealth);
        }

        if (Input.GetKeyDown(KeyCode.B))
        {
            SceneManager.LoadScene("Boss Level");
        }

        if (Input.GetKeyDown(KeyCode.G))
        {
            PlayerPrefs.SetInt("playerRage", 100);
            PlayerPrefs.SetInt("inRage", 1);
        }

        if (Input.GetKeyDown(KeyCode.X))
        {
            // A forced level-up sets current XP to the old threshold and doubles the threshold, so
            // 500 XP against a new goal of 1000 shows a half-full bar; it also grants one skill
            // point.
            PlayerPrefs.SetInt("playerXP", nextLevelXp);
            PlayerPrefs.SetInt("playerLevel", PlayerPrefs.GetInt("playerLevel") + 1);
            PlayerPrefs.SetInt("nextLevelXP", nextLevelXp * 2);
            PlayerPrefs.SetInt("skillPoints", PlayerPrefs.GetInt("skillPoints") + 1);
        }
    }

    //If player is hit
    private void OnTriggerEnter(Collider other)
    {
        //Stop reaction animation if self-reacting or enemy is/is already dead
        if (other.gameObject.GetComponentInParent<Animator>() != null)
        {
            // Colliders whose parent Animator is already in Dying are ignored, so a dead enemy's
            // parts cause no reaction.
            if (other.gameObject.GetComponentInParent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("Dying"))
            {
                return;
            }
        } 

        // Entering any of the three wave zones switches to fight music and returns before the hit
        // checks, since a zone is not an attack.
        if (other.gameObject.name.Equals("wave 1 zone") || other.gameObject.name.Equals("wave 2 zone") || other.gameObject.name.Equals("wave 3 zone"))
        {
                PlayMusic("gameplay_fight");
                inWave = true;
                return;
        }

        // By operator precedence this reads (EnemyHand with its Animator in Attack) or any Rock,
        // so a rock causes a reaction whatever state its source is in. A Crouching player shows no
        // reaction, and this handler only sets ReactT without changing health.
        if ((other.gameObject.CompareTag("EnemyHand")) && other.gameObject.GetComponentInParent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("Attack") || other.gameObject.CompareTag("Rock"))
        {
            if (!playerAnimator.GetCurrentAnimatorStateInfo(0).IsName("Crouching"))
            {
                playerAnimator.SetTrigger("ReactT");
            }
        }

        // Each boss limb counts only while its PlayerPrefs flag is 1 and its Animator is in the
        // matching attack state. The flag is cleared on the hit, so one attack gives one reaction
        // even if the limb touches again. While the player crouches, the flag stays 1.
        int isBossLeftLegAttacking = PlayerPrefs.GetInt("isBossLeftLegAttacking");
        if ((other.gameObject.CompareTag("left leg")) && isBossLeftLegAttacking == 1)
        {
            if (!playerAnimator.GetCurrentAnimatorStateInfo(0).IsName("Crouching") && other.gameObject.GetComponentInParent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("Kick"))
            {
                PlayerPrefs.SetInt("isBossLeftLegAttacking", 0);
                playerAnimator.SetTrigger("ReactT");
            }
        }
        int isBossLeftArmAttacking = PlayerPrefs.GetInt("isBossLeftArmAttacking");
        if ((other.gameObject.CompareTag("left arm")) && isBossLeftArmAttacking == 1)
        {
            if (!playerAnimator.GetCurrentAnimatorStateInfo(0).IsName("Crouching") && other.gameObject.GetComponentInParent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("Left Attack"))
            {
                PlayerPrefs.SetInt("isBossLeftArmAttacking", 0);
                playerAnimator.SetTrigger("ReactT");
            }
        }
        int isBossRightArmAttacking = PlayerPrefs.GetInt("isBossRightArmAttacking");
        if ((other.gameObject.CompareTag("right arm")) && isBossRightArmAttacking == 1)
        {
            if (!playerAnimator.GetCurrentAnimatorStateInfo(0).IsName("Crouching") && other.gameObject.GetComponentInParent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("Right Boxing"))
            {
                PlayerPrefs.SetInt("isBossRightArmAttacking", 0);
                playerAnimator.SetTrigger("ReactT");
            }
        }

    }

    //Collect Health pack
    private void OnCollisionEnter(Collision collision)
    {
        // A Health pickup refills health to the current maximum rather than by a fixed amount, and
        // the pickup is destroyed so it can't be collected twice.
        if (collision.gameObject.CompareTag("Health"))
        {
            PlayerPrefs.SetInt("playerHealth", maxPlayerHealth);
            PlaySoundOneShot("player_collect");
            Destroy(collision.gameObject);
        }
    }

    IEnumerator DeathDelay()
    {
        // WaitForSeconds uses scaled time, so the five-second wait lets the Die animation play
        // before timeScale 0 freezes the scene under the game over menu.
        playerAnimator.SetBool("Die", true);
        yield return new WaitForSeconds(5);
        Time.timeScale = 0f;
        gameOverMenu.gameObject.SetActive(true);
    }

    //Upgrade Actions
    public void UpgradeMovement()
    {
        // Needs a ThirdPersonCharacter on the same GameObject, which makes the speed change. The
        // spent point is then written to PlayerPrefs, where Update reads it on the next frame.
        gameObject.GetComponent<UnityStandardAssets.Characters.ThirdPerson.ThirdPersonCharacter>().SetMoveSpeedMultiplier();
        skillPoints -= 1;
        PlayerPrefs.SetInt("skillPoints", skillPoints);
    }

    public void UpgradeAttack()
    {
        // The attack multiplier counts up by one per upgrade, starting from 0 in a MainScene run.
        PlayerPrefs.SetInt("playerAttackMultiplier", PlayerPrefs.GetInt("playerAttackMultiplier") + 1);
        skillPoints -= 1;
        PlayerPrefs.SetInt("skillPoints", skillPoints);
    }

    public void UpgradeHealth()
    {
        // Maximum health grows by 10% rounded down (100 to 110, to 121, to 133), and current
        // health is refilled to the new maximum.
        maxPlayerHealth += (int)(maxPlayerHealth * 0.1);
        PlayerPrefs.SetInt("maxPlayerHealth", maxPlayerHealth);
        playerhealth = maxPlayerHealth;
        PlayerPrefs.SetInt("playerHealth", maxPlayerHealth);
        skillPoints -= 1;
        PlayerPrefs.SetInt("skillPoints", skillPoints);
    }

    //Follow Up Functions
    public void Resume()
    {
        // Undoes the pause: hides both menus and restores timeScale 1, unpauses the enemy sources,
        // restarts the fight or exploring track from its start depending on inWave, and unpauses
        // the player's effect and loop sources.
        pauseMenu.gameObject.SetActive(false);
        upgradeMenu.gameObject.SetActive(false);
        pauseMenuActivated = false;
        Time.timeScale = 1f;

        GameObject[] enemies = GameObject.FindGameObjectsWithTag("Enemy");
        
        foreach (GameObject enemy in enemies)
        {
            Component[] audios = enemy.GetComponents(typeof(AudioSource));
            foreach (AudioSource audio in audios)
            {
                audio.UnPause();
            }
        }

        if (inWave)
        {
            PlayMusic("gameplay_fight");
        } else
        {
            PlayMusic("gameplay_exploring");
        }
        audioSourceOneShot.UnPause();
        audioSourceLoop.UnPause();
    }

    public void Restart()
    {
        // The time scale survives a scene load, so it must be reset here or the reloaded scene
        // would start frozen. Only MainScene resets the run, so health is restored here too, or a
        // reloaded Boss Level would start with the player dead.
        Time.timeScale = 1f;
        PlayerPrefs.SetInt("playerHealth", maxPlayerHealth);
        SceneManager.LoadScene(SceneManager.GetActiveScene().name);
    }

    public void QuitToMainMenu()
    {
        // LoadScene completes at the end of the frame, so restoring timeScale after the call still
        // takes effect before StartScene runs.
        SceneManager.LoadScene("StartScene");
        Time.timeScale = 1f;
    }

    public void checkUpgradeButtons()
    {
        // Uses the field that Update refreshes from PlayerPrefs. At zero or fewer points, all
        // three upgrade buttons are disabled and the notice is shown.
        if (skillPoints <= 0)
        {
            movementUpgrade.interactable = false;
            healthUpgrade.interactable = false;
            attackUpgrade.interactable = false;
            noSkillpointsTxt.gameObject.SetActive(true);

        } else
        {
            movementUpgrade.interactable = true;
            healthUpgrade.interactable = true;
            attackUpgrade.interactable = true;
            noSkillpointsTxt.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Play a sound effect with no repetition
    /// </summary>
    /// <param name="sound">Name of the class variable with the desired soundfile</param>
    public void PlaySoundOneShot(string sound)
    {
        // A name that matches no case plays nothing.
        switch (sound)
        {
            case "player_collect":
                audioSourceOneShot.PlayOneShot(player_collect);
                break;
            case "player_dying":
                audioSourceOneShot.PlayOneShot(player_dying);
                break;
            case "player_hit":
                audioSourceOneShot.PlayOneShot(player_hit);
                break;
            case "player_rage":
                audioSourceOneShot.PlayOneShot(player_rage);
                break;
        }
    }

    /// <summary>
    /// Play a sound effect loop to the Player AudioSource (will be stopped if other sound are played afterwards)
    /// </summary>
    /// <param name="sound">Name of the class variable with the desired soundfile</param>
    public void PlaySoundLoop(string sound)
    {
        // Only player_walking is handled; assigning the clip and calling Play restarts the loop
        // from its beginning.
        switch (sound)
        {
            case "player_walking":
                audioSourceLoop.clip = player_walking;
                audioSourceLoop.Play();
                break;
        }
    }

    /// <summary>
    /// Play a music track on the music AudioSource (replaces the track currently playing)
    /// </summary>
    /// <param name="sound">Name of the class variable with the desired soundfile</param>
    public void PlayMusic(string sound)
    {
        // A name that matches no case leaves the current clip in place, and Play still restarts it
        // from the beginning.
        switch (sound)
        {
            case "slow_pace":
                musicSource.clip = slow_pace;
                break;
            case "gameplay_exploring":
                musicSource.clip = gameplay_exploring;
                break;
            case "gameplay_fight":
                musicSource.clip = gameplay_fight;
                break;
        }
        musicSource.Play();
    }

}
