/*
 * Plays the runner game in the "load" scene. Each test gets a fresh load, then takes the UI
 * singleton and its player. Helpers fake triggers, ground contact, key taps and log checks. The
 * tests cover spawning, time scale, player states, ammo, health, coins, high score, and the pause
 * and ad flows. Player health and state are static fields and are read as such.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using S = PlayerController.playerStates;

public class RunnerTests : World
{
    readonly InGameUI0 ui;
    readonly PlayerController p;

    public RunnerTests()
    {
        Host.LoadScene("load");
        Host.Step();
        ui = InGameUI0.staticInstance;
        p = ui.playerControllerChild;
    }

    /// <summary>
    /// Creates a trigger object with the given name and tag and fires its enter against the
    /// player's collider.
    /// </summary>
    void Hit(string name, string tag = "Untagged") => Host.TriggerEnter(Scenes.Trigger(name, tag), p.GetComponent<Collider>());
    /// <summary>
    /// Simulates landing on the scene's groundCollider.
    /// </summary>
    void Ground() => Host.CollisionEnter(p.GetComponent<Collider>(), GameObject.Find("groundCollider").GetComponent<Collider>(), Vector3.zero);
    /// <summary>
    /// A tap the game sees as held for exactly one frame.
    /// </summary>
    void Key(KeyCode k) { Host.Press(k); Host.Step(); Host.Release(k); }
    /// <summary>
    /// Counts by exact name, so spawned copies are counted under their "(Clone)" names.
    /// </summary>
    static int N(string name) => Object.FindObjectsOfType<Transform>().Count(t => t.name == name);
    static bool Logged(string s) => Host.log.Any(l => l.Contains(s));

    [Fact]
    public void SpawnsAndSpeed()
    {
        // A run starts with one house, one enemy and time scale 1.5.
        Assert.Equal((1, 1, 1.5f), (N("House(Clone)"), N("Enemy(Clone)"), Time.timeScale));
        Host.Run(2.1f);
        Assert.Equal((2, 1), (N("House(Clone)"), N("Enemy(Clone)")));
        Host.Run(3.35f);
        // By 2.1 s a second house has spawned. By 5.45 s there is a third house and a second
        // enemy.
        Assert.Equal((3, 2), (N("House(Clone)"), N("Enemy(Clone)")));
        Time.timeScale = 3;
        ui.gameControllerChild.TimeScale = 0.5f;
        Host.Step();
        // The controller's TimeScale replaces Time.timeScale on the next frame.
        Assert.Equal(0.5f, Time.timeScale);
    }

    [Fact]
    public void PlayerRunsJumpsAttacksPicksUpDies()
    {
        var tex = p.playerMaterial.mainTexture;
        Host.Run(0.1f);
        Assert.NotEqual(tex, p.playerMaterial.mainTexture);
        Key(KeyCode.Space);
        // Jumping before touching the ground does nothing and costs no health.
        Assert.Equal(100, PlayerController.playerHealthCount);
        Ground();
        Key(KeyCode.Space);
        // Once grounded, a jump costs 2 health, taking it from 100 to 98.
        Assert.Equal((98f, S.jump), (PlayerController.playerHealthCount, PlayerController.presentPlayerState));
        Assert.True(Logged("plays singleJump"));

        Hit("KunaiPickUp");
        Hit("ShurikenPickUp");
        PlayerPrefs.SetInt("kunaiCount", 3);
        Hit("KunaiPickUp");
        Hit("Coin", "Coins");
        Host.Step();
        // With kunaiCount set to 3 between pickups, both ammo counts end at 5. Every pickup object
        // is destroyed.
        Assert.Equal((5, 5, 1), (p.numberOfKunai, p.numberOfShuriken, ui.coins));
        Assert.Equal(0, N("KunaiPickUp") + N("ShurikenPickUp") + N("Coin"));

        Ground();
        p.textureSlideCounter = 9;
        ui.isSwordAttack = true;
        Host.Run(0.5f);
        Assert.True(Logged("plays attack1"));
        // The sword flag plays attack1, and the player is back in run state within 0.5 s.
        Assert.Equal(S.run, PlayerController.presentPlayerState);
        foreach (var k in new[] { KeyCode.N, KeyCode.B })
        {
            p.textureSlideCounter = 9;
            Key(k);
            Host.Run(0.5f);
        }
        // N and B each throw one weapon, taking both counts from 5 to 4.
        Assert.Equal((4, 4, 1, 1), (p.numberOfKunai, p.numberOfShuriken, N("Kunai(Clone)"), N("Shuriken(Clone)")));

        Hit("Enemy");
        Assert.True(PlayerController.playerHealthCount <= 0);
        Assert.True(ui.scoreBoardMenu.activeSelf);
        Host.Step();
        // The player is removed one frame after the fatal hit.
        Assert.False(p);
    }

    [Fact]
    public void UiButtonsPauseScoreAndAd()
    {
        var gc = ui.gameControllerChild;
        Scenes.Click("PauseBtn");
        Host.Step();
        Assert.Equal((0f, 0f, true), (gc.TimeScale, Time.timeScale, ui.ResumeMenu.activeSelf));
        Scenes.Click("ResumeBtn");
        // Resume restores time at once, without a Step.
        Assert.Equal((1.5f, false), (gc.TimeScale, ui.ResumeMenu.activeSelf));
        Key(KeyCode.Escape);
        Assert.Equal((0f, true), (gc.TimeScale, ui.ResumeMenu.activeSelf));
        Key(KeyCode.Escape);
        Assert.Equal(1.5f, gc.TimeScale);

        Scenes.Click("JumpBtn");
        Assert.True(ui.isJump);
        Scenes.Click("kunaiBtn");
        Scenes.Click("shurikenBtn");
        // With no ammo, the throw buttons leave the player running.
        Assert.Equal(S.run, PlayerController.presentPlayerState);
        p.numberOfShuriken = p.numberOfKunai = 1;
        Scenes.Click("shurikenBtn");
        Assert.Equal(S.attack2, PlayerController.presentPlayerState);
        Scenes.Click("kunaiBtn");
        Assert.Equal(S.attack3, PlayerController.presentPlayerState);
        Scenes.Click("SwordBtn");
        Assert.Equal(S.attack1, PlayerController.presentPlayerState);

        ui.coins = 7;
        Host.Step();
        // Coins show in the text and become the high score on the next frame.
        Assert.Equal(("7", 7), (ui.coinsCountText.text, PlayerPrefs.GetInt("high")));

        int ads = 0;
        InGameUI0.showAD += (s, e) => ads++;
        ui.GameEnd();
        Assert.Equal((true, false, false), (ui.scoreBoardMenu.activeSelf, ui.jumpBtn.activeSelf, ui.pauseBtn.activeSelf));
        Host.Run(1.9f);
        Assert.Equal(0, ads);
        Host.Run(0.2f);
        // GameEnd raises showAD once, between 1.9 and 2.1 s later.
        Assert.Equal(1, ads);
        Key(KeyCode.Escape);
        // After the game ends, Escape no longer opens the pause menu.
        Assert.Equal((false, 1.5f), (ui.ResumeMenu.activeSelf, gc.TimeScale));
    }

    [Fact]
    public void PauseButtonMutesUntilResumedOrRetried()
    {
        foreach (var resume in new System.Action[] { () => Key(KeyCode.Escape), () => Scenes.Click("RetryBtn") })
        {
            Scenes.Click("PauseBtn");
            Assert.Equal(0f, AudioListener.volume);
            resume();
            Assert.Equal(1f, AudioListener.volume);
        }
        Host.Step();
        // Retry reloads the scene, so a new UI instance exists after a Step.
        Assert.NotSame(ui, InGameUI0.staticInstance);
    }

    [Fact]
    public void PlayerAmmoAndHealthRules()
    {
        foreach (var k in new[] { KeyCode.N, KeyCode.B })
        {
            Key(k);
            Host.Run(0.5f);
        }
        Assert.Equal(0, N("Kunai(Clone)") + N("Shuriken(Clone)"));
        // A fresh run has no ammo, so throwing spawns nothing and logs no throw.
        Assert.False(Logged("weaponThrow"));

        Ground();
        Key(KeyCode.Space);
        Hit("Enemy");
        Key(KeyCode.N);
        Hit("Enemy");
        // Health ends at 98: only the jump costs 2, and neither enemy contact, both made after the
        // jump, hurts.
        Assert.Equal(98, PlayerController.playerHealthCount);

        for (int i = 0; i < 49; i++)
        {
            Ground();
            Key(KeyCode.Space);
        }
        Host.Run(1);
        // Forty-nine more jumps at 2 each take health from 98 to 0. Even so, the scoreboard is
        // still hidden a second later.
        Assert.Equal((0f, false), (PlayerController.playerHealthCount, ui.scoreBoardMenu.activeSelf));
        Hit("Coin", "Coins");
        // The next trigger contact at zero health opens the scoreboard.
        Assert.True(ui.scoreBoardMenu.activeSelf);
    }

    [Fact]
    public void HighScoreRules()
    {
        PlayerPrefs.SetInt("high", 10);
        ui.coins = 3;
        Host.Step();
        // A lower coin count does not overwrite a stored high score.
        Assert.Equal(10, PlayerPrefs.GetInt("high"));
        ui.GameEnd();
        Assert.Equal("10", ui.totalCoinsTxt.text);
        PlayerPrefs.DeleteKey("high");
        ui.GameEnd();
        // GameEnd shows the stored high score. With none stored, it shows the current coins.
        Assert.Equal("3", ui.totalCoinsTxt.text);
    }
}
