/*
 * Drives the game from its menu through Host command strings and checks the returned status text,
 * the scripts' singletons and the objects found in the scene. Play runs each command in turn
 * through Host.Run and keeps only the last status. Fight resets through Host.Start and clicks into
 * the first fight. Die and Defeat repeat commands until the player's or the boss's health reaches
 * zero. Every test starts with Host.Start, either directly or through Fight.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// Each test plays from the menu through the host's commands. The scripts keep static state, so the
// tests stay in this one class, which xunit runs one test at a time.
public class GameTests
{
    /// <summary>
    /// These properties are read again on every access, so after a scene reload they return the
    /// current singletons rather than an earlier reference.
    /// </summary>
    static PlayerController Player => PlayerController.singleton;
    static Enemy Boss => Enemy.Singleton;

    /// <summary>
    /// ToArray is needed because Select is lazy; it forces every command to run. Only the last
    /// status is returned, and calling Play with no commands throws on [^1].
    /// </summary>
    static string Play(params string[] commands) => commands.Select(Host.Run).ToArray()[^1];

    static string Fight()
    {
        Host.Start();
        return Play("click GameStart", "click DialogOne");
    }

    /// <summary>
    /// GameObject.Find returns null for a missing or inactive object, and Unity's implicit bool
    /// conversion turns that into false.
    /// </summary>
    static bool Shown(string name) => GameObject.Find(name);

    /// <summary>
    /// When the AudioSource has no clip, this yields null instead of throwing, so a name comparison
    /// simply fails.
    /// </summary>
    static string Sound(Component c) => c.GetComponent<AudioSource>().clip?.name;

    static void Die()
    {
        // The cap of 40 calls stops the loop if health never reaches zero. One more "50" always
        // runs after the loop.
        for (int i = 0; i < 40 && Player.currentPlayerHealth > 0; i++)
        {
            Play("50");
        }
        Play("50");
    }

    static void Defeat()
    {
        Play("170");
        // Up to 20 "J 25" commands run, stopping as soon as the boss's health is zero.
        for (int i = 0; i < 20 && Boss.currentEnemyHealth > 0; i++)
        {
            Play("J 25");
        }
    }

    [Fact]
    public void MenuResetsProgressStartsTheFightAndQuits()
    {
        Host.Start();
        // Host.Start sets Level to 1 and restart to 0, so the first dialog is always DialogOne.
        Assert.Equal((1, 0), (PlayerPrefs.GetInt("Level"), PlayerPrefs.GetInt("restart")));
        Assert.Contains("scene 1", Play("click GameStart"));
        Host.Start();
        Assert.Equal("quit", Play("click GameQuit"));
    }

    [Fact]
    public void FightOpensTheLevelsBossAWeatherAndTheDialogOfLevelAndRestart()
    {
        Host.Start();
        string status = Play("click GameStart");
        Assert.Single(new[] { "Rain", "Snow" }.Where(Shown));
        // Entry i is the dialog expected in round i. A null entry means no dialog: timeScale is 1
        // and the UI list is just "end". Rounds 0 to 3 expect the King and later rounds the
        // PikeMan.
        string[] dialogs = { "DialogOne", "DialogTwo", "DialogThree", null, "DialogFour", "DialogFive", null };
        for (int i = 0; i < dialogs.Length; i++)
        {
            Assert.Contains(i < 4 ? "| King" : "| PikeMan", status);
            Assert.Contains(dialogs[i] == null ? "timeScale 1 | UI end" : $"timeScale 0 | UI {dialogs[i]},end", status);
            if (dialogs[i] != null)
            {
                Play("click " + dialogs[i]);
            }
            // Only round 3 defeats the boss; every other round dies and clicks restart. This is
            // why DialogFour follows the null entry at index 3.
            if (i == 3)
            {
                Defeat();
                status = Play("200");
            }
            else
            {
                Die();
                status = Play("click restart");
            }
        }
    }

    [Fact]
    public void JoystickMovesAndTurnsThePlayerInsideTheViewButNotDuringAnAttack()
    {
        Fight();
        Assert.Contains("facing right", Play("Right 30"));
        Assert.True(Player.transform.position.x > -3);
        Assert.Contains("facing left", Play("Left 5", "60", "J 3"));
        float x = Player.transform.position.x;
        Assert.Contains("facing left", Play("Right 10"));
        // With precision 1, x must be unchanged to one decimal place while the attack started by
        // "J 3" is under way.
        Assert.Equal(x, Player.transform.position.x, 1);
        Play("Left 300");
        // A long left input leaves x pinned at -8.39, the left edge this test expects.
        Assert.Equal(-8.39f, Player.transform.position.x, 2);
    }

    [Fact]
    public void JumpOnlyFromTheGroundAndAShortPressStaysLow()
    {
        Fight();
        Play("Space 12");
        float high = Player.transform.position.y;
        Play("Space");
        Assert.True(Player.GetComponent<Rigidbody2D>().velocity.y < 5);
        Play("60", "Space", "11");
        // The low jump must stay above ground level at -2.4 yet end at least 0.2 below the full
        // jump's height measured before.
        Assert.InRange(Player.transform.position.y, -2.4f, high - 0.2f);
        Play("60", "Jump 3");
        Assert.True(Player.transform.position.y > -2.4f);
    }

    [Fact]
    public void AttackHurtsTheBossInFrontAndOnlyALatePressChainsTheCombo()
    {
        Fight();
        Assert.Contains("/Empty", Play("J 3", "J 20"));
        Assert.Equal(("swing", 100f), (Sound(Player), Boss.currentEnemyHealth));
        Play("140", "J 12");
        // One hit costs 10 of the boss's 100 health, so the bar fills to 90/100 = 0.9.
        Assert.Equal(("hit", 90f, 0.9f), (Sound(Player), Boss.currentEnemyHealth, Boss.enemyHealthBar.fillAmount));
        Assert.True(Boss.particalFx[0].isPlaying);
        Assert.Contains("/Attack2", Play("J 15"));
    }

    [Fact]
    public void AttackFollowsThePlayersFacingBothWays()
    {
        Fight();
        Play("Left", "190", "J 12");
        Assert.Equal(("swing", 100f), (Sound(Player), Boss.currentEnemyHealth));
        Play("Right 60", "130", "Left", "J 12");
        Assert.Equal(("hit", 90f), (Sound(Player), Boss.currentEnemyHealth));
    }

    [Fact]
    public void BossWalksToThePlayerFacesItAndAttacks()
    {
        Fight();
        Play("200");
        Assert.InRange(Boss.transform.position.x, -2.7f, -2.4f);
        Assert.True(Player.currentPlayerHealth < 100);
        Assert.Contains(Sound(Boss), new[] { "kingAttack", "magic" });
        Play("Right 60", "100");
        Assert.True(((EnemyController)Boss).isFliped);
    }

    [Fact]
    public void HitsHurtThePlayerAndAtZeroItDiesAndTheBossStops()
    {
        Fight();
        // Single steps, up to 300 of them, stop at the first hit, so exactly one hit of 10 has
        // landed.
        for (int i = 0; i < 300 && Player.currentPlayerHealth == 100; i++)
        {
            Play("1");
        }
        Assert.Equal((90f, 0.9f), (Player.currentPlayerHealth, UIController.Singleton.healthBar.fillAmount));
        Assert.Contains("Hurt/", Play("2"));
        Assert.Equal("hurt", Sound(Player));
        Play("J 12");
        Assert.Equal("hit", Sound(Player));
        Assert.Contains("Idle/", Play("30"));
        Die();
        string status = Play("1");
        Assert.Contains("Die/", status);
        Assert.Contains("MainCamera:deathMusic", status);
        // The test reads the fourth " | " field ending in Idle as the boss having stopped.
        Assert.EndsWith("Idle", status.Split(" | ")[3]);
    }

    [Fact]
    public void GameOverShowsOnlyAtDeathThenRestartsWithTheNextDialogOrQuitsAndBothDeadReloads()
    {
        Fight();
        Play("300");
        Assert.False(Shown("GameOverbg"));
        Die();
        Assert.True(Shown("GameOverbg") && !Shown("ControllerHub"));
        Defeat();
        // Defeating the boss after a death still moves on to Level 2 and resets restart to 0.
        Assert.Contains("Level 2 restart 0 timeScale 0 | UI DialogFour", Play("1"));
        Play("click DialogFour");
        Die();
        // A restart raises restart to 1 and shows the dialog that follows DialogFour.
        Assert.Contains("restart 1 timeScale 0 | UI DialogFive", Play("click restart"));
        Play("click DialogFive");
        Die();
        Assert.Equal("quit", Play("click QuickGame"));
    }

    [Fact]
    public void DefeatingTheKingLeadsToThePikeManAndTheSecondToTheEnding()
    {
        Fight();
        Die();
        Play("click restart", "click DialogTwo");
        Defeat();
        Play("J 25");
        Assert.Contains("Level 2 restart 0 timeScale 1 | UI Transition,end,HealthBar", Play("1"));
        Assert.Contains("UI DialogFour", Play("200"));
        Play("click DialogFour");
        Defeat();
        Assert.Equal("pikeAttack", Sound(Boss));
        Assert.Contains("Level 3", Play("125"));
        Text endText = GameObject.Find("EndText").GetComponent<Text>();
        // The end text grows over time: 5 to 25 characters at first, and the full line after
        // "260".
        Assert.InRange(endText.text.Length, 5, 25);
        Play("260");
        Assert.EndsWith("开始。。。。。。。。。", endText.text);
        Play("260");
        Assert.Equal(0, GameObject.Find("textEndFa").GetComponent<Text>().color.a);
        Assert.True(Shown("continueText") && GameObject.Find("end").GetComponent<Animator>().GetBool("end"));
        // Continue returns to scene 0 with Level back at 1.
        Assert.Contains("scene 0 Level 1", Play("click Continue"));
    }

    [Fact]
    public void EscapeQuits()
    {
        Fight();
        Assert.Equal("quit", Play("Escape"));
    }
}
