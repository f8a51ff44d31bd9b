// The scenes and Resources prefabs, built in code in the plainest form the scripts need: the part
// that Unity's scene, prefab and animator controller files play. Sounds are blank clips.
using System.Linq;
using TMPro.Examples;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.Events;
using UnityEngine.UI;
using UnityStandardAssets.Characters.ThirdPerson;

public static class Scenes
{
    /// <summary>
    /// Runs before Engine.Start, because Load looks a scene up in Scenes by name. Boss Level builds
    /// a player first and hands it to Boss as the boss's target. Each prefab is built once, here,
    /// and Resources.Add takes it back out of the scene it was built into.
    /// </summary>
    public static void Register()
    {
        Engine.Scenes["StartScene"] = StartScene;
        Engine.Scenes["MainScene"] = MainScene;
        Engine.Scenes["Boss Level"] = () => Boss(Player());
        Engine.Scenes["TMPro Benchmark"] = Benchmark;
        Resources.Add("Controllers/Enemy1Controller", Enemy1());
        Resources.Add("Controllers/Enemy2Controller", Enemy2());
        Resources.Add("HQBigRock", Rock());
    }

    private static void StartScene()
    {
        // Only the main menu panel starts active. Find matches only active objects, so the other
        // panels' contents can't be named by a line until a script activates them.
        MainMenuManager menu = Make("Menu Manager").AddComponent<MainMenuManager>();
        menu.mainMenu = Panel("Main Menu", true);
        menu.optionsMenu = Panel("Options", false);
        menu.audioMenu = Panel("Audio", false);
        menu.creditsMenu = Panel("Credits", false);
        menu.howToPlayMenu = Panel("How To Play", false);
        Button("Play", menu.mainMenu, menu.play);
        Button("Quit", menu.mainMenu, menu.quitGame);
        // The sliders have no parent and stay active whichever panel shows. Their values are set
        // before the first frame, and that frame is where each behaviour's Start runs.
        menu.musicSlider = Slider("Music", 0.5f);
        menu.effectsSlider = Slider("Effects", 0.75f);
        menu.speechSlider = Slider("Speech", 1f);
    }

    private static void MainScene()
    {
        Player();
        // Each zone has a trigger collider, so a touch line with the player sends OnTriggerEnter
        // to both sides.
        foreach (string zone in new[] { "wave 1 zone", "wave 2 zone", "wave 3 zone" })
        {
            GameObject trigger = Make(zone);
            trigger.AddComponent<GameMan>();
            trigger.AddComponent<Collider>().isTrigger = true;
        }
        // This collider is not a trigger, and neither is the player's. Touching the two therefore
        // sends OnCollisionEnter to each instead.
        Make("Health Pack", tag: "Health").AddComponent<Collider>();
    }

