/*
 * Drives the game through its text commands and checks the lines it prints. Play feeds commands to
 * a Game running in this process and captures what it writes to the console, while Program runs
 * the built assembly as a separate process, so PlayerPrefs saved in one run can be read by the
 * next. Each test instance points PLAYER_PREFS_FILE at its own temporary file in the constructor
 * and deletes it in Dispose, and tests run one at a time. The game field lasts across Play calls
 * within a test, so a test starts a scene once with a "start SCENE" line and later calls go on
 * with the same run. Repeat, Zone, Kill and Kills build command lists, and Shows matches a "key =
 * value" status line.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// The stand-in is one world, as Unity's is: one test at a time, each with its own PlayerPrefs file.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>One test a job (J1–J19) through the example's scenes, then the rules the jobs rest on.</summary>
public class GameTests : IDisposable
{
    /// <summary>
    /// A wait of 0.03125 is 1/32 of a second, so 32 Frame lines make one second of game time (J5's
    /// gap of 96 frames is three seconds). Light and Heavy force the player's animator into the two
    /// attack states, which arms the next Axe touch.
    /// </summary>
    private const string Frame = "wait 0.03125", Light = "state ThirdPersonController \"Attack 1\"", Heavy = "state ThirdPersonController \"Attack 2\"";
    /// <summary>
    /// xUnit builds a new instance for each test, so every test gets its own empty temporary file.
    /// </summary>
    private readonly string prefs = Path.GetTempFileName();
    private Game game;

    /// <summary>
    /// Child processes started by Program inherit this variable, so both runs in J2 read and write
    /// the same prefs file.
    /// </summary>
    public GameTests() => Environment.SetEnvironmentVariable("PLAYER_PREFS_FILE", prefs);

    public void Dispose() => File.Delete(prefs);

    /// <summary>Plays the lines, each a string or a string[]; "start SCENE" starts the program anew.</summary>
    private string[] Play(params object[] lines)
    {
        // Console output is redirected only for the length of this call, and the finally block
        // restores it even if a line throws.
        StringWriter output = new StringWriter();
        TextWriter console = Console.Out;
        Console.SetOut(output);
        try
        {
            // A lone string is an IEnumerable<char>, not an IEnumerable<string>, so it falls
            // through to the cast and becomes a one-line array; a string[] or the result of Repeat
            // or Kills is flattened as it is. Any other argument type makes the cast throw.
            foreach (string line in lines.SelectMany(l => l as IEnumerable<string> ?? new[] { (string)l }))
            {
                // "start MainScene" gives Substring(6) = "MainScene" and replaces the Game. Every
                // other line goes to the current game, so a test must begin with a start line.
                if (line.StartsWith("start ")) game = new Game(line.Substring(6));
                else game.Do(line);
            }
        }
        finally
        {
            Console.SetOut(console);
        }
        // Empty entries are dropped, so a blank line or the final newline adds no element.
        return output.ToString().Split('\n', StringSplitOptions.RemoveEmptyEntries);
    }

    /// <summary>The program itself, started anew, with these lines as its input.</summary>
    private static string[] Program(params string[] lines)
    {
        // The path is quoted so that a location containing spaces stays one argument to dotnet.
        ProcessStartInfo start = new ProcessStartInfo("dotnet", "\"" + typeof(Game).Assembly.Location + "\"")
        {
            RedirectStandardInput = true,
            RedirectStandardOutput = true
        };
        using Process program = Process.Start(start);
        // All commands are written at once, and closing the input lets the program see end of
        // input after its last line.
        program.StandardInput.Write(string.Join("\n", lines) + "\n");
        program.StandardInput.Close();
        // Output is read to the end before WaitForExit, so the child cannot stall on a full output
        // pipe while this process waits for it to exit.
        string output = program.StandardOutput.ReadToEnd();
        program.WaitForExit();
        return output.Split('\n', StringSplitOptions.RemoveEmptyEntries);
    }

    /// <summary>
    /// Repeat(2, "a", "b") gives a, b, a, b.
    /// </summary>
    private static string[] Repeat(int times, params string[] lines) => Enumerable.Repeat(lines, times).SelectMany(l => l).ToArray();
    /// <summary>
    /// Entering a wave's zone is simulated by the player touching that named trigger; Zone(2) gives
    /// touch ThirdPersonController "wave 2 zone".
    /// </summary>
    private static string Zone(int wave) => "touch ThirdPersonController \"wave " + wave + " zone\"";
    /// <summary>
    /// G fills rage (J14), so each Kill lands one doubled heavy hit; Kills below asks for instances
    /// #2w+1 and #2w+2 of both enemy types, for example #3 and #4 for wave 1.
    /// </summary>
    private static string[] Kill(string enemy) => new[] { "press G", Heavy, "touch Axe " + enemy };

    /// <summary>Kills the four enemies of the wave (0, 1 or 2) with full-rage heavy hits.</summary>
    private static string[] Kills(int wave) => new[] { "Enemy1Controller(Clone)", "Enemy2Controller(Clone)" }
        .SelectMany(e => Kill(e + "#" + (2 * wave + 1)).Concat(Kill(e + "#" + (2 * wave + 2)))).ToArray();

    /// <summary>
    /// Matches a status line by its "key = " prefix and any part of its value, such as a trigger
    /// name among the animator flags.
    /// </summary>
    private static bool Shows(string[] lines, string key, string part) => lines.Any(l => l.StartsWith(key + " = ") && l.Contains(part));

    [Fact]
    public void J1_PlayLoadsMainSceneAndQuitEndsTheProgram()
    {
        Assert.Contains("scene = MainScene", Play("start StartScene", "click Play"));
        Play("start StartScene", "click Quit");
        // Quit leaves the Game object in place but no longer running.
        Assert.False(game.Running);
    }

    [Fact]
    public void J2_AMovedSliderIsRememberedAndAFirstStartKeepsTheDefaults()
    {
        // The first Music line is the default seen before the slider moved; the last is shown
        // again on the way back to the main menu.
        string[] first = Program("slide Music 0.2", "click Play", "press Escape", "click \"Main Menu\"", "quit");
        Assert.Equal("Music = 0.5", first.First(l => l.StartsWith("Music")));
        Assert.Equal("Music = 0.2", first.Last(l => l.StartsWith("Music")));
        // A second process with the same prefs file shows the saved 0.2, while Effects, never
        // moved, still shows its default.
        string[] again = Program("quit");
        Assert.Contains("Music = 0.2", again);
        Assert.Contains("Effects = 0.75", again);
    }

    [Fact]
    public void J3_ANewRunShowsItsHudAndKeepsProgressIntoBossLevel()
    {
        string[] start = Play("start MainScene");
        foreach (string line in new[] { "Level Text = Level: 1", "Skill Points Text = Skill Points: 0", "XP Text = 0 / 500",
            "Rage Text = 0 / 100", "Health Text = 100", "Health Bar = width 200", "sound ThirdPersonController: gameplay_exploring" })
        {
            Assert.Contains(line, start);
        }
        // Forcing the player into Reaction takes one hit of 10 health (see J7).
        Play("state ThirdPersonController Reaction");
        // B jumps to the boss level (J14), and the damaged health of 90 goes with it.
        Assert.Contains("Health Text = 90", Play("press B"));
        // A new start builds a new Game, so health is full again.
        Assert.Contains("Health Text = 100", Play("start MainScene"));
    }

    [Fact]
    public void J4_MouseButtonsAttackAndEnteringAnAttackArmsOneHit()
    {
        Play("start MainScene", Zone(1));
        Assert.Contains("ThirdPersonController = Grounded AttackT", Play("hold 0"));
        // The expected values fit a melee enemy with 50 health, light hits of 10 and heavy hits of
        // 30: 50 - 10 = 40, then 40 - 30 = 10.
        Assert.Contains("40", Play(Light, "touch Axe Enemy1Controller(Clone)"));
        // Touching again without entering the attack state anew must not do a second hit, so 30 is
        // absent.
        Assert.DoesNotContain("30", Play("touch Axe Enemy1Controller(Clone)"));
        Assert.Contains("ThirdPersonController = Attack 1 Attack2T", Play("hold 1"));
        Assert.Contains("10", Play(Heavy, "touch Axe Enemy1Controller(Clone)"));
    }

    [Fact]
    public void J5_AMeleeEnemyAttacksEveryThreeSecondsTakesHitsAndDies()
    {
        Play("start MainScene", Zone(1));
        // Records the index of every frame, among 300 (about 9.4 seconds), on which the melee
        // enemy prints its Attack state.
        int[] attacks = Enumerable.Range(0, 300).Where(_ => Play(Frame).Contains("Enemy1Controller(Clone) = Grounded Attack")).ToArray();
        Assert.Equal(96, attacks[1] - attacks[0]);
        string[] hit = Play(Light, "touch Axe Enemy1Controller(Clone)", "state Enemy1Controller(Clone) Reaction");
        Assert.Contains("40", hit);
        // Each landed hit adds 10 rage; J8 needs ten of them to reach 100.
        Assert.Contains("Rage Text = 10 / 100", hit);
        Assert.Contains("sound Enemy1Controller(Clone): enemy_hit", hit);
        Assert.Contains("10", Play(Heavy, "touch Axe Enemy1Controller(Clone)"));
        string[] death = Play(Light, "touch Axe Enemy1Controller(Clone)", "state Enemy1Controller(Clone) Dying");
        Assert.Contains("0", death);
        // Each kill is worth 50 XP, and the kill count is also kept in PlayerPrefs.
        Assert.Contains("XP Text = 50 / 500", death);
        Assert.Contains("sound Enemy1Controller(Clone): enemy_dying", death);
        Assert.Equal(1, PlayerPrefs.GetInt("Kills"));
    }

    [Fact]
    public void J6_AThrowerThrowsItsRockGetsANewOneAndTakesHits()
    {
        string[] near = Play("start MainScene", Zone(1), "wait 1");
        Assert.Contains("HQBigRock(Clone) = in RightHand", near);
        Assert.Contains("Enemy2Controller(Clone) = Grounded ThrowT", near);
        Assert.Contains("Enemy2Controller(Clone) = Throw ThrowT Throw", Play("state Enemy2Controller(Clone) Throw"));
        // After the throwRock event and half a second, the rock is reported at a position rather
        // than in the hand.
        Assert.True(Shows(Play("event Enemy2Controller(Clone) throwRock", "wait 0.5"), "HQBigRock(Clone)", "at ("));
        string[] reset = Play("wait 3");
        Assert.Contains("HQBigRock(Clone) = in RightHand", reset);
        Assert.Contains("Enemy2Controller(Clone) = Throw ThrowT", reset);
        // The thrown rock stays in the scene beside the new one in the hand, so two objects share
        // the name.
        Assert.Equal(2, Engine.Objects.Count(o => o.name == "HQBigRock(Clone)"));
        string[] hit = Play(Heavy, "touch Axe Enemy2Controller(Clone)", "state Enemy2Controller(Clone) Reaction");
        // The thrower also fits 50 health: one heavy hit of 30 leaves 20, and the second kills it.
        Assert.Contains("20", hit);
        Assert.Contains("sound Enemy2Controller(Clone): enemy_hit", hit);
        string[] death = Play(Heavy, "touch Axe Enemy2Controller(Clone)", "state Enemy2Controller(Clone) Dying");
        Assert.Contains("XP Text = 50 / 500", death);
        Assert.Contains("sound Enemy2Controller(Clone): enemy_dying", death);
    }

    [Fact]
    public void J7_AnAttackingHandOrARockHitsThePlayer()
    {
        Play("start MainScene", Zone(1), "state Enemy1Controller(Clone) Attack");
        // The hand counts only while its enemy is in the Attack state forced just before.
        Assert.Contains("ThirdPersonController = Grounded ReactT", Play("touch Hand ThirdPersonController"));
        string[] hit = Play("state ThirdPersonController Reaction");
        Assert.Contains("Health Text = 90", hit);
        Assert.Contains("sound ThirdPersonController: player_hit", hit);
        // Back in Grounded, a rock touch makes the player react again.
        Assert.Contains("ThirdPersonController = Grounded ReactT", Play("state ThirdPersonController Grounded", "touch HQBigRock(Clone) ThirdPersonController"));
    }

    [Fact]
    public void HitsAreIgnoredWhileCrouchingFromDyingEnemiesAndTwiceInABossSwing()
    {
        Play("start MainScene", Zone(1), "state ThirdPersonController Crouching");
        // Crouching ignores a rock hit.
        Assert.False(Shows(Play("touch HQBigRock(Clone) ThirdPersonController"), "ThirdPersonController", "ReactT"));
        // The melee enemy was never put into Attack in this test, so its hand does not hit.
        Assert.False(Shows(Play("state ThirdPersonController Grounded", "touch Hand ThirdPersonController"), "ThirdPersonController", "ReactT"));
        Play("state Enemy2Controller(Clone) Dying");
        // A rock from a thrower in the Dying state no longer hits, and a dying enemy takes no
        // damage either.
        Assert.False(Shows(Play("touch HQBigRock(Clone) ThirdPersonController"), "ThirdPersonController", "ReactT"));
        Assert.DoesNotContain("40", Play(Light, "touch Axe Enemy2Controller(Clone)"));
        Play("press B", "state Boss Kick");
        Assert.True(Shows(Play("touch \"Left Leg\" ThirdPersonController"), "ThirdPersonController", "ReactT"));
        Play("state ThirdPersonController Reaction", "state ThirdPersonController Grounded");
        // The same kick swing cannot hit twice, even after the player has reacted to it and is
        // Grounded again.
        Assert.False(Shows(Play("touch \"Left Leg\" ThirdPersonController"), "ThirdPersonController", "ReactT"));
    }

    [Fact]
    public void J8_RageAtAHundredDoublesTheNextHit()
    {
        Play("start MainScene", Zone(1));
        // Ten landed light hits at 10 rage each reach exactly 100.
        Assert.Contains("Rage Text = 100 / 100", Play(Repeat(10, Light, "touch Axe Enemy1Controller(Clone)")));
        string[] rage = Play("press R");
        Assert.True(Shows(rage, "ThirdPersonController", "RageT"));
        Assert.Contains("sound ThirdPersonController: player_rage", rage);
        // Rage doubles the light hit on the second melee enemy: 50 - 2 × 10 = 30, and rage is used
        // up.
        string[] hit = Play(Light, "touch Axe Enemy1Controller(Clone)#2");
        Assert.Contains("30", hit);
        Assert.Contains("Rage Text = 0 / 100", hit);
    }

    [Fact]
    public void RageStopsAtAHundredAndStartsOnlyThereAndOnce()
    {
        Play("start MainScene", Zone(1), Repeat(9, Light, "touch Axe Enemy1Controller(Clone)"));
        // At 90 rage, R does not start rage.
        Assert.DoesNotContain("sound ThirdPersonController: player_rage", Play("press R"));
        string[] capped = Play(Repeat(2, Light, "touch Axe Enemy1Controller(Clone)"));
        // Two more hits would make 110, but rage stops at 100.
        Assert.Equal("Rage Text = 100 / 100", capped.Last(l => l.StartsWith("Rage Text")));
        // G already sets inRage (J14), so the R after it must not start rage a second time.
        Assert.DoesNotContain("sound ThirdPersonController: player_rage", Play("press G", "press R"));
    }

    [Fact]
    public void J9_WavesSpawnOnceAtTheirKillCountsAndTwelveKillsLeadToTheBoss()
    {
        Assert.Contains("sound ThirdPersonController: gameplay_fight", Play("start MainScene", Zone(1)));
        // Kills(0) has three lines a kill, so Take(3) is one kill: too few for wave 2, and its
        // zone spawns nothing, leaving wave 1's four tagged enemies.
        Play(Kills(0).Take(3), Zone(2));
        Assert.Equal(4, GameObject.FindGameObjectsWithTag("Enemy").Length);
        // The other three kills clear wave 1, and the music goes back to exploring.
        Assert.Contains("sound ThirdPersonController: gameplay_exploring", Play(Kills(0).Skip(3)));
        // The second Zone(3) checks that a wave spawns only once: three waves of four make twelve
        // tagged enemies.
        Play(Zone(2), Kills(1), Zone(3), Zone(3));
        Assert.Equal(12, GameObject.FindGameObjectsWithTag("Enemy").Length);
        Play(Kills(2));
        // The boss scene loads five seconds after the twelfth kill, so not at 4.5 but by 5.
        Assert.DoesNotContain("scene = Boss Level", Play("wait 4.5"));
        string[] boss = Play("wait 0.5");
        Assert.Contains("scene = Boss Level", boss);
        Assert.Contains("Level Text = Level: 2", boss);
        // Twelve kills at 50 XP make 600; passing 500 gave level 2 and the next threshold of 1000.
        Assert.Contains("XP Text = 600 / 1000", boss);
    }

    [Fact]
    public void AKillLevelsUpOnlyWhenXpLandsExactlyOnTheThreshold()
    {
        // X sets level 2 at 500 / 1000 (J14); one kill adds 50 to make 550, short of 1000, so the
        // level stays.
        string[] kill = Play("start MainScene", "press X", Zone(1), Kill("Enemy2Controller(Clone)"));
        Assert.Contains("XP Text = 550 / 1000", kill);
        Assert.DoesNotContain("Level Text = Level: 3", kill);
    }

    [Fact]
    public void J10_PauseStopsTimeAndSoundsUntilResumed()
    {
        Play("start MainScene", Zone(1), "wait 0.5");
        string[] paused = Play("press Escape");
        Assert.Contains("Pause Menu = shown", paused);
        // The three audio sources are printed in order, separated by bars; the player's third
        // source keeps playing while paused, now showing slow_pace.
        Assert.Contains("ThirdPersonController audio = - (paused) | - (paused) | slow_pace", paused);
        Assert.Contains("Enemy1Controller(Clone) audio = - (paused) | - (paused) | - (paused)", paused);
        // While paused, waiting prints no distance lines, because game time does not move.
        Assert.DoesNotContain(Play("wait 1"), l => l.Contains("distance"));
        string[] resumed = Play("press P");
        Assert.Contains("Pause Menu = -", resumed);
        Assert.Contains("ThirdPersonController audio = - | - | gameplay_fight", resumed);
        Assert.Contains("Enemy1Controller(Clone) audio = -", resumed);
        Assert.Contains("Pause Menu = -", Play("press Escape", "click Resume"));
    }

    [Fact]
    public void J11_SkillPointsBuyUpgradesUntilNoneAreLeft()
    {
        string[] none = Play("start MainScene", "press Escape", "click Upgrades");
        Assert.Contains("Movement = button (disabled)", none);
        Assert.Contains("No Skill Points = Sorry! You do not have skill points", none);
        // Each X gives one level and one skill point (J14), so three X presses buy three upgrades.
        Assert.Contains("Movement = button", Play("click Resume", Repeat(3, "press X"), "press Escape", "click Upgrades"));
        // The Movement upgrade raises the speed multiplier by a tenth, from 1 to 1.1.
        Assert.Contains("ThirdPersonController speed = x1.1", Play("click Movement"));
        Play("click Attack");
        Assert.Equal(1, PlayerPrefs.GetInt("playerAttackMultiplier"));
        string[] spent = Play("click Health");
        // The Health upgrade raises maximum health to 110, and spending the last point disables
        // the buttons again.
        Assert.Contains("Health Text = 110", spent);
        Assert.Contains("Skill Points Text = Skill Points: 0", spent);
        Assert.Contains("Health = button (disabled)", spent);
        Assert.Contains("No Skill Points = Sorry! You do not have skill points", spent);
    }

    [Fact]
    public void DamageGainsATenthAPointOfMultiplierAndRageDoublesIt()
    {
        // Three Attack upgrades make the damage multiplier 1.3 before wave 1 is entered.
        Play("start MainScene", Repeat(3, "press X"), "press Escape", "click Upgrades", Repeat(3, "click Attack"), "click Resume", Zone(1));
        // Light: 50 - 10 × 1.3 = 37.
        Assert.Contains("37", Play(Light, "touch Axe Enemy1Controller(Clone)"));
        // Heavy with rage: 2 × 30 × 1.3 = 78, more than 50, so the enemy ends at 0.
        Assert.Contains("0", Play("press G", Heavy, "touch Axe Enemy1Controller(Clone)#2"));
        // Thrower, heavy: 50 - 30 × 1.3 = 11.
        Assert.Contains("11", Play(Heavy, "touch Axe Enemy2Controller(Clone)"));
        // Light with rage: 50 - 2 × 13 = 24.
        Assert.Contains("24", Play("press G", Light, "touch Axe Enemy2Controller(Clone)#2"));
    }

    [Fact]
    public void J12_AHealthPackHealsToMaxAndIsGone()
    {
        Play("start MainScene", "state ThirdPersonController Reaction");
        string[] healed = Play("touch ThirdPersonController \"Health Pack\"");
        Assert.Contains("Health Text = 100", healed);
        Assert.Contains("sound ThirdPersonController: player_collect", healed);
        // The pack is gone from the scene once used.
        Assert.Null(GameObject.Find("Health Pack"));
    }

    [Fact]
    public void J13_DeathShowsGameOverThenRestartOrMainMenu()
    {
        // Ten Reaction hits of 10 take health from 100 to 0 before Dying is forced.
        string[] dying = Play("start MainScene", Repeat(10, "state ThirdPersonController Reaction"), "state ThirdPersonController Dying");
        Assert.Contains("Health Text = 0", dying);
        Assert.True(Shows(dying, "ThirdPersonController", " Die"));
        Assert.Contains("sound ThirdPersonController: player_dying", dying);
        // Game Over appears five seconds after death, not at 4.5.
        Assert.DoesNotContain("Game Over = shown", Play("wait 4.5"));
        Assert.Contains("Game Over = shown", Play("wait 0.5"));
        // Game Over freezes time, and Restart sets the time scale back to 1.
        Assert.Equal(0f, Time.timeScale);
        string[] again = Play("click Restart");
        Assert.Contains("Game Over = -", again);
        Assert.Contains("Health Text = 100", again);
        Assert.Equal(1f, Time.timeScale);
        // Restart after dying in the boss level also refills health.
        string[] boss = Play("press B", Repeat(10, "state ThirdPersonController Reaction"), "wait 5", "click Restart");
        Assert.Contains("Health Text = 100", boss);
        // The restarted run does not show Game Over again on its own.
        Assert.DoesNotContain("Game Over = shown", Play("wait 5"));
        // Going to the main menu unfreezes time as well.
        Assert.Contains("scene = StartScene", Play("press Escape", "click \"Main Menu\""));
        Assert.Equal(1f, Time.timeScale);
    }

    [Fact]
    public void J14_TestKeysHealFillRageLevelUpAndGoToTheBoss()
    {
        Play("start MainScene", "state ThirdPersonController Reaction");
        // Each test key is followed by one Frame so that the game applies it before the output is
        // read.
        Assert.Contains("Health Text = 100", Play("press H", Frame));
        Assert.Contains("Rage Text = 100 / 100", Play("press G", Frame));
        Assert.Equal(1, PlayerPrefs.GetInt("inRage"));
        string[] up = Play("press X", Frame);
        Assert.Contains("Level Text = Level: 2", up);
        Assert.Contains("XP Text = 500 / 1000", up);
        Assert.Contains("Skill Points Text = Skill Points: 1", up);
        Assert.Contains("scene = Boss Level", Play("press B"));
    }

    [Fact]
    public void J15_WalkingStartsTheFootstepLoopOnceAndStandingStopsIt()
    {
        string[] walking = Play("start MainScene", "walk 1", "wait 1");
        // Keeping on walking for a second starts the footstep sound only once.
        Assert.Equal(1, walking.Count(l => l == "sound ThirdPersonController: player_walking"));
        Assert.Contains("ThirdPersonController audio = - | player_walking | gameplay_exploring", walking);
        Assert.Contains("ThirdPersonController audio = - | - | gameplay_exploring", Play("walk 0"));
    }

    [Fact]
    public void J16_TheBossWalksUpSpeaksAttacksWhenIdleAndReactsToHits()
    {
        string[] start = Play("start MainScene", "press B");
        // The boss starts with 200 health, and its bar is 200 wide.
        Assert.Contains("Boss Health = 200", start);
        Assert.Contains("Boss Health Bar = width 200", start);
        Assert.Contains("sound Boss: boss_speech", Play("wait 2"));
        // Moving the player prints the boss's distance from that point.
        Assert.Contains("Boss distance = 52.8", Play("move ThirdPersonController 445 0 100"));
        string[] walk = Play("state Boss Walk");
        Assert.Contains("sound Boss: enemy_walking", walk);
        Assert.Contains("Boss audio = - | enemy_walking | -", walk);
        Assert.Contains("Boss audio = -", Play("state Boss \"Standing Idle\""));
        // Over 200 frames (6.25 seconds) of Standing Idle, exactly one frame shows the canAttack
        // flag.
        Assert.Single(Enumerable.Range(0, 200), _ => Shows(Play(Frame), "Boss", " canAttack"));
        string[] hit = Play(Light, "touch Axe Body", "state Boss \"Hit Reaction\"");
        // A light hit on the body takes 10: 200 - 10 = 190.
        Assert.Contains("Boss Health = 190", hit);
        Assert.Contains("sound Boss: enemy_hit", hit);
        Assert.True(Shows(hit, "Boss", "Hit Reaction") && Shows(hit, "Boss", " isHit"));
        // isHit clears once the boss is back in Standing Idle.
        Assert.False(Shows(Play("state Boss \"Standing Idle\""), "Boss", " isHit"));
    }

    [Fact]
    public void J17_ThreeHitsOnAWeakPointRemoveItsAttackThenHitsTakeTen()
    {
        Play("start MainScene", "press B");
        Assert.Contains("Left Leg Pip 1 = hidden", Play(Light, "touch Axe \"Left Leg\""));
        Assert.Contains("Left Leg Pip 2 = hidden", Play(Light, "touch Axe \"Left Leg\""));
        string[] third = Play(Light, "touch Axe \"Left Leg\"");
        Assert.Contains("Left Leg Pip 3 = hidden", third);
        // Each hit hides one pip; the three hits on one weak point take 40 in all (200 to 160) and
        // stun the boss.
        Assert.Contains("Boss Health = 160", third);
        Assert.True(Shows(third, "Boss", " isStunned"));
        // For 64 frames (two seconds) after the leg is gone, randomAttack=0 must never be chosen.
        Assert.False(Shows(Play(Repeat(64, Frame)), "Boss", "randomAttack=0"));
        // A destroyed weak point takes 10 a hit like the body: 160 to 150.
        Assert.Contains("Boss Health = 150", Play(Light, "touch Axe \"Left Leg\""));
        string[] all = Play(Repeat(3, Light, "touch Axe \"Left Arm\"", Light, "touch Axe \"Right Arm\""));
        // Two more weak points at 40 each take 150 to 70 and leave the boss with no attacks.
        Assert.Contains("Boss Health = 70", all);
        Assert.True(Shows(all, "Boss", " allAttacksDestroyed"));
    }

    [Fact]
    public void AWeakPointNeverTakesTheBossBelowZero()
    {
        Play("start MainScene", "press B", Repeat(17, Light, "touch Axe Body"));
        // Seventeen body hits leave 30, and the 40 of a weak point stops at 0 rather than going
        // negative.
        Assert.Contains("Boss Health = 0", Play(Repeat(3, Light, "touch Axe \"Left Leg\"")));
    }

    [Fact]
    public void J18_TheBossDiesStopsAndTheCreditsFollow()
    {
        // Twenty light hits of 10 take the boss from 200 to 0.
        string[] dead = Play("start MainScene", "press B", Repeat(20, Light, "touch Axe Body"), "state Boss Dying");
        Assert.Contains("Boss Health = 0", dead);
        Assert.True(Shows(dead, "Boss", " isDead"));
        Assert.Contains("sound Boss: enemy_dying", dead);
        // The dead boss stops, so no distance lines follow.
        Assert.DoesNotContain(Play("wait 1"), l => l.StartsWith("Boss distance"));
        // The credits appear within six seconds, and the status panel and the player are hidden.
        string[] credits = Play("wait 6");
        Assert.Contains("Credits = shown", credits);
        Assert.Contains("Status = -", credits);
        Assert.Contains("ThirdPersonController = -", credits);
    }

    [Fact]
    public void J19_TheBenchmarkSpawnsTextMeshProOrTextMeshLabels()
    {
        string[] labels = Play("start TMPro Benchmark");
        // The benchmark scene spawns twelve TextMesh Pro labels showing "@" and twelve TextMesh
        // labels that also report their font and material.
        Assert.Equal(12, labels.Count(l => l.EndsWith(" = @")));
        Assert.Equal(12, labels.Count(l => l.EndsWith(" = @ (Arial, Arial Material)")));
    }
}