    private static GameObject Player()
    {
        GameObject go = Make("ThirdPersonController");
        go.transform.position = new Vector3(445f, 0f, 140f);
        Player player = go.AddComponent<Player>();
        go.AddComponent<ThirdPersonCharacter>();
        // The player starts in Grounded, which has no behaviour, so building it runs none. The
        // listed states run their behaviour's OnStateEnter and OnStateExit when a state line or a
        // script plays them.
        Animate(go, "Grounded", ("Attack 1", new playerAttackState()), ("Attack 2", new playerAttackState()),
            ("Reaction", new PlayerHealthControl()), ("Dying", new DyingScript()));
        // With several sources, Screen joins their clips with " | " on one audio line.
        Sources(go, 3);
        go.AddComponent<Collider>();
        Make("Axe", go, tag: "Axe").AddComponent<Collider>().isTrigger = true;

        // The bars' widths start at 200 and 100; Screen prints each RectTransform as "width N".
        GameObject hud = Panel("HUD", true);
        player.levelTxt = Label("Level Text", hud);
        player.skillPointsTxt = Label("Skill Points Text", hud);
        player.playerXpText = Label("XP Text", hud);
        player.playerRageText = Label("Rage Text", hud);
        player.playerHealthText = Label("Health Text", hud);
        player.playerHealthBar = Bar("Health Bar", hud, 200f);
        player.playerXpBar = Bar("XP Bar", hud, 100f);
        player.playerRageBar = Bar("Rage Bar", hud, 100f);

        // Both menus start inactive. A click on their buttons only finds them once a script
        // activates the panel.
        GameObject pause = Panel("Pause Menu", false);
        GameObject upgrades = Panel("Upgrade Menu", false);
        player.pauseMenu = pause.GetComponent<Canvas>();
        player.upgradeMenu = upgrades;
        Button("Resume", pause, player.Resume);
        Button("Upgrades", pause, () => { upgrades.SetActive(true); player.checkUpgradeButtons(); });
        Button("Main Menu", pause, player.QuitToMainMenu);
        // Each upgrade runs the same button check that opening the menu runs.
        player.movementUpgrade = Button("Movement", upgrades, () => { player.UpgradeMovement(); player.checkUpgradeButtons(); });
        player.attackUpgrade = Button("Attack", upgrades, () => { player.UpgradeAttack(); player.checkUpgradeButtons(); });
        player.healthUpgrade = Button("Health", upgrades, () => { player.UpgradeHealth(); player.checkUpgradeButtons(); });
        player.noSkillpointsTxt = Label("No Skill Points", upgrades);

        GameObject gameOver = Panel("Game Over", false);
        player.gameOverMenu = gameOver.GetComponent<Canvas>();
        Button("Restart", gameOver, player.Restart);
        // There are two buttons named Main Menu. Find takes the first active one, so "#2" matters
        // only while both panels are active.
        Button("Main Menu", gameOver, player.QuitToMainMenu);
        return go;
    }

    private static GameObject Enemy1()
    {
        // RunFrame steers every Enemy-tagged object toward the player each frame. The agent's Tick
        // stops moving it within 2 units here, and within 4 for Enemy2.
        GameObject go = Enemy("Enemy1Controller", 2f, 3);
        go.AddComponent<Enemy>();
        Animate(go, "Grounded", ("Attack", new AttackState()), ("Reaction", new Reaction()), ("Dying", new EnemyDyingScript()));
        // The hand is a trigger tagged EnemyHand, so touching it to the player sends
        // OnTriggerEnter both ways.
        Make("Hand", go, tag: "EnemyHand").AddComponent<Collider>().isTrigger = true;
        return go;
    }

    private static GameObject Enemy2()
    {
        GameObject go = Enemy("Enemy2Controller", 4f, 2);
        go.AddComponent<Enemy2>();
        Animate(go, "Grounded", ("Throw", new ThrowState()), ("Reaction", new Enemy2Reaction()), ("Dying", new Enemy2DyingScript()));
        Make("RightHand", go);
        return go;
    }

    private static GameObject Enemy(string name, float stoppingDistance, int sources)
    {
        // RunFrame calls GetComponent<NavMeshAgent>() on every object tagged Enemy, so the tag and
        // the agent must go together.
        GameObject go = Make(name, tag: "Enemy");
        go.AddComponent<NavMeshAgent>().stoppingDistance = stoppingDistance;
        Sources(go, sources);
        go.AddComponent<Collider>();
        return go;
    }

    private static GameObject Rock()
    {
        GameObject go = Make("HQBigRock", tag: "Rock");
        // Being kinematic, its Rigidbody's Tick never moves it. Screen prints its position, or
        // "in" its parent's name once it has a parent.
        go.AddComponent<Rigidbody>().isKinematic = true;
        go.AddComponent<Collider>().isTrigger = true;
        return go;
    }

    private static void Boss(GameObject player)
    {
        GameObject go = Make("Boss");
        // The boss starts 20 units along z from the player. It is not tagged Enemy, so RunFrame
        // never sets its destination.
        go.transform.position = player.transform.position + new Vector3(0f, 0f, 20f);
        BossController boss = go.AddComponent<BossController>();
        Animate(go, "Standing Idle", ("Kick", new BossLeftLegAttackState()), ("Left Attack", new BossLeftArmAttackState()),
            ("Right Boxing", new BossRightArmAttackState()), ("Hit Reaction", new HiitReactionState()), ("Dying", new BossDyingScript()));
        go.AddComponent<NavMeshAgent>().stoppingDistance = 3f;
        Sources(go, 3);
        boss.playerController = player;
        boss.status = Panel("Status", true);
        boss.bossHealthBar = Bar("Boss Health Bar", boss.status, 200f);
        boss.BossHealthText = Label("Boss Health", boss.status);
        boss.leftLegHealth = Pips("Left Leg", boss.status);
        boss.leftArmHealth = Pips("Left Arm", boss.status);
        boss.rightArmHealth = Pips("Right Arm", boss.status);
        boss.credits = Panel("Credits", false);
        Label("Thanks", boss.credits).text = "Thanks for playing!";
        // Indexes 0 to 2 mark weak points. The body's -1 leaves IsWeakPoint false, and it keeps
        // the default tag.
        Limb(boss, "Left Leg", "left leg", 0);
        Limb(boss, "Left Arm", "left arm", 1);
        Limb(boss, "Right Arm", "right arm", 2);
        Limb(boss, "Body", "Untagged", -1);
    }

    private static void Limb(BossController boss, string name, string tag, int weakPoint)
    {
        GameObject limb = Make(name, boss.gameObject, tag: tag);
        limb.AddComponent<Collider>().isTrigger = true;
        BossColliderController hits = limb.AddComponent<BossColliderController>();
        hits.bossController = boss;
        hits.IsWeakPoint = weakPoint >= 0;
        hits.weakPointAttack = weakPoint;
    }

    private static void Benchmark()
    {
        Make("TextMeshPro Benchmark").AddComponent<Benchmark03>();
        // The second benchmark uses SpawnType 1 and gets a font with a named material. Screen
        // prints a TextMesh with its font and material names.
        Benchmark03 legacy = Make("TextMesh Benchmark").AddComponent<Benchmark03>();
        legacy.SpawnType = 1;
        legacy.TheFont = new Font { name = "Arial", material = new Material { name = "Arial Material" } };
    }

    private static GameObject Make(string name, GameObject parent = null, bool active = true, string tag = "Untagged")
    {
        // With no parent, the object stays at the root. Activity is set after parenting, so
        // activeInHierarchy also depends on the parent's state.
        GameObject go = new GameObject(name) { tag = tag };
        go.transform.parent = parent?.transform;
        go.SetActive(active);
        return go;
    }

    private static void Animate(GameObject go, string state, params (string state, StateMachineBehaviour behaviour)[] states)
    {
        Animator animator = go.AddComponent<Animator>();
        foreach ((string name, StateMachineBehaviour behaviour) in states) animator.behaviours[name] = new[] { behaviour };
        // The named behaviours are in place before Play, so the starting state's own behaviours,
        // if any, get OnStateEnter.
        animator.Play(state);
    }

    private static void Sources(GameObject go, int count)
    {
        for (int i = 0; i < count; i++) go.AddComponent<AudioSource>();
    }

    private static GameObject Panel(string name, bool active)
    {
        GameObject panel = Make(name, active: active);
        // The Canvas makes Screen print the panel as "shown" while it is active.
        panel.AddComponent<Canvas>();
        return panel;
    }

    private static Button Button(string name, GameObject panel, UnityAction call)
    {
        Button button = Make(name, panel).AddComponent<Button>();
        // A click line invokes these listeners only while the button is interactable.
        button.onClick.AddListener(call);
        return button;
    }

    private static Text Label(string name, GameObject panel) => Make(name, panel).AddComponent<Text>();

    private static Slider Slider(string name, float value)
    {
        Slider slider = Make(name).AddComponent<Slider>();
        slider.value = value;
        return slider;
    }

    private static RectTransform Bar(string name, GameObject panel, float width)
    {
        // This is built without Make, and it is parented through its RectTransform.
        RectTransform bar = new GameObject(name).AddComponent<RectTransform>();
        bar.parent = panel.transform;
        bar.sizeDelta = new Vector2(width, 20f);
        return bar;
    }

    /// <summary>
    /// The pips are named "&lt;limb&gt; Pip 1" to "&lt;limb&gt; Pip 3". Screen prints each as shown
    /// or hidden, following Image.enabled.
    /// </summary>
    private static Image[] Pips(string limb, GameObject panel) =>
        Enumerable.Range(1, 3).Select(i => Make(limb + " Pip " + i, panel).AddComponent<Image>()).ToArray();
}
